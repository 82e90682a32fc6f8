/*
 * Flies an AI helicopter after Player using a CharacterController. After ReadyForAction, and while
 * GameVar allows play, Update first lifts it to height airSize. It then steers ang toward the
 * player while FuelDuration lasts, and toward its start position afterwards. The body turns and
 * moves along auxAng, a lagging copy of ang that drifts toward it. Whenever the player is within
 * MinShootDist, two bullets fire from the wing points on a fixed interval.
 */
using UnityEngine;

public class CopterController : MonoBehaviour
{
	public float speedMax = 9f;

	public float speedAccel = 9f;

	public float steeringMax = 5f;

	public float steeringAcel = 16f;

	public float elevationSpeed = 2f;

	public GameObject Player;

	public GameObject wLeft;

	public GameObject wRight;

	public Transform Heli1;

	public Transform Heli2;

	public GameObject bulletPrefab;

	public GameObject playerObject3D;

	public AudioClip sfxShoot;

	/// <summary>
	/// Its y is never changed from 0, so Move only moves horizontally; height is set through the
	/// transform during the climb.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;

	private float speed;

	private float steering;

	/// <summary>
	/// Divides the per-frame drift step; with the default fields that is 5 * 9 / 10 = 4.5 degrees
	/// per frame.
	/// </summary>
	public float driftDelay = 10f;

	private AudioSource sfxCop;

	private CharacterController controller;

	private float contTurnLeft;

	private float contTurnRight;

	private bool turnLeft;

	private bool turnRight;

	private bool driftLeft;

	private bool driftRight;

	private bool readyForAction;

	private float ang;

	private float auxAng;

	/// <summary>
	/// Seconds until the next volley; it only counts down while the player is in range.
	/// </summary>
	private float shootDelay;

	private Vector3 initPos;

	private bool onGround = true;

	/// <summary>
	/// Flight height; the climb stops and clamps here.
	/// </summary>
	private float airSize = 4.7f;

	public float shootDelayMax = 0.25f;

	/// <summary>
	/// Seconds of chasing once airborne; it is only ever decremented, so once spent the copter only
	/// heads home.
	/// </summary>
	public float FuelDuration = 5f;

	/// <summary>
	/// The return leg forces distance to 4000, so the copter fires there only if this exceeds 4000.
	/// </summary>
	public float MinShootDist = 200f;

	/// <summary>
	/// initPos is the home point used by the return leg.
	/// </summary>
	private void Start()
	{
		this.ang = this.auxAng = base.transform.eulerAngles.y;
		this.controller = base.GetComponent<CharacterController>();
		this.sfxCop = base.GetComponent<AudioSource>();
		this.initPos = base.transform.position;
	}

	public void ReadyForAction()
	{
		GameVar.CheckSFXVol(this.sfxCop, false);
		this.sfxCop.Play();
		this.readyForAction = true;
	}

