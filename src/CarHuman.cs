/*
 * Steers a computer-driven car through the Nodes waypoints in order. Each frame it compares the
 * heading in ang with the bearing to the current node, picks a turn direction and builds steering
 * that is added to ang; auxAng chases ang and sets both travel direction and yaw. Off the ground
 * it falls, slows and tumbles, and is disabled after falling far enough.
 */
using UnityEngine;

public class CarHuman : MonoBehaviour {
	
	private float speed = 0;
	public float speedAccel = 0.1F;
	public float speedMax = 7;

	private float steering = 0;
	public float steeringMax = 4F; 
	public float steeringAcel = 12; 

	public GameObject[] Nodes;
	private int currentNode = 0;

	private float ang;
	private float auxAng;

	private bool isFalling = false;
	
	private CharacterController controller;
	
	private float gravity = 8;
	private Vector3 moveDirection = Vector3.zero;

	float contTurnLeft;
	float contTurnRight;
	bool turnLeft;
	bool turnRight;

	bool driftLeft;
	bool driftRight;
	float driftDelay = 3;

	// Use this for initialization
	void Start () {
		ang = auxAng = transform.eulerAngles.y;
		controller = GetComponent<CharacterController>();
	}
	
	void OnTriggerEnter(Collider collider){

		if (collider.gameObject.tag == "CarFlag") {
						// Only the flag named for the current index advances the route, so other
						// flags are ignored; past the last node it wraps to 0.
						if (collider.gameObject.name == "CarFlag" + currentNode.ToString ()) {
								currentNode++;
					
								if (currentNode > Nodes.Length - 1)
										currentNode = 0;
						}
				}
	}

	
	void Update () {

		float dz=0;
		float dx=0;

		float angRes=0;

		if(!GameVar.isPaused){


			// Atan2(dx, dz) measures heading from +Z toward +X, which matches the yaw of eulerAngles.y.
			dz = Nodes[currentNode].transform.position.z - transform.position.z;
			dx = Nodes[currentNode].transform.position.x - transform.position.x;
			
			
			// Bearing to the node in whole degrees; negative results are shifted into 0–360 below.
			angRes = Mathf.Floor(Mathf.Atan2(dx, dz) / Mathf.Deg2Rad);
			
			
			float angFrom = ang;
			
			
			if(angFrom>360)
				angFrom-=360;
			
			if(angFrom<0)
				angFrom+=360;

			
			if(angRes<0)
				angRes+=360;

			// These cases pick the shorter way round across 0/360: heading 10 with bearing 300
			// turns left, heading 350 with bearing 20 turns right, heading 100 with bearing 250
			// (150 apart) turns right.
			if(angFrom>=0 && angFrom<=90){ //Q1
				if(angRes>=270 && angRes<=360){
					turnLeft = true; turnRight = false;
				}else{
					if(angFrom>angRes){
						turnLeft = true; turnRight = false;
					}else{
						turnRight = true; turnLeft = false;
					}
				}
			}else if(angFrom>=270 && angFrom<=360){
				if(angRes>=0 && angRes<=90){
					turnRight = true; turnLeft = false;
				}else{
					if(angFrom>angRes){
						turnLeft = true; turnRight = false;
					}else{
						turnRight = true; turnLeft = false;
					}
				}
			}else{

				if(angRes>=angFrom){
					if(Mathf.Abs(angFrom-angRes)<=180){
						turnRight = true; turnLeft = false;
					}else{
						turnLeft = true; turnRight = false;
					}
				}else{
					if(Mathf.Abs(angFrom-angRes)<=180){
						turnRight = false; turnLeft = true;
					}else{
						turnLeft = false; turnRight = true;
					}
				}
				
			}
			
			
			
			
			if(Mathf.Floor(angFrom) == Mathf.Floor(angRes)){
				turnLeft = false; turnRight = false;
				
			}
			
			// Within 5 degrees the heading snaps to the bearing and turning stops.
			if(Mathf.Abs(angFrom - angRes)<5){
				ang = angRes;
				turnLeft = false; turnRight = false;
			}

			// Acceleration is per frame, not scaled by time, and stops once the car is falling.
			if(speed < speedMax && !isFalling) {
				speed += speedAccel;
				
				if(speed > speedMax)
					speed = speedMax;
			}
			
			if(speed > speedMax)
				speed = speedMax;
			
			
			if (turnRight) {

				// Reversing direction zeroes steering first, so it builds from zero toward
				// ±steeringMax at steeringAcel per second.
				if(steering<0) steering=0;
				
				contTurnLeft=0; 
				contTurnRight+=Time.deltaTime;
			
					steering+= steeringAcel*Time.deltaTime; 
			
				if(steering > steeringMax)
					steering = steeringMax;
			}
			
			if (turnLeft) {

				if(steering>0) steering=0;
				contTurnRight=0;
				contTurnLeft+=Time.deltaTime;
			
					steering-= steeringAcel*Time.deltaTime; 
			
				if(steering < -steeringMax)
					steering = -steeringMax;
			}
			
		if (!turnLeft && !turnRight) {
				
				contTurnRight = 0;
				contTurnLeft = 0;
			
				// With no turn, steering decays by 7% each frame.
				steering*=0.93f;
			}
			

		
		
		
		// Same shorter-way test, deciding which way auxAng must move to reach ang.
		if(ang>=0 && ang<=90){ //Q1
			if(auxAng>=270 && auxAng<=360){
				driftLeft = true; driftRight = false;
			}else{
				if(ang>auxAng){
					driftLeft = true; driftRight = false;
				}else{
					driftRight = true; driftLeft = false;
				}
			}
		}else if(ang>=270 && ang<=360){
			if(auxAng>=0 && auxAng<=90){
				driftRight = true; driftLeft = false;
			}else{
				if(ang>auxAng){
					driftLeft = true; driftRight = false;
				}else{
					driftRight = true; driftLeft = false;
				}
			}
		}else{
			if(auxAng>=ang){
				if(Mathf.Abs(ang-auxAng)<=180){
					driftRight = true; driftLeft = false;
				}else{
					driftLeft = true; driftRight = false;
				}
			}else{
				if(Mathf.Abs(ang-auxAng)<=180){
					driftRight = false; driftLeft = true;
				}else{
					driftLeft = false; driftRight = true;
				}
			}
		}



		if(driftLeft){
			// With the defaults the step is 4×7/0.3 ≈ 93 degrees per frame, clamped so auxAng
			// never passes ang.
			auxAng -= (steeringMax*speedMax)/(driftDelay/10);
			if(auxAng<ang) auxAng = ang;
		}
		
		if(driftRight){
			auxAng += (steeringMax*speedMax)/(driftDelay/10);
			if(auxAng>ang) auxAng = ang;
		}
		
		driftLeft = false;
		driftRight = false;



		
		// Travel follows auxAng, not ang, so the car moves along the lagging heading.
		float x = Mathf.Sin (auxAng*Mathf.PI/180)*speed;
		float z = Mathf.Cos (auxAng*Mathf.PI/180)*speed;
		
		moveDirection = new Vector3(x, moveDirection.y, z);
		
		// Steering loses 10% and is added to ang every frame.
		steering -= steering*0.1f;
		ang += steering;
		
		
		if (controller.isGrounded){
			transform.eulerAngles = new Vector3 (0, auxAng, 0);
		}else{
			moveDirection.y -= gravity * Time.deltaTime;
			
			// Below y -3 the car counts as falling and stops accelerating; below -18 it is
			// deactivated.
			if(!isFalling){
				if(transform.position.y<-3)
					isFalling = true;
			}
			speed *= 0.97f;
			
			transform.Rotate (new Vector3 (180 * Time.deltaTime,0,0));
			
			if(transform.position.y<-18){
				gameObject.SetActive(false);
			}
		}

		controller.Move(moveDirection * Time.deltaTime);
		}
		
	}
	

}
