/*
 * Drives an AI pursuit car with a CharacterController. Once ReadyForAction has been called and
 * GameVar allows play, each Update does three things: it steers the heading toward Player,
 * accelerates up to a randomized top speed plus any turbo boost, and moves along that heading.
 * Turbo bursts are limited by cantTurbo and fire when the player is far away or, for aggressive
 * cars, very close. Collisions with other cops, CarHuman objects or non-Floor geometry spend
 * lives. The hit after lives reaches zero wrecks the car, and six seconds later Reset restores its
 * starting pose and rerolls its stats so it can be activated again.
 */
using UnityEngine;

public class CopController : MonoBehaviour
{
	public float speedAccel = 0.1f;

	public float speedMax = 7f;

	public float steeringMax = 4f;

	public float steeringAcel = 12f;

	public float turboSpeedMax = 4f;

	public GameObject Player;

	public GameObject turbo;

	public GameObject crash;

	public GameObject dummyLeft;

	public GameObject dummyRight;

	public GameObject playerObject3D;

	public GameObject characterBlow;

	public GameObject characterDrive;

	public GameObject pow;

	public GameObject activator;

	public AudioClip sfxTurbo;

	/// <summary>
	/// Subtracted from moveDirection.y once per frame while airborne, and again, scaled by frame
	/// time, at the end of every Update.
	/// </summary>
	private float gravity = 0.2f;

	/// <summary>
	/// Velocity passed to CharacterController.Move at the start of the next Update; x and z come
	/// from ang and speed, while y accumulates gravity.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;

	private float speed;

	private float steering;

	/// <summary>
	/// Seconds between spawns of the pair of turbo trail effects while a turbo is running.
	/// </summary>
	private float turboCreateDelay = 0.1f;

	private float turboSpeed;

	/// <summary>
	/// Seconds left in the current turbo; exactly 0 means none is running, which is what both turbo
	/// triggers test for.
	/// </summary>
	private float turboTime;

	public float driftDelay = 1f;

	/// <summary>
	/// Remaining turbo uses; Reset rerolls it to 3 through 9, because the int overload of
	/// Random.Range excludes its maximum.
	/// </summary>
	public int cantTurbo = 1;

	/// <summary>
	/// Player distance above which a turbo fires; Reset picks a value from 5 through 19.
	/// </summary>
	public int maxTurboDist = 10;

	/// <summary>
	/// A hit at 1 drops lives to 0 and knocks the car back, a hit at 0 wrecks it and sets -1, and
	/// at -1 further hits match neither branch and do nothing.
	/// </summary>
	public int lives = 1;

	/// <summary>
	/// Heading in degrees, with 0 along +Z and 90 along +X to match the sin/cos move in Update; it
	/// is never wrapped, so it can grow past 360 or below 0.
	/// </summary>
	private float ang;

	private float auxAng;

	private float turboCreate;

	/// <summary>
	/// Seconds the wreck stays in place before Reset runs.
	/// </summary>
	private float lifeTime = 6f;

	private AudioSource sfxCop;

	private CharacterController controller;

	private float contTurnLeft;

	private float contTurnRight;

	private bool turnLeft;

	private bool turnRight;

	private bool readyForAction;

	public bool isAgressive;

	private bool readyToDie;

	private Vector3 initPosition;

	private Vector3 initAngle;

	/// <summary>
	/// Shared by all cops, so the unlock call for achievement 7 is made at most once, even before
	/// GameVar.achievements[7] reflects it.
	/// </summary>
	private static bool achievementUnlocked = false;

	/// <summary>
	/// While positive, OnTriggerEnter ignores cop contacts; another cop sets it to 0.5 on impact,
	/// and Update counts it down.
	/// </summary>
	public float protectTime;

	/// <summary>
	/// The scene pose must be captured first, because Reset restores the car from initPosition and
	/// initAngle.
	/// </summary>
	private void Awake()
	{
		this.ang = this.auxAng = base.transform.eulerAngles.y;
		this.controller = base.GetComponent<CharacterController>();
		this.sfxCop = base.GetComponent<AudioSource>();
		this.initPosition = base.transform.position;
		this.initAngle = base.transform.eulerAngles;
		this.Reset();
	}

