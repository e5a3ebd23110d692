using UnityEngine;

[System.Serializable]
public class ecarmove : MonoBehaviour {
	
	public GameObject spark;
	public GameObject explosion;
	public GameObject Blood;
	
	public bool destroyerDone;
	public float eStability;
	public float eTStability;
	
	public bool carHasCrossTheMountain;
	
	public virtual void Start () {
		
		eStability = 0;
		eTStability = 0;
		
		Blood = GameObject.Find("After_SpriteBlood");
		
	}
	
	public virtual void FixedUpdate () {
			
		if( roadmove.start_wait == 2 ){
		

		// destroyerDone keeps the destroyer knock from being applied more than once to the same
		// car while the power stays on. It is cleared as soon as the power turns off, so the next
		// activation can hit the car again.
		if(controllerScript.powerdestroyer){//Destroyer enable with change in o crash from behind
			if(destroyerDone == false && carHasCrossTheMountain == true){
			
			var ourCar = GameObject.Find("Final_CAR");
			// Only cars within 6 units of the player on x are knocked. For example, with the
			// player at x = 10, cars between x = 4 and x = 16 are affected (both ends excluded).
			if((this.gameObject.transform.position.x > ((ourCar.transform.position.x)-6)) && (this.gameObject.transform.position.x < ((ourCar.transform.position.x)+6))){
				
				controllerScript.stateChnageSoundChange(100.0f,100.0f);
			
				float bumpSpeed = 1.2f * roadmove.currentSpeed;
				Vector3 vel = this.gameObject.rigidbody.velocity;
				vel.z = bumpSpeed;
				this.gameObject.rigidbody.velocity = vel;
				
				// Lift and sideways push scale with speed as a fraction of roadmove.maxSpeed. At
				// half speed the lift is 50 and the sideways push is 75.
				float ySpeed = 100.0f * (roadmove.currentSpeed/roadmove.maxSpeed);
				vel = this.gameObject.rigidbody.velocity;
				vel.y = ySpeed;
				this.gameObject.rigidbody.velocity = vel;
				
				// Random.Range with int arguments excludes the upper bound, so this returns only 1
				// or 2, a coin flip between right and left.
				int randomNum = UnityEngine.Random.Range(1,3);
				if(randomNum == 1){
				
					float xSpeed = 150.0f * (roadmove.currentSpeed/roadmove.maxSpeed);
					vel = this.gameObject.rigidbody.velocity;
					vel.x = xSpeed;
					this.gameObject.rigidbody.velocity = vel;
					
				}else{
					
					float xSpeed = -150.0f  * (roadmove.currentSpeed/roadmove.maxSpeed);
					vel = this.gameObject.rigidbody.velocity;
					vel.x = xSpeed;
					this.gameObject.rigidbody.velocity = vel;
				}
				

				
				destroyerDone = true;
			}
			}
		}else{
			destroyerDone = false;
		}
		
		
		// Cars named "eCar" are moved kinematically at the speed difference between the player and
		// the traffic. Every other name, such as "eCarInHitting" after a collision, is left to
		// physics and takes the else branch.
		if((this.gameObject).name == "eCar"){						//Get the enemies mixed till they are not in collision. These are the original cars not the replacement ones.
		
			this.transform.Translate(new Vector3(0,0,-1 * (roadmove.currentSpeed-roadmove.enemiesCarsSpeed) * Time.deltaTime), Space.Self);
		}else{														//Fixing the upside down car with the upper force
			// Time spent below y 67 is accumulated. After more than 1 second the car is renamed
			// back to "eCar" so it returns to kinematic movement.
			if(transform.position.y < 67){
				eStability = eStability + Time.deltaTime;
			}else{
				eStability = 0;
			}
			
			eTStability = eTStability + Time.deltaTime;
			
			
			// Removes 5.4 from z velocity every physics step, so a knocked car keeps accelerating
			// backward.
			var zSpeed = rigidbody.velocity.z - 5.4f;
			var vel = rigidbody.velocity;
			vel.z = zSpeed;
			rigidbody.velocity = vel;
			
			// A car that has been under physics for more than 2.4 seconds is recycled.
			if(eTStability > 2.4f){
				eTStability = 0;
				roadmove.TotalCarsCount--;
				StopPhysicsAndDeactivate();
			}
			
			// Car going down
			if(rigidbody.velocity.z < -100){
				// Setting the value to 2 makes the check below (greater than 1) pass on this same
				// step, so a fast-falling car is renamed at once.
				eStability = 2;
			}
			
			if(eStability > 1){
				(this.gameObject).name = "eCar";
				eStability = 0;
			}
			
		}
		
	
			// Every active car takes one off TotalCarsCount and recycles itself; a car recycled
			// above in this same step has taken its one off already. The flag clears
			// once the count drops below 1, so all cars go in the same wave.
			if(controllerScript.destroyAllCars == true){
				if(this.gameObject.active)
					roadmove.TotalCarsCount--;
				if(roadmove.TotalCarsCount < 1){
					controllerScript.destroyAllCars = false;
					roadmove.TotalCarsPassMountains = 0;										//Passed the timed cars in the wall, Score will not be updated
				}
				StopPhysicsAndDeactivate();
			}
			
		}else{
		
			// Outside state 2, horizontal and forward motion are cancelled every step, leaving
			// only vertical velocity.
			Vector3 vel = this.gameObject.rigidbody.velocity;
			vel.x = 0;
			this.gameObject.rigidbody.velocity = vel;
			vel = this.gameObject.rigidbody.velocity;
			vel.x = 0;
			this.gameObject.rigidbody.velocity = vel;
			vel = this.gameObject.rigidbody.velocity;
			vel.z = 0;
			this.gameObject.rigidbody.velocity = vel;
		
		
		}
	
		// If the cars are left of mountains then spawn the new one if out of the limits
		if(carHasCrossTheMountain == false){
		
		
			// Before crossing, a car that leaves the limits also gives back its
			// TotalCarsPassMountains share, because the crossing check below has not yet taken it
			// off.
			if(this.transform.position.z < roadmove.frontLimit || this.transform.position.z > roadmove.backLimit || this.transform.position.x < -490 || this.transform.position.x > 490){
				roadmove.TotalCarsCount--;
				roadmove.TotalCarsPassMountains--;
				StopPhysicsAndDeactivate();
			}
			
		}else{
			// If the cars spawned and is passing past the mountains
			
			if(this.transform.position.z < roadmove.frontLimit || this.transform.position.z > 428.5993f || this.transform.position.x < -490 || this.transform.position.x > 490){
				roadmove.TotalCarsCount--;
				StopPhysicsAndDeactivate();
			}
			
		}
		
		
		
		// Cars Across the mountains
		if(this.transform.position.z < 402.5677f && carHasCrossTheMountain == false){
			carHasCrossTheMountain = true;
			roadmove.TotalCarsPassMountains--;
		}

		
		
		
	}
	
