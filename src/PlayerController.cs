/*
 * Drives the player car each frame. Update sets the motor volume and calls UpdateMiniEscape, which
 * accelerates, steers, runs the timer, unlocks timed achievements and moves the
 * CharacterController. Steering turns a target heading, ang, while the travel heading, auxAng,
 * trails it at a fixed rate, which produces the drift. Trigger and collider callbacks handle turbo
 * pads, jump pads, cops and walls. Any fatal hit sets GameVar.gameStatus to LOSEGAME, after which
 * the same update runs a slow-motion lose sequence that takes a screenshot and finally shows
 * Busted.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Hits the car can still absorb. Start sets it to 0, so the first damaging hit ends the run;
	/// it then goes negative, so later hits match no branch.
	/// </summary>
	public static int lives = 3;

	private float speed;

	/// <summary>
	/// Seconds since the last absorbed hit; a new hit costs a life only once this reaches 1.
	/// </summary>
	private float livesContAux = 1;
	private float groundFriction = 0.95f;
	private float speedMax = 13.5f;
	private float turboSpeed;
	private float turboSpeedMax = 5f;
	private float turboTime;

	public float jumpSpeed = 8.0f;

	private float gravity = 8.0f;

	public float steeringMax = 4f;
	public float steeringAcel = 5f;

	/// <summary>
	/// Divisor for how fast auxAng catches up to ang; with the defaults, each frame moves it 4 ×
	/// 13.5 / 21 ≈ 2.57 degrees.
	/// </summary>
	public float driftDelay = 21;

	private float steering;
	public GameObject turbo;
	public GameObject crash;
	public GameObject dummyLeft;
	public GameObject dummyRight;

	public GameObject playerObject3D;
	public GameObject endGame;
	public GameObject characterBlow;
	public GameObject characterDrive;

	public GameObject pow;
	public GameObject Busted;

	public Sprite[] chatList;

	public bool initChat;
	public int initChatID;
	public GameObject bulletHit;
	
	private float ang;
	private float auxAng;
	/// <summary>
	/// Speed as a fraction of top speed with full turbo, which is 18.5 with the defaults.
	/// </summary>
	public static float spPercent;

	private float turboCreate = 0;
	private float turboCreateDelay = 0.1f;
	private Vector3 moveDirection = Vector3.zero;

	private bool isFalling;

	public AudioSource sfxCaida;
	public AudioSource sfxMotor;
	public AudioSource sfxDerrape;
	public AudioSource sfxTurbo;
	public AudioSource sfxLevelFailed;
	public AudioSource sfxDamage;
	public AudioSource sfxChat;

	/// <summary>
	/// Which skid sound last started: 1 for right, 2 for left, 0 for none; this stops the sound
	/// restarting on every frame of a long turn.
	/// </summary>
	private int sfxDerrapeFlag = 0;
	float percentSpeed = 0;

	/// <summary>
	/// Seconds the stick has been held to one side; a turn longer than 0.5 seconds starts the skid
	/// sound and the body tilt.
	/// </summary>
	float contTurnLeft = 0;
	float contTurnRight = 0;

	private CharacterController controller;
	private bool isJumping;

	public float takeShotTime = 0;

	public bool isShotTaked = false;

	public Text timerGUI;

	/// <summary>
	/// Per-run guards so each achievement unlocks at most once per scene load, alongside the
	/// GameVar.achievements flags.
	/// </summary>
	private bool ac_01, ac_02, ac_03, ac_04, ac_05, ac_06, ac_07;

	/// <summary>
	/// Turbo pads hit in a row while the previous turbo is still running; reaching 2 unlocks
	/// achievement 5.
	/// </summary>
	private int turboCombo = 0;
	private int flyCombo = 0;
	/// <summary>
	/// Seconds left after landing in which another jump pad counts toward flyCombo; set to 0.5 on
	/// landing.
	/// </summary>
	private float auxFly;
	/// <summary>
	/// A 0.75-second lockout after a counted turbo pad, so pads entered within that time add to
	/// turboCombo only once.
	/// </summary>
	private float delayTurbo;

	/// <summary>
	/// Starts the run mid-air: isJumping is set, upward speed is 4, speed is half of speedMax, the
	/// model is pitched back 45 degrees and the turbo runs for 2 seconds.
	/// </summary>
	void Start () {
		lives = 0;
		auxAng = ang = transform.eulerAngles.y;
		GameVar.Reset();
		Application.targetFrameRate = 30;
		controller = GetComponent<CharacterController>();
		GameVar.CheckSFXVol( sfxMotor, true );
		sfxMotor.Play();
		// Clears the static steering input so the run begins going straight.
		VirtualButtons.HORIZONTAL = 0;
		spPercent = 0;
		GameVar.CheckSFXVol( sfxTurbo, true );
		sfxTurbo.Play();
		turboTime = 2;
		turboSpeed = turboSpeedMax;
		isJumping = true;
		moveDirection.y = 4;
		speed = speedMax / 2;

		var angles = playerObject3D.transform.localEulerAngles;
		angles.x = -45;
		playerObject3D.transform.localEulerAngles = angles;
	}

	/// <summary>
	/// Runs the whole per-frame simulation. Turbo state is updated before speed is capped, and Move
	/// uses the moveDirection built on the previous frame before this frame's heading is applied.
	/// </summary>
	private void UpdateMiniEscape() {
		livesContAux += Time.deltaTime;

		// canGO is forced true every frame, so the running branch below depends only on
		// gameStatus.
		GameVar.canGO = true;

		// Example: speed 9.25 against 13.5 + 5 gives 0.5, so the motor pitch is 0.9. The absolute
		// value keeps the pitch up while reversing at speed -6 after a wall hit.
		percentSpeed = Mathf.Abs((speed*100) / (speedMax + turboSpeedMax)) / 100;
		spPercent = (speed*100) / (speedMax + turboSpeedMax) / 100;
		sfxMotor.pitch = percentSpeed + 0.4f;

		TurboController();

		// While paused, the move is skipped and time is slowed to 0.01 rather than stopped, so
		// gravity and delayTurbo at the end still advance slightly.
		if ( !GameVar.isPaused ) {         
			controller.Move(moveDirection * Time.deltaTime);			
			// Race logic runs only while gameStatus is empty; under "Intro", neither branch runs
			// and the car keeps its current speed and heading.
			if ( GameVar.canGO && GameVar.gameStatus == string.Empty ) {
				// Hundredths of a second: passing 99 rolls over into a second, and passing 59
				// seconds rolls over into a minute.
				GameVar.mili += Time.deltaTime*100;
				if(GameVar.mili > 99) {
					GameVar.mili = 0;
					GameVar.secs++;
					if(GameVar.secs > 59) {
						GameVar.secs = 0;
						GameVar.minutes++;
					}
				}

				string secAux = string.Empty;
				if ( GameVar.secs < 10) {
					secAux = "0";
				}
				
				// Pads hundredths to three characters, so 7.3 shows as "007" and 45 as "045".
				string miliAux = string.Empty;
				if ( GameVar.mili < 100) {
					miliAux = "0";
					if( GameVar.mili < 10) {
						miliAux = "00";
					}
				}

				string minAux = string.Empty;
				if( GameVar.minutes < 10) {
					minAux = "0";
				}

				// Timed achievements fire when the timer reads 5, 15 or 30 seconds, or 1 or 2
				// minutes. secs only holds whole numbers, so each equality holds for the whole of
				// that second.
				if( GameVar.achievements [0] == false && GameVar.secs == 5 && GameVar.minutes == 0 && ac_01 == false) {
					GameVar.UnlockAchievement (GameVar.listAchievements [0]);
					ac_01 = true;
				}

				if( GameVar.achievements [1] == false && GameVar.secs == 15 && GameVar.minutes == 0 && ac_02 == false) {
					GameVar.UnlockAchievement (GameVar.listAchievements [1]);
					ac_02 = true;
				}
				
				if( GameVar.achievements [2] == false && GameVar.secs == 30 && GameVar.minutes == 0 && ac_03 == false) {
					GameVar.UnlockAchievement (GameVar.listAchievements [2]);
					ac_03 = true;
				}

				if( GameVar.achievements [3] == false && GameVar.secs == 0 && GameVar.minutes == 1 && ac_04 == false) {
					GameVar.UnlockAchievement (GameVar.listAchievements [3]);
					ac_04 = true;
				}
				
				if( GameVar.achievements [4] == false && GameVar.secs == 0 && GameVar.minutes == 2 && ac_05 == false) {
					GameVar.UnlockAchievement (GameVar.listAchievements [4]);
					ac_05 = true;
				}


				timerGUI.text = minAux + GameVar.minutes.ToString() + ":" + secAux + GameVar.secs.ToString() + ":" + miliAux + ((int)GameVar.mili);

				// Accelerates by 8 per second, only on the ground, up to speedMax plus the current
				// turbo speed (18.5 at full turbo).
				if(speed < (speedMax + turboSpeed) && controller.isGrounded) {
					speed += 8 * Time.deltaTime;
					if(speed > (speedMax + turboSpeed)) {
						speed = (speedMax + turboSpeed);
					}
				}

				// Caps speed again because turboSpeed may have decayed since the last frame,
				// lowering the limit.
				if(speed > (speedMax + turboSpeed)) {
					speed = (speedMax + turboSpeed);
				}

				// steering is a yaw added to ang every frame; a reversal drops it to 0 first so
				// the car stops turning the old way at once.
				if(VirtualButtons.HORIZONTAL > 0) {
					//Joystick Right
					if(steering < 0) {
						steering = 0;
					}
					contTurnLeft = 0;
					contTurnRight += Time.deltaTime;

					steering += steeringAcel * Time.deltaTime;
					
					if( contTurnRight > 0.5f) {
						if ( sfxDerrapeFlag != 1 ) {
							sfxDerrapeFlag = 1;
							GameVar.CheckSFXVol (sfxDerrape, true);
							sfxDerrape.Play();
						}
						// Eases the body roll toward 15 degrees while skidding right; the left
						// branch uses -15.
						float z = Mathf.LerpAngle( playerObject3D.transform.localEulerAngles.z, 15, Time.deltaTime *10);
						float x = playerObject3D.transform.localEulerAngles.x;
						playerObject3D.transform.localEulerAngles = new Vector3( x, 0, z );
					}	

					if(steering > steeringMax) {
						steering = steeringMax;						
					}
				} else if(VirtualButtons.HORIZONTAL < 0) {
					//Joystick Left
					if(steering > 0) {
						steering = 0;
					}
					contTurnRight = 0;
					contTurnLeft += Time.deltaTime;
					if( contTurnLeft > 0.5f) {
						if ( sfxDerrapeFlag != 2 ) {
							sfxDerrapeFlag = 2;
							GameVar.CheckSFXVol (sfxDerrape, true);
							sfxDerrape.Play();
						}
						float z = Mathf.LerpAngle( playerObject3D.transform.localEulerAngles.z, -15, Time.deltaTime *10);
						float x = playerObject3D.transform.localEulerAngles.x;
						playerObject3D.transform.localEulerAngles = new Vector3( x, 0, z );
					}			

					steering -= steeringAcel * Time.deltaTime;
					
					if(steering < -steeringMax) {
						steering = -steeringMax;						
					}
				} else {
					//Joystick Normal
					if( VirtualButtons.HORIZONTAL == 0 ) {
						sfxDerrapeFlag = 0;
						contTurnRight = 0;
						contTurnLeft = 0;
						float x = playerObject3D.transform.localEulerAngles.x;
						playerObject3D.transform.localEulerAngles = new Vector3( x, 0, 0 ); 
						// The two terms multiply back to 0.92, so with the stick centred steering
						// shrinks by 8% each frame; for example, 4 becomes 3.68.
						float refClampVelocity = 0.92f / Time.deltaTime;
						float refClampVelocity2 = 0.92f / refClampVelocity;
						steering = steering * ( refClampVelocity2 * refClampVelocity );
					}
				}

				// auxAng, the heading actually travelled, chases ang by steeringMax × speedMax /
				// driftDelay degrees per frame and stops exactly on it.
				if(auxAng < ang) {
					// When the gap exceeds 300 degrees, an extra 50 degrees per second is added to
					// close it.
					if ( Mathf.Abs( ang - auxAng ) > 300 ) {
						auxAng += 50 * Time.deltaTime;
					}
					// As in the centring step, these terms cancel to driftDelay, so the step does
					// not depend on frame time.
					float refClampVelocity = driftDelay / Time.deltaTime;
					float refClampVelocity2 = driftDelay / refClampVelocity;
					auxAng += (steeringMax * speedMax)/ ( refClampVelocity2 * refClampVelocity);
					if(auxAng > ang) {
						auxAng = ang;
					}
				} else if(auxAng > ang) {
					if ( Mathf.Abs( ang - auxAng ) > 300 ) {
						auxAng -= 50 * Time.deltaTime;
					}
					float refClampVelocity = driftDelay / Time.deltaTime;
					float refClampVelocity2 = driftDelay / refClampVelocity;
					auxAng -= (steeringMax * speedMax)/ ( refClampVelocity2 * refClampVelocity);
					if(auxAng < ang) {
						auxAng = ang;
					}
				}

				spPercent = (speed*100) / (speedMax + turboSpeedMax) / 100;
			}else if ( GameVar.gameStatus == GameVar.LOSEGAME) {

				
				// Outside a fall, the screenshot is taken once, after the random delay set by the
				// fatal hit.
				if (!isFalling && takeShotTime > 0) {
					takeShotTime -= Time.deltaTime;
					if ( takeShotTime < 0 ) {
						takeShotTime = 0;
						GameVar.TakeShot();
					}
				}

				// On the first lose frame, while the music is still at pitch 1, time drops to half
				// speed; once the pitch falls below 0.5, time jumps to 1.2.
				if ( GameVar.musicLoop.pitch == 1) {
					Time.timeScale = 0.5f;
				} else if(  GameVar.musicLoop.pitch < 0.5f && Time.timeScale == 0.5f) {
					Time.timeScale = 1.2f;
				}

				// Lowers the music pitch by 1 over 1.5 scaled seconds until it reaches 0.
				if (  GameVar.musicLoop.pitch > 0) {
					GameVar.musicLoop.pitch -= Time.deltaTime / 1.5f;
					if(  GameVar.musicLoop.pitch < 0) {
						GameVar.musicLoop.pitch = 0;
					}
				}

				// Speed is multiplied by 0.945 each frame, so the wreck slides to a stop.
				speed *= groundFriction - 0.005f;
				steering = 0;
				sfxMotor.Stop();

				// When this countdown crosses zero, the Busted object appears and normal time
				// returns.
				if ( GameVar.timeToGameOver > 0 ) {
					GameVar.timeToGameOver -= Time.deltaTime;
					if ( GameVar.timeToGameOver < 0 ) {
						GameVar.timeToGameOver = 0;
						Busted.SetActive(true);
						Time.timeScale = 1;
					}
				}
			}

			// Converts the travel heading from degrees into a ground velocity; for example, auxAng
			// 90 at speed 10 gives x 10 and z 0.
			float moveDirX = Mathf.Sin(auxAng * Mathf.PI / 180) * speed;
			float moveDirZ = Mathf.Cos(auxAng * Mathf.PI / 180) * speed;

			moveDirection = new Vector3(moveDirX, moveDirection.y, moveDirZ );

			// Counts down the landing window used by the jump-pad combo.
			auxFly -= Time.deltaTime;

			// On the ground, vertical speed resets, the Jump button can launch and the body faces
			// ang; on landing from a jump, the combo window opens and the model levels out.
			if(controller.isGrounded) {
				moveDirection.y = 0;

				if(Input.GetButton("Jump")){
					moveDirection.y = jumpSpeed;
				}

				transform.eulerAngles = new Vector3(0, ang, 0);

				if(isJumping) {
					auxFly = 0.5f;
					isJumping = false;
					var angles = playerObject3D.transform.eulerAngles;
					angles.x = 0;
					playerObject3D.transform.eulerAngles = angles;
				}

			} else {
				// Being airborne without a jump pad means the car drove off an edge. Below height
				// 0.1 the fall starts once, recording LOSE_FALL and a random screenshot delay.
				if(GameVar.gameStatus == string.Empty) {
					if(!isJumping) {
						if( !isFalling ) {
							if ( gameObject.transform.position.y < 0.1f ) {
								takeShotTime = UnityEngine.Random.Range(0.1f, 0.8f);
								isFalling = true;
								GameVar.loseReason = GameVar.LOSE_FALL;
								GameVar.CheckSFXVol( sfxCaida, true );
								sfxCaida.Play();
							}
						}
					
						// Airborne speed bleeds off 3% per frame, and a falling car also tumbles
						// forward 180 degrees per second.
						speed = speed*0.97f;
						if( isFalling) {
							transform.Rotate(new Vector3(180*Time.deltaTime, 0, 0));
							if (takeShotTime > 0) {
								takeShotTime -= Time.deltaTime;
								if ( takeShotTime < 0 ) {
									takeShotTime = 0;
									GameVar.TakeShot();
								}
							}
						}
						
						// Below -18 the fall becomes a loss, with only 0.1 seconds before Busted
						// shows.
						if(transform.position.y < -18.0f && GameVar.gameStatus == string.Empty) {
							GameVar.gameStatus = GameVar.LOSEGAME;
							GameVar.timeToGameOver = 0.1f;
						}
					} else {
						// During a jump-pad jump the body keeps facing ang; dropping below 0.1
						// still turns the jump into a fall and ends it.
						transform.eulerAngles = new Vector3(0, ang, 0);

						if( !isFalling ) {
							if ( gameObject.transform.position.y < 0.1f ) {
								takeShotTime = UnityEngine.Random.Range(0.1f, 0.8f);
								isFalling = true;
								GameVar.loseReason = GameVar.LOSE_FALL;
								auxFly = 0.5f;
								isJumping = false;
								GameVar.CheckSFXVol( sfxCaida, true );
								sfxCaida.Play();
							}
						}
					}
				}
			}

			// Applies this frame's steering to the target heading; a time scale of exactly 0.01
			// left by pausing is restored to 1.
			ang += steering;
			if(Time.timeScale == 0.01f) {
				Time.timeScale = 1f;
			}			
			
		}else{
			Time.timeScale = 0.01f;
		}

		// Gravity of 8 per second is applied every frame, paused or not; the isGrounded branch
		// above resets vertical speed on landing.
		moveDirection.y -= gravity * Time.deltaTime;
		if ( delayTurbo > 0 ) {
			delayTurbo -= Time.deltaTime;
			if ( delayTurbo < 0 ) {
				delayTurbo = 0;
			}
		}
	}

	/// <summary>
	/// Turbo pads refill 2 seconds of turbo at full turbo speed; a pad hit after the turbo has run
	/// out resets the combo.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag == "Turbo") {
			GameVar.CheckSFXVol( sfxTurbo, true );
			sfxTurbo.Play();
			turboSpeed = turboSpeedMax;
			if ( turboTime == 0 ) {
				turboCombo = 0;
			} else {
				if ( delayTurbo == 0 ) {
					turboCombo++;
					delayTurbo = 0.75f;
				}

				if ( turboCombo == 2 && GameVar.achievements [5] == false && ac_06 == false ) {
					GameVar.UnlockAchievement (GameVar.listAchievements [5]);
					ac_06 = true;
				}
			}
			turboTime = 2;
		} else if( collider.gameObject.tag == "TurboJump") {
			// Jump pads only work from the ground. They launch at jumpSpeed, restart the turbo and
			// pitch the model back 45 degrees, and a launch within 0.5 seconds of the last landing
			// extends flyCombo.
			if(isJumping == false) {
			GameVar.CheckSFXVol( sfxTurbo, true );
			sfxTurbo.Play();
			turboTime = 2;
			turboSpeed = turboSpeedMax;
			isJumping = true;
			moveDirection.y = jumpSpeed;
			var angles = playerObject3D.transform.localEulerAngles;
			angles.x = -45;
			playerObject3D.transform.localEulerAngles = angles;
				if ( auxFly <= 0 ) {
					flyCombo = 0;
				} else {
					flyCombo++;

					if ( flyCombo == 2 && GameVar.achievements [6] == false && ac_07 == false ) {
						GameVar.UnlockAchievement (GameVar.listAchievements [6]);
						ac_07 = true;
					}
				}
			}
		} else if(collider.gameObject.tag == "Cop") {
			// A cop hit ends the run at once, whatever lives remain. It leaves lives at -2, hides
			// the driver in favour of characterBlow and records LOSE_COP.
			if(lives >= 0) {
				lives = -1;
				Instantiate(crash, new Vector3(transform.position.x,0,transform.position.z), Quaternion.identity);
				Instantiate(pow, new Vector3(transform.position.x,2,transform.position.z), Quaternion.identity);
				lives --;
				GameVar.canGO = false;
				GameVar.gameStatus = GameVar.LOSEGAME;
				var rot = characterDrive.transform.rotation;
				var blowPosition = characterDrive.transform.position;
				blowPosition.y = 2;
				characterDrive.SetActive(false);
				Instantiate(characterBlow, blowPosition, rot);
				GameVar.CheckSFXVol( sfxCaida, true );
				sfxCaida.Play();
				GameVar.loseReason = GameVar.LOSE_COP;
				takeShotTime = UnityEngine.Random.Range(0.1f, 1.2f);
			}
		}
	}

	/// <summary>
	/// Bullet damage: with no lives left it ends the run as LOSE_CRASH; otherwise it spends a life
	/// if a second has passed since the last one, and always cuts speed by 20%.
	/// </summary>
	public void ApplyDamage() {
		if(lives == 0) {
			GameVar.CheckSFXVol( sfxDamage, true );
			sfxDamage.Play();
			Instantiate(bulletHit, new Vector3(transform.position.x,0,transform.position.z), Quaternion.identity);
			Instantiate(crash, new Vector3(transform.position.x,0,transform.position.z), Quaternion.identity);
			Instantiate(pow, new Vector3(transform.position.x,2,transform.position.z), Quaternion.identity);
			lives --;
			GameVar.canGO = false;
			GameVar.gameStatus = GameVar.LOSEGAME;
			var rot = characterDrive.transform.rotation;
			var blowPosition = characterDrive.transform.position;
			blowPosition.y = 2;
			characterDrive.SetActive(false);
			Instantiate(characterBlow, blowPosition, rot);
			GameVar.CheckSFXVol( sfxCaida, true );
			sfxCaida.Play();
			GameVar.loseReason = GameVar.LOSE_CRASH;
			takeShotTime = UnityEngine.Random.Range(0.1f, 1.2f);
		} else if(lives >= 1) {
			if(livesContAux >= 1) {
				GameVar.CheckSFXVol( sfxDamage, true );
				sfxDamage.Play();
				Instantiate(bulletHit, new Vector3(transform.position.x,0,transform.position.z), Quaternion.identity);
				lives -= 1;
				if(lives < 0) {
					lives = 0;
				}
				livesContAux = 0;
			}
			speed = speed*0.8f;
		}
	}

	void OnControllerColliderHit(ControllerColliderHit hit)
	{   
		// Solid hits on anything other than floor or cop-head objects: with no lives left the run
		// ends as LOSE_CRASH; otherwise a life is spent at most once per second and the car
		// bounces back at speed -6.
		if(hit.gameObject.tag != "Floor" && hit.gameObject.tag != "CopHead") {
			if(lives == 0) {
				Instantiate(crash, new Vector3(transform.position.x,0,transform.position.z), Quaternion.identity);
				Instantiate(pow, new Vector3(transform.position.x,2,transform.position.z), Quaternion.identity);
				lives --;
				GameVar.canGO = false;
				GameVar.gameStatus = GameVar.LOSEGAME;
				var rot = characterDrive.transform.rotation;
				var blowPosition = characterDrive.transform.position;
				blowPosition.y = 2;
				characterDrive.SetActive(false);
				Instantiate(characterBlow, blowPosition, rot);
				GameVar.CheckSFXVol( sfxCaida, true );
				sfxCaida.Play();
				GameVar.loseReason = GameVar.LOSE_CRASH;
				takeShotTime = UnityEngine.Random.Range(0.1f, 1.2f); 
			} else if(lives >= 1) {
				if(livesContAux >= 1) {
					lives -= 1;
					if(lives < 0) {
						lives = 0;
					}
					livesContAux = 0;
					Instantiate(crash, new Vector3(transform.position.x,0,transform.position.z), Quaternion.identity);
				} 
				speed = -6;
			}

		}
	}

	/// <summary>
	/// While turboTime runs, a pair of turbo effects spawns at the two side dummies every 0.1
	/// seconds, either on the ground or during a jump.
	/// </summary>
	private void TurboController() {
		if(turboTime > 0) {
			if (turboCreate <= 0 && (controller.isGrounded || isJumping )) {
				turboCreate = turboCreateDelay;
				Instantiate(turbo, new Vector3(dummyLeft.transform.position.x,transform.position.y - 0.25f,dummyLeft.transform.position.z), Quaternion.identity);
				Instantiate(turbo, new Vector3(dummyRight.transform.position.x,transform.position.y - 0.25f,dummyRight.transform.position.z), Quaternion.identity);
			} else {
				turboCreate -= Time.deltaTime;
			}
			turboTime -= Time.deltaTime;
			if ( turboTime < 0 ) {
				turboTime = 0;
				turboCreate = 0;
			}
		} 

		// After the turbo ends, turboSpeed decays by 10 per second, so the full 5 is gone in half
		// a second.
		if(turboTime == 0 &&  turboSpeed > 0) {
			turboSpeed -= Time.deltaTime*10;
			if(turboSpeed < 0) {
				turboSpeed = 0;
			}
		}
	}

	/// <summary>
	/// While paused, the motor volume is set to 0 directly because CheckSFXVol would restore it.
	/// </summary>
	void Update () {
		if ( GameVar.isPaused ) {
            sfxMotor.volume = 0;
        } else {
            GameVar.CheckSFXVol( sfxMotor, true );
        }

		UpdateMiniEscape();
	}
}