	/// <summary>
	/// Returns the car to its starting pose and idle state and rerolls speedAccel (0.2 to 0.4 per
	/// frame), speedMax (11 to 14) and turboSpeedMax (3 to 6). It also re-enables the driver model
	/// and the activator; readyForAction stays false until ReadyForAction is called again.
	/// </summary>
	private void Reset()
	{
		base.transform.position = this.initPosition;
		base.transform.eulerAngles = this.initAngle;
		this.readyToDie = false;
		this.lifeTime = 6f;
		this.cantTurbo = UnityEngine.Random.Range(3, 10);
		this.isAgressive = false;
		this.lives = 1;
		this.maxTurboDist = UnityEngine.Random.Range(5, 20);
		this.readyForAction = false;
		this.driftDelay = 1f;
		this.turnRight = false;
		this.turnLeft = false;
		this.contTurnLeft = 0f;
		this.contTurnRight = 0f;
		// Recomputed after the pose is restored so that steering restarts from the initial
		// heading.
		this.ang = this.auxAng = base.transform.eulerAngles.y;
		this.turboCreate = 0f;
		this.turboCreateDelay = 0.1f;
		this.moveDirection = Vector3.zero;
		this.speedAccel = UnityEngine.Random.Range(0.2f, 0.4f);
		this.speedMax = UnityEngine.Random.Range(11f, 14f);
		this.speed = 0f;
		this.steering = 0f;
		this.steeringMax = 16f;
		this.steeringAcel = 12f;
		this.turboSpeed = 0f;
		this.turboSpeedMax = UnityEngine.Random.Range(3f, 6f);
		this.turboTime = 0f;
		this.protectTime = 0f;
		this.activator.SetActive(true);
		this.characterDrive.SetActive(true);
	}

	private void Start()
	{
	}

