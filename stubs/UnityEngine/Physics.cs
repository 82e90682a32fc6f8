// Plain stand-in for the Unity engine's physics: colliders are axis-aligned boxes around their
// object, triggers report OnTriggerEnter when a pair starts to overlap, CharacterController moves
// on floors (tag "Floor") and stops at solid colliders, Rigidbody flies under gravity until it lands.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {

		public bool isTrigger;
		public Vector3 size = Vector3.one;

		internal bool Overlaps (Vector3 center, Vector3 boxSize) {
			Vector3 d = transform.position - center;
			return Mathf.Abs (d.x) * 2 < size.x + boxSize.x && Mathf.Abs (d.y) * 2 < size.y + boxSize.y && Mathf.Abs (d.z) * 2 < size.z + boxSize.z;
		}
	}

	public class BoxCollider : Collider {
	}

	public class ControllerColliderHit {
		public GameObject gameObject { get; internal set; }
	}

	public class Collision {
	}

	public class CharacterController : Collider {

		public bool isGrounded { get; private set; }

		/// <summary>
		/// A solid collider in the way stops the horizontal move and is reported to the mover; a
		/// floor under the object stops it at the floor's top.
		/// </summary>
		public void Move (Vector3 motion) {
			Vector3 from = transform.position;
			Vector3 to = from + motion;
			Collider hit = null;
			List<Collider> colliders = Physics.Colliders ();
			foreach (Collider c in colliders) {
				if (c.gameObject != gameObject && !c.isTrigger && c.gameObject.tag != "Floor" && c.Overlaps (to, size) && !c.Overlaps (from, size)) {
					to.x = from.x;
					to.z = from.z;
					hit = c;
				}
			}
			Collider floor = Physics.FloorUnder (colliders, to, size, from.y - size.y / 2);
			isGrounded = floor != null;
			if (isGrounded) {
				to.y = Physics.Top (floor) + size.y / 2;
			}
			transform.position = to;
			if (hit != null) {
				Engine.Send (gameObject, "OnControllerColliderHit", new ControllerColliderHit { gameObject = hit.gameObject });
			}
		}
	}

	public class Rigidbody : Component {

		Vector3 velocity;
		bool landed;

		// The body takes the force as a speed, away from the point moved down by upwardsModifier.
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
			velocity += (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized * explosionForce;
		}

		internal void Fly () {
			if (landed) {
				return;
			}
			velocity.y -= Physics.gravity * Time.deltaTime;
			Vector3 to = transform.position + velocity * Time.deltaTime;
			Collider floor = Physics.FloorUnder (Physics.Colliders (), to, Vector3.zero, transform.position.y);
			if (floor != null) {
				to.y = Physics.Top (floor);
				landed = true;
				velocity = Vector3.zero;
			}
			transform.position = to;
			if (landed) {
				Engine.Send (gameObject, "OnCollisionEnter", new Collision ());
			}
		}
	}

	public static class Physics {

		internal const float gravity = 9.81f;

		static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)> ();

		internal static List<Collider> Colliders () {
			return Engine.objects.Where (go => go.inScene && go.activeInHierarchy).SelectMany (go => go.components.OfType<Collider> ()).ToList ();
		}

		internal static float Top (Collider c) {
			return c.transform.position.y + c.size.y / 2;
		}

		// A floor whose top the box, coming down from oldBottom, has reached.
		internal static Collider FloorUnder (List<Collider> colliders, Vector3 center, Vector3 size, float oldBottom) {
			foreach (Collider c in colliders) {
				Vector3 d = c.transform.position - center;
				if (c.gameObject.tag == "Floor" && !c.isTrigger && Mathf.Abs (d.x) * 2 <= size.x + c.size.x && Mathf.Abs (d.z) * 2 <= size.z + c.size.z
					&& center.y - size.y / 2 <= Top (c) && oldBottom >= Top (c) - 0.01f) {
					return c;
				}
			}
			return null;
		}

		internal static void Step () {
			foreach (GameObject go in Engine.objects.ToArray ()) {
				Rigidbody body = go.GetComponent<Rigidbody> ();
				if (body != null && go.inScene && go.activeInHierarchy) {
					body.Fly ();
				}
			}
			// Objects, not colliders, are paired: each of the two gets OnTriggerEnter once.
			List<Collider> colliders = Colliders ();
			var now = new HashSet<(GameObject, GameObject)> ();
			var entered = new List<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders [i], b = colliders [j];
					var pair = a.gameObject.GetInstanceID () < b.gameObject.GetInstanceID () ? (a.gameObject, b.gameObject) : (b.gameObject, a.gameObject);
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.Overlaps (b.transform.position, b.size) && now.Add (pair) && !touching.Contains (pair)) {
						entered.Add ((a, b));
					}
				}
			}
			touching = now;
			foreach (var (a, b) in entered) {
				Engine.Send (a.gameObject, "OnTriggerEnter", b);
				Engine.Send (b.gameObject, "OnTriggerEnter", a);
			}
		}
	}
}