	private void Update()
	{
		float dz = 0f;
		float dx = 0f;
		float targetAngle = 0f;
		float distance = 0f;
		if (!GameVar.isPaused)
		{
			// The rotors spin whenever the game is unpaused, even before activation.
			this.Heli1.Rotate(new Vector3(0f, 0f, 450f * Time.deltaTime));
			this.Heli2.Rotate(new Vector3(0f, 0f, 450f * Time.deltaTime));
			if (GameVar.canGO && GameVar.gameStatus == string.Empty && this.readyForAction)
			{
				// Climb phase: the copter rises at elevationSpeed per second, clamps to airSize,
				// and only then switches to chasing, so it neither steers nor moves horizontally
				// while climbing.
				if (this.onGround)
				{
					Vector3 position = base.transform.position;
					if (position.y < this.airSize)
					{
						position.y += this.elevationSpeed * Time.deltaTime;
						base.transform.position = position;
					}
					else
					{
						if (position.y > this.airSize)
						{
							position.y = this.airSize;
							base.transform.position = position;
						}
						this.onGround = false;
					}
				}
				else
				{
					// After fuel runs out, the target becomes initPos and distance is forced to
					// 4000 so the in-range shooting check fails.
					this.FuelDuration -= Time.deltaTime;
					if (this.FuelDuration < 0f)
					{
						dz = this.initPos.z - base.transform.position.z;
						dx = this.initPos.x - base.transform.position.x;
						distance = 4000f;
					}
					else
					{
						dz = this.Player.transform.position.z - base.transform.position.z;
						dx = this.Player.transform.position.x - base.transform.position.x;
						distance = Mathf.Sqrt(dz * dz + dx * dx);
					}
					// Same bearing and shorter-way turn choice as the cop cars.
					targetAngle = Mathf.Floor(Mathf.Atan2(dx, dz) / Mathf.Deg2Rad);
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
					if (Mathf.Abs(currentAngle - targetAngle) < 5f)
					{
						this.ang = targetAngle;
						this.turnLeft = false;
						this.turnRight = false;
					}
					// Unlike the cop car, acceleration here is per second: 9 per second reaches
					// the default speedMax of 9 in one second.
					if (this.speed < this.speedMax)
					{
						this.speed += this.speedAccel * Time.deltaTime;
						if (this.speed > this.speedMax)
						{
							this.speed = this.speedMax;
						}
					}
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
							float tiltRight = Mathf.LerpAngle(this.playerObject3D.transform.localEulerAngles.z, 15f, Time.deltaTime * 10f);
							this.playerObject3D.transform.localEulerAngles = new Vector3(0f, 0f, tiltRight);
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
							float tiltLeft = Mathf.LerpAngle(this.playerObject3D.transform.localEulerAngles.z, -15f, Time.deltaTime * 10f);
							this.playerObject3D.transform.localEulerAngles = new Vector3(0f, 0f, tiltLeft);
						}
						this.steering -= this.steeringAcel * Time.deltaTime;
						if (this.steering < -this.steeringMax)
						{
							this.steering = -this.steeringMax;
						}
					}
					if (!this.turnLeft && !this.turnRight)
					{
						this.contTurnRight = 0f;
						this.contTurnLeft = 0f;
						this.playerObject3D.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
						this.steering *= 0.93f;
					}
					// Decides which way auxAng should drift toward ang, using the same wrap-aware
					// rule as turning.
					if (this.auxAng >= 0f && this.auxAng <= 90f)
					{
						if (this.ang >= 270f && this.ang <= 360f)
						{
							this.driftLeft = true;
							this.driftRight = false;
						}
						else if (this.auxAng > this.ang)
						{
							this.driftLeft = true;
							this.driftRight = false;
						}
						else
						{
							this.driftRight = true;
							this.driftLeft = false;
						}
					}
					else if (this.auxAng >= 270f && this.auxAng <= 360f)
					{
						if (this.ang >= 0f && this.ang <= 90f)
						{
							this.driftRight = true;
							this.driftLeft = false;
						}
						else if (this.auxAng > this.ang)
						{
							this.driftLeft = true;
							this.driftRight = false;
						}
						else
						{
							this.driftRight = true;
							this.driftLeft = false;
						}
					}
					else if (this.ang >= this.auxAng)
					{
						if (Mathf.Abs(this.ang - this.auxAng) <= 180f)
						{
							this.driftRight = true;
							this.driftLeft = false;
						}
						else
						{
							this.driftLeft = true;
							this.driftRight = false;
						}
					}
					else if (Mathf.Abs(this.ang - this.auxAng) <= 180f)
					{
						this.driftRight = false;
						this.driftLeft = true;
					}
					else
					{
						this.driftLeft = false;
						this.driftRight = true;
					}
					// Each drift step is clamped so auxAng stops at ang instead of passing it.
					if (this.driftLeft)
					{
						this.auxAng -= this.steeringMax * this.speedMax / this.driftDelay;
						if (this.auxAng < this.ang)
						{
							this.auxAng = this.ang;
						}
					}
					if (this.driftRight)
					{
						this.auxAng += this.steeringMax * this.speedMax / this.driftDelay;
						if (this.auxAng > this.ang)
						{
							this.auxAng = this.ang;
						}
					}
					this.driftLeft = this.driftRight = false;
					// Movement and facing use auxAng, so the copter's path lags behind ang, which
					// is what steering changes.
					float moveX = Mathf.Sin(this.auxAng * Mathf.PI / 180f) * this.speed;
					float moveZ = Mathf.Cos(this.auxAng * Mathf.PI / 180f) * this.speed;
					// Within MinShootDist, two bullets spawn at wLeft and wRight with the copter's
					// rotation every shootDelayMax seconds; the clip is switched to sfxShoot only
					// if it is not already set.
					if (distance < this.MinShootDist)
					{
						if (this.shootDelay <= 0f)
						{
							if (this.sfxCop.clip != this.sfxShoot)
							{
								this.sfxCop.clip = this.sfxShoot;
							}
							GameVar.CheckSFXVol(this.sfxCop, false);
							this.sfxCop.Play();
							UnityEngine.Object.Instantiate(this.bulletPrefab, this.wLeft.transform.position, base.transform.rotation);
							UnityEngine.Object.Instantiate(this.bulletPrefab, this.wRight.transform.position, base.transform.rotation);
							this.shootDelay = this.shootDelayMax;
						}
						else
						{
							this.shootDelay -= Time.deltaTime;
						}
					}
					this.moveDirection = new Vector3(moveX, this.moveDirection.y, moveZ);
					this.steering -= this.steering * 0.1f;
					// Steering reaches ang after the move vector was built, so it only affects the
					// next frame.
					this.ang += this.steering;
					base.transform.eulerAngles = new Vector3(0f, this.auxAng, 0f);
					// Move runs after this frame's direction is set, not at the start of the frame
					// as in the cop car.
					this.controller.Move(this.moveDirection * Time.deltaTime);
				}
			}
			else if (GameVar.gameStatus != string.Empty)
			{
				this.speed = 0f;
			}
		}
	}
}