	private void OnTriggerEnter(Collider collider)
	{
		// Only contacts with another Cop-tagged object count, and only while this car is not under
		// the half-second protection.
		if (collider.gameObject.GetInstanceID() != base.gameObject.GetInstanceID() && collider.gameObject.tag == "Cop" && this.protectTime <= 0f)
		{
			if (!GameVar.achievements[7] && !achievementUnlocked)
			{
				GameVar.UnlockAchievement(GameVar.listAchievements[7]);
				achievementUnlocked = true;
			}
			CopController otherCop = collider.gameObject.GetComponent<CopController>();
			if (otherCop)
			{
				// Protecting the other car first means its own OnTriggerEnter for the same contact
				// sees protectTime above 0 and skips, so one contact costs a life from only one of
				// the pair.
				otherCop.protectTime = 0.5f;
				// Wreck case: stop chasing, spawn crash at ground level and pow at height 2, swap
				// the driving character for a characterBlow at the same spot, and start the
				// readyToDie countdown.
				if (this.lives == 0)
				{
					this.readyForAction = false;
					UnityEngine.Object.Instantiate(this.crash, new Vector3(base.transform.position.x, 0f, base.transform.position.z), Quaternion.identity);
					UnityEngine.Object.Instantiate(this.pow, new Vector3(base.transform.position.x, 2f, base.transform.position.z), Quaternion.identity);
					this.lives--;
					this.speed = 0f;
					Quaternion rotation = this.characterDrive.transform.rotation;
					Vector3 blowPosition = this.characterDrive.transform.position;
					blowPosition.y = 2f;
					this.characterDrive.SetActive(false);
					UnityEngine.Object.Instantiate(this.characterBlow, blowPosition, rotation);
					this.readyToDie = true;
				}
				else if (this.lives >= 1)
				{
					// First hit: the life is lost and speed becomes -6, so the car rolls backward
					// until per-frame acceleration lifts it past zero, e.g. 20 frames at
					// speedAccel 0.3.
					this.lives--;
					UnityEngine.Object.Instantiate(this.crash, new Vector3(base.transform.position.x, 0f, base.transform.position.z), Quaternion.identity);
					this.speed = -6f;
				}
			}
			else
			{
				// Reached only when a Cop-tagged object has no CopController.
				CarHuman carHuman = collider.gameObject.GetComponent<CarHuman>();
				if (carHuman)
				{
					if (this.lives == 0)
					{
						this.readyForAction = false;
						UnityEngine.Object.Instantiate(this.crash, new Vector3(base.transform.position.x, 0f, base.transform.position.z), Quaternion.identity);
						UnityEngine.Object.Instantiate(this.pow, new Vector3(base.transform.position.x, 2f, base.transform.position.z), Quaternion.identity);
						this.lives--;
						this.speed = 0f;
						Quaternion rotation = this.characterDrive.transform.rotation;
						Vector3 blowPosition = this.characterDrive.transform.position;
						blowPosition.y = 2f;
						this.characterDrive.SetActive(false);
						UnityEngine.Object.Instantiate(this.characterBlow, blowPosition, rotation);
						this.readyToDie = true;
					}
					else if (this.lives >= 1)
					{
						this.lives--;
						UnityEngine.Object.Instantiate(this.crash, new Vector3(base.transform.position.x, 0f, base.transform.position.z), Quaternion.identity);
						this.speed = -6f;
					}
				}
			}
		}
	}

	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Fires for surfaces the controller runs into while moving; anything not tagged Floor
		// counts, and unlike the trigger path there is no protectTime check.
		if (hit.gameObject.tag != "Floor" && hit.gameObject.GetInstanceID() != base.gameObject.GetInstanceID())
		{
			if (hit.gameObject.tag == "Cop" && !GameVar.achievements[7] && !achievementUnlocked)
			{
				GameVar.UnlockAchievement(GameVar.listAchievements[7]);
				achievementUnlocked = true;
			}
			if (this.lives == 0)
			{
				this.readyForAction = false;
				UnityEngine.Object.Instantiate(this.crash, new Vector3(base.transform.position.x, 0f, base.transform.position.z), Quaternion.identity);
				UnityEngine.Object.Instantiate(this.pow, new Vector3(base.transform.position.x, 2f, base.transform.position.z), Quaternion.identity);
				this.lives--;
				this.speed = 0f;
				Quaternion rotation = this.characterDrive.transform.rotation;
				Vector3 blowPosition = this.characterDrive.transform.position;
				blowPosition.y = 2f;
				this.characterDrive.SetActive(false);
				UnityEngine.Object.Instantiate(this.characterBlow, blowPosition, rotation);
				this.readyToDie = true;
			}
			else if (this.lives >= 1)
			{
				this.lives--;
				UnityEngine.Object.Instantiate(this.crash, new Vector3(base.transform.position.x, 0f, base.transform.position.z), Quaternion.identity);
				this.speed = -6f;
			}
		}
	}

	public void ReadyForAction()
	{
		// Plays whatever clip sfxCop currently holds; after a turbo that is sfxTurbo, since Reset
		// does not restore the clip.
		GameVar.CheckSFXVol(this.sfxCop, false);
		this.sfxCop.Play();
		this.readyForAction = true;
	}

	private void Update()
	{
		// Counted down on every frame, paused or not; only whether it is above 0 matters.
		this.protectTime -= Time.deltaTime;
		float dz = 0f;
		float dx = 0f;
		float targetAngle = 0f;
		float distance = 0f;
		if (!GameVar.isPaused)
		{
			// Applies the velocity computed on the previous frame, before this frame's steering
			// changes it.
			this.controller.Move(this.moveDirection * Time.deltaTime);
			// Chasing needs the global go flag, an empty gameStatus and this car's own activation.
			if (GameVar.canGO && GameVar.gameStatus == string.Empty && this.readyForAction)
			{
				dz = this.Player.transform.position.z - base.transform.position.z;
				dx = this.Player.transform.position.x - base.transform.position.x;
				distance = Mathf.Sqrt(dz * dz + dx * dx);
				if (this.cantTurbo > 0)
				{
					// Far case: with maxTurboDist 12 and the player 15 units away and no turbo
					// running, a 2-second turbo starts, one use is spent and the speed cap rises
					// by turboSpeedMax.
					if (distance > this.maxTurboDist && this.turboTime == 0f)
					{
						this.sfxCop.clip = this.sfxTurbo;
						GameVar.CheckSFXVol(this.sfxCop, false);
						this.sfxCop.Play();
						this.cantTurbo--;
						this.turboTime = 2f;
						this.turboSpeed = this.turboSpeedMax;
					}
					// Aggressive cars also burst when the player is within 3 units; the turboTime
					// check keeps both triggers from firing in the same frame.
					if (this.isAgressive && distance < 3f && this.turboTime == 0f)
					{
						this.sfxCop.clip = this.sfxTurbo;
						GameVar.CheckSFXVol(this.sfxCop, false);
						this.sfxCop.Play();
						this.cantTurbo--;
						this.turboTime = 2f;
						this.turboSpeed = this.turboSpeedMax;
					}
				}
				if (this.turboTime > 0f)
				{
					// Spawns two turbo effects at the dummy markers, at height 0.25, every
					// turboCreateDelay seconds while the car is grounded.
					if (this.turboCreate <= 0f && this.controller.isGrounded)
					{
						this.turboCreate = this.turboCreateDelay;
						UnityEngine.Object.Instantiate(this.turbo, new Vector3(this.dummyLeft.transform.position.x, 0.25f, this.dummyLeft.transform.position.z), Quaternion.identity);
						UnityEngine.Object.Instantiate(this.turbo, new Vector3(this.dummyRight.transform.position.x, 0.25f, this.dummyRight.transform.position.z), Quaternion.identity);
					}
					else
					{
						this.turboCreate -= Time.deltaTime;
					}
					this.turboTime -= Time.deltaTime;
					// Clamped to exactly 0 because the triggers and the decay below test turboTime
					// == 0.
					if (this.turboTime < 0f)
					{
						this.turboTime = 0f;
						this.turboCreate = 0f;
					}
				}
				// Once the turbo ends, the boost bleeds off at 10 per second (e.g. 5 down to 0 in
				// half a second), and the clamp further down pulls speed down with the cap.
				if (this.turboTime == 0f && this.turboSpeed > 0f)
				{
					this.turboSpeed -= Time.deltaTime * 10f;
					if (this.turboSpeed < 0f)
					{
						this.turboSpeed = 0f;
					}
				}
				// Bearing to the player in whole degrees, using the same 0 = +Z convention as ang;
				// negative results are shifted into 0 to 360 below.
				targetAngle = Mathf.Floor(Mathf.Atan2(dx, dz) / Mathf.Deg2Rad);
				// The local copy folds ang into range by at most one turn.
				float currentAngle = this.ang;
				if (currentAngle > 360f)
				{
					currentAngle -= 360f;
				}
				if (currentAngle < 0f)
				{
					currentAngle += 360f;
				}
				if (targetAngle < 0f)
				{
					targetAngle += 360f;
				}
				// Picks the shorter way round. Near 0/360 the quadrant tests handle the wrap:
				// current 10 with target 300 turns left, and current 300 with target 20 turns
				// right. Otherwise a gap over 180 reverses the direction, e.g. current 100 with
				// target 350 turns left through 0.
				if (currentAngle >= 0f && currentAngle <= 90f)
				{
					if (targetAngle >= 270f && targetAngle <= 360f)
					{
						this.turnLeft = true;
						this.turnRight = false;
					}
					else if (currentAngle > targetAngle)
					{
						this.turnLeft = true;
						this.turnRight = false;
					}
					else
					{
						this.turnRight = true;
						this.turnLeft = false;
					}
				}
				else if (currentAngle >= 270f && currentAngle <= 360f)
				{
					if (targetAngle >= 0f && targetAngle <= 90f)
					{
						this.turnRight = true;
						this.turnLeft = false;
					}
					else if (currentAngle > targetAngle)
					{
						this.turnLeft = true;
						this.turnRight = false;
					}
					else
					{
						this.turnRight = true;
						this.turnLeft = false;
					}
				}
				else if (targetAngle >= currentAngle)
				{
					if (Mathf.Abs(currentAngle - targetAngle) <= 180f)
					{
						this.turnRight = true;
						this.turnLeft = false;
					}
					else
					{
						this.turnLeft = true;
						this.turnRight = false;
					}
				}
				else if (Mathf.Abs(currentAngle - targetAngle) <= 180f)
				{
					this.turnRight = false;
					this.turnLeft = true;
				}
				else
				{
					this.turnLeft = false;
					this.turnRight = true;
				}
				if (Mathf.Floor(currentAngle) == Mathf.Floor(targetAngle))
				{
					this.turnLeft = false;
					this.turnRight = false;
				}
				// Within 5 degrees, ang snaps to the bearing and both turn flags clear.
				if (Mathf.Abs(currentAngle - targetAngle) < 5f)
				{
					this.ang = targetAngle;
					this.turnLeft = false;
					this.turnRight = false;
				}
				// speedAccel is added per frame, not per second, up to speedMax + turboSpeed.
				if (this.speed < this.speedMax + this.turboSpeed)
				{
					this.speed += this.speedAccel;
					if (this.speed > this.speedMax + this.turboSpeed)
					{
						this.speed = this.speedMax + this.turboSpeed;
					}
				}
				// Pulls speed down when the cap shrinks as turboSpeed decays.
				if (this.speed > this.speedMax + this.turboSpeed)
				{
					this.speed = this.speedMax + this.turboSpeed;
				}
				// Steering is degrees per frame added to ang. Turning right discards any leftward
				// steering and ramps at steeringAcel per second up to steeringMax; after 0.5 s of
				// continuous right turn, the model rolls toward 15 degrees.
				if (this.turnRight)
				{
					if (this.steering < 0f)
					{
						this.steering = 0f;
					}
					this.contTurnLeft = 0f;
					this.contTurnRight += Time.deltaTime;
					this.steering += this.steeringAcel * Time.deltaTime;
					if (this.contTurnRight > 0.5f)
					{
						float tiltRight = Mathf.LerpAngle(playerObject3D.transform.localEulerAngles.z, 15f, Time.deltaTime * 10f);
						playerObject3D.transform.localEulerAngles = new Vector3(0f, 0f, tiltRight);
					}
					if (this.steering > this.steeringMax)
					{
						this.steering = this.steeringMax;
					}
				}
				if (this.turnLeft)
				{
					if (this.steering > 0f)
					{
						this.steering = 0f;
					}
					this.contTurnRight = 0f;
					this.contTurnLeft += Time.deltaTime;
					if (this.contTurnLeft > 0.5f)
					{
						float tiltLeft = Mathf.LerpAngle(playerObject3D.transform.localEulerAngles.z, -15f, Time.deltaTime * 10f);
						playerObject3D.transform.localEulerAngles = new Vector3(0f, 0f, tiltLeft);
					}
					this.steering -= this.steeringAcel * Time.deltaTime;
					if (this.steering < -this.steeringMax)
					{
						this.steering = -this.steeringMax;
					}
				}
				// With no turn, the model is levelled and steering loses 7% per frame, on top of
				// the 10% decay applied later.
				if (!this.turnLeft && !this.turnRight)
				{
					contTurnRight = 0f;
					contTurnLeft = 0f;
					playerObject3D.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
					steering = steering * 0.93f;
				}
			}
			else if (GameVar.gameStatus != string.Empty)
			{
				// Once the game has a status, the car stops, while Move and gravity still run.
				this.speed = 0f;
			}
			// auxAng chases ang by steeringMax * speedMax / driftDelay per frame, plus 50 more
			// when they are over 300 apart, and is clamped so it never passes ang. With
			// steeringMax 16, speedMax 12 and driftDelay 1, the step is 192 degrees.
			if (this.auxAng > this.ang)
			{
				if (Mathf.Abs(this.ang - this.auxAng) > 300f)
				{
					this.auxAng -= 50f;
				}
				this.auxAng -= this.steeringMax * this.speedMax / this.driftDelay;
				if (this.auxAng < this.ang)
				{
					this.auxAng = this.ang;
				}
			}
			else if (this.auxAng < this.ang)
			{
				if (Mathf.Abs(this.ang - this.auxAng) > 300f)
				{
					this.auxAng += 50f;
				}
				this.auxAng += this.steeringMax * this.speedMax / this.driftDelay;
				if (this.auxAng > this.ang)
				{
					this.auxAng = this.ang;
				}
			}
			// Turns heading and speed into horizontal velocity, e.g. ang 90 and speed 12 give x 12
			// and z 0; y is kept for gravity.
			float moveX = Mathf.Sin(this.ang * Mathf.PI / 180f) * this.speed;
			float moveZ = Mathf.Cos(this.ang * Mathf.PI / 180f) * this.speed;
			this.moveDirection = new Vector3(moveX, this.moveDirection.y, moveZ);
			// Steering decays 10% each frame before being applied, so it fades once the turn flags
			// clear.
			this.steering -= this.steering * 0.1f;
			this.ang += this.steering;
			// On the ground the car faces ang and loses vertical speed; in the air it falls by
			// gravity per frame, loses 3% of its speed and pitches 180 degrees per second.
			if (this.controller.isGrounded)
			{
				base.transform.eulerAngles = new Vector3(0f, this.ang, 0f);
				this.moveDirection.y = 0f;
			}
			else
			{
				this.moveDirection.y -= this.gravity;
				this.speed *= 0.97f;
				base.transform.Rotate(new Vector3(180f * Time.deltaTime, 0f, 0f));
			}
		}
		// This frame-time-scaled gravity is applied even while paused.
		this.moveDirection.y -= this.gravity * Time.deltaTime;
		// After a wreck, lifeTime counts down from 6 seconds and then Reset brings the car back.
		if (this.readyToDie)
		{
			this.lifeTime -= Time.deltaTime;
			if (this.lifeTime < 0f)
			{
				this.Reset();
			}
		}
	}
}