	/// <summary>
	/// Marks the car's model tag as free again for reuse. Any tag not in this list is left
	/// unchanged.
	/// </summary>
	public virtual void ApplyRespectiveTag () {
	
		if(this.gameObject.tag == "car1_unavailable"){
			this.gameObject.tag = "car1_available";
		}else if(this.gameObject.tag == "car2_unavailable"){
			this.gameObject.tag = "car2_available";
		}else if(this.gameObject.tag == "car3_unavailable"){
			this.gameObject.tag = "car3_available";
		}else if(this.gameObject.tag == "car4_unavailable"){
			this.gameObject.tag = "car4_available";
		}else if(this.gameObject.tag == "car5_unavailable"){
			this.gameObject.tag = "car5_available";
		}
	
	
	}
	
	public virtual void OnCollisionEnter (Collision collision){
	
	bool destroyPower = true;
	
	// Collisions are ignored before the car has crossed and after the game is over (start_wait 3).
	if(carHasCrossTheMountain == true && roadmove.start_wait != 3){
 		if((collision.transform!=this.transform) && collision.contacts.Length != 0){
		
				// Renaming the other car hands it over to physics, so it stops being translated
				// kinematically and can be pushed.
				if((collision.gameObject).name == "eCar"){									// If car collides with eCar name then renamed it to something else. So that every enemy car can interact with each other freely.
					(collision.gameObject).name = "eCarInHitting";
				}else if( collision.gameObject.name == "Final_CAR"){							// If hit from behind
				
					cameraShake.doShake = true;
					cameraShake.range = (0.8f);
				
					// check stays true unless this hit ends the game. It gates the sparks below.
					var check = true;
					
					controllerScript.stateChnageSoundChange(100.0f,100.0f);	
					roadmove.hitCounto = 1;
					// Every hit by the player cuts the player's speed by a third, before the knock
					// values below are computed from it.
					roadmove.currentSpeed = roadmove.currentSpeed / 1.5f;
					
					// Only the first contact that matches one of the hit zones is handled, because
					// each branch breaks out of the loop.
					foreach(ContactPoint contact in collision.contacts){
						if(contact.thisCollider.gameObject.name == "hitFromBack" || contact.otherCollider.gameObject.name == "hitFromBack"){
							
							
							// destroy
							if(controllerScript.powerdestroy == destroyPower || controllerScript.powerdestroyer == destroyPower ){
								var bumpSpeed = 1.8f * roadmove.currentSpeed;
								var vel = this.gameObject.rigidbody.velocity;
								vel.z = bumpSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var ySpeed = 100 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.y = ySpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var randomNum = Random.Range(1,3);
								if(randomNum == 1){
								
									var xSpeed = 150 * (roadmove.currentSpeed/roadmove.maxSpeed);
									vel = this.gameObject.rigidbody.velocity;
									vel.x = xSpeed;
									this.gameObject.rigidbody.velocity = vel;
								
									var angularSpeed = -100;
									var angularvel = this.gameObject.rigidbody.angularVelocity;
									angularvel.z = angularSpeed;
									this.gameObject.rigidbody.angularVelocity = angularvel;
								}else{
									
									var xSpeed = -150 * (roadmove.currentSpeed/roadmove.maxSpeed);
									vel = this.gameObject.rigidbody.velocity;
									vel.x = xSpeed;
									this.gameObject.rigidbody.velocity = vel;
									
									var angularSpeed = 100;
									var angularvel = this.gameObject.rigidbody.angularVelocity;
									angularvel.z = angularSpeed;
									this.gameObject.rigidbody.angularVelocity = angularvel;
								}
								
							}else{
							
							
								var bumpSpeed = roadmove.currentSpeed / 1.2f;
								var vel = this.gameObject.rigidbody.velocity;
								vel.z = bumpSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var ySpeed = 40 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.y = ySpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var randomNum = Random.Range(1,3);
								if(randomNum == 1){
								
									var angularSpeed = -100;
									var angularvel = this.gameObject.rigidbody.angularVelocity;
									angularvel.z = angularSpeed;
									this.gameObject.rigidbody.angularVelocity = angularvel;
								}else{
									
									var angularSpeed = 100;
									var angularvel = this.gameObject.rigidbody.angularVelocity;
									angularvel.z = angularSpeed;
									this.gameObject.rigidbody.angularVelocity = angularvel;
								}
								
									// Damage scales with the speed that has already been reduced.
									// At maxSpeed that is 20 / 1.5, about 13.3 health.
									LevelDetails.Health =  LevelDetails.Health - (20 * (roadmove.currentSpeed/roadmove.maxSpeed));
								
									Handheld.Vibrate();
									// Health is clamped at 0 and start_wait is set to 3, which
									// stops further collision handling on every car.
									if(LevelDetails.Health < 0){
										check = false;
										LevelDetails.Health = 0;
										roadmove.currentSpeed = 0;
										controllerScript.gameOverDonnn = false;
										controllerScript.gameOverTimee = 0;
										roadmove.start_wait = 3;
										controllerScript.stateChnageSoundChange(2,0);	
									}else{	
										Blood.SetActive(true);      
										(Blood.gameObject.GetComponent(typeof(TweenAlpha)) as UITweener).ResetToBeginning();       
						       			TweenAlpha.Begin(Blood.gameObject, 2,0);
									}
							}
							break;
						}else if(contact.thisCollider.gameObject.name == "hitFromLeft" || contact.otherCollider.gameObject.name == "hitFromLeft"){
							if(controllerScript.powerdestroy == destroyPower || controllerScript.powerdestroyer == destroyPower ){
								var bumpSpeed = roadmove.currentSpeed * 1.2f;
								var vel = this.gameObject.rigidbody.velocity;
								vel.z = bumpSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var ySpeed = 100 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.y = ySpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var xSpeed = -170 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.x = xSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
							}else{	
								
								var bumpSpeed = roadmove.currentSpeed / 1.2f;
								var vel = this.gameObject.rigidbody.velocity;
								vel.z = bumpSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var ySpeed = 60 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.y = ySpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var xSpeed = -150 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.x = xSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
							}
							
							// When hitted from sides then the car pushed back and gives some boost to the user
							LevelDetails.Health =  LevelDetails.Health + (30 * (roadmove.currentSpeed/roadmove.maxSpeed));
							if(LevelDetails.Health > 100){
								LevelDetails.Health = 100;
							}
							
							break;
						}else if(contact.thisCollider.gameObject.name == "hitFromRight" || contact.otherCollider.gameObject.name == "hitFromRight"){
							if(controllerScript.powerdestroy == destroyPower || controllerScript.powerdestroyer == destroyPower ){
								var bumpSpeed = roadmove.currentSpeed * 1.2f;
								var vel = this.gameObject.rigidbody.velocity;
								vel.z = bumpSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var ySpeed = 100 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.y = ySpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var xSpeed = 170 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.x = xSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
							}else{	
								
								var bumpSpeed = roadmove.currentSpeed / 1.2f;
								var vel = this.gameObject.rigidbody.velocity;
								vel.z = bumpSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var ySpeed = 60 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.y = ySpeed;
								this.gameObject.rigidbody.velocity = vel;
								
								var xSpeed = 150 * (roadmove.currentSpeed/roadmove.maxSpeed);
								vel = this.gameObject.rigidbody.velocity;
								vel.x = xSpeed;
								this.gameObject.rigidbody.velocity = vel;
								
							}
							
							// When hitted from sides then the car pushed back and gives some boost to the user
							LevelDetails.Health =  LevelDetails.Health + (30 * (roadmove.currentSpeed/roadmove.maxSpeed));
							if(LevelDetails.Health > 100){
								LevelDetails.Health = 100;
							}
							
							break;
						}					
					
					}
					
					
					
					

					(this.gameObject).name = "eCarInHitting";			// Rename it to respawn it later, as a new and different car not removing the old car model in favor of memory performance
					
					if(check == true){
						for (var i = 0; i < collision.contacts.Length; i++) {
							Instantiate (spark, collision.contacts[i].point, Quaternion.identity);  
						}
					}
					
					
					
				}
				
				
			} 
			}
	}
	// To stop physics of a car and deactivate it from the scene
	public virtual void StopPhysicsAndDeactivate () {
	
		this.gameObject.rigidbody.velocity = Vector3.zero;
		this.gameObject.rigidbody.angularVelocity = Vector3.zero;
							
		(this.gameObject).name = "eCar";										//To enable it from being collided Logic
		ApplyRespectiveTag();													//Changing Tag to change the costumes
		
		// Parks the car 30 units left, 17 below and 30 ahead of the spawn point.
		this.gameObject.transform.position = new Vector3(roadmove.spawnPositionxM - 30,(roadmove.spawnPositiony + 3 - 20),(roadmove.spawnPositionz + 30));
		carHasCrossTheMountain = false;
		eStability = 0;															//Floating/Stablising time gap//Set back to zero so it can also flip again if mounting others at sky
		eTStability = 0;														//Fall down swiftly time-gap
		destroyerDone = false;													//Make it false so that it can be used to destroy again
		this.gameObject.SetActive(false);
	
	}
}
