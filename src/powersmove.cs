/*
 * Runs each pickup as a pooled object whose name marks its state: only one named
 * "power_unavailable" moves and can be collected. Each physics step slides it toward negative z at
 * the road speed, and it returns to the pool when it passes the front limit or is collected.
 * Collection comes from the trigger callback, or, while hide or fly is on, from a position box
 * test against the player car. Returning lowers it 20 units, renames it "power_available" and
 * deactivates it.
 */
using UnityEngine;

[System.Serializable]
public class powersmove : MonoBehaviour {

	public float powerPosY;
	public GameObject ourCar;
	
	public virtual void Start () {
		// Looked up once, so FixedUpdate's box test relies on an object named Final_CAR existing
		// at start.
		ourCar = GameObject.Find("Final_CAR");
	}
	
	public virtual void FixedUpdate () {
		
		var powerPower = true;										// True means works on power not on pickup
				
		if(this.name == "power_unavailable"){	
			
				// The && binds before the ||, so the pickup is held at the car's height when fly
				// is on and it is above 50, or whenever it is above 58.6. Example: car y 66 gives
				// 69.33, capped to 67.
				if((controllerScript.powerfly == powerPower) && (this.transform.position.y > (50)) || this.transform.position.y > (58.6f)){	// Smother self correction of position during fly activation	
				powerPosY = roadmove.ourcar_y + 3.33f;
					if(powerPosY > 67){
						powerPosY = 67;
					}
				
				
					Vector3 pos = this.transform.position;
					pos.y = powerPosY;
					this.transform.position = pos;
				}
				
				this.transform.Translate(new Vector3(0,0, -1 * roadmove.currentSpeed * Time.deltaTime), Space.World);
			
				if(this.transform.position.z < roadmove.frontLimit){
			
					// return me to avaialble state
					Vector3 pos = this.transform.position;
					pos.y = pos.y - 20;
					this.transform.position = pos;
					this.name = "power_available";
					this.gameObject.SetActive(false);
					// Clearing the current power here means a pickup that scrolls away unused adds
					// to no usage counter.
					roadmove.currentPowerInAction = 0;
					
				}
			
				
				
			// CAR DELETER IF COLLIDED WITH CARS
				
				 if(controllerScript.powerhide == powerPower || controllerScript.powerfly == powerPower){
				 
					// The box around the car is uneven: x from -4.99 to +4.87 and z from -5.434 to
					// +9.82. A current power of 0 or outside 1 to 5 adds to no counter.
					if(( this.transform.position.x > (ourCar.transform.position.x -4.99f)) && (this.transform.position.x < (ourCar.transform.position.x + 4.87f)) && (this.transform.position.z > (ourCar.transform.position.z - 5.434f)) && (this.transform.position.z < (ourCar.transform.position.z + 9.82f)) ){
				
				
							//Increment Statstics of power Usage
							if(roadmove.currentPowerInAction == 1){
								PlayerRepository.DESTRYER_POWER_COUNT ++;
								roadmove.currentPowerInAction = 0;
							}else if(roadmove.currentPowerInAction == 2){
								PlayerRepository.FLY_POWER_COUNT ++;
								roadmove.currentPowerInAction = 0;
							}else if(roadmove.currentPowerInAction == 3){
								PlayerRepository.INVISIBLE_POWER_COUNT ++;
								roadmove.currentPowerInAction = 0;
							}else if(roadmove.currentPowerInAction == 4){
								PlayerRepository.NOS_POWER_COUNT ++;
								roadmove.currentPowerInAction = 0;
							}else if(roadmove.currentPowerInAction == 5){
								PlayerRepository.SHIELD_POWER_COUNT ++;
								roadmove.currentPowerInAction = 0;
							}
							
							controllerScript.stateChnageSoundChange(5, 5);
						
							
							Vector3 pos = this.transform.position;
							pos.y = pos.y - 20;
							this.transform.position = pos;
							this.name = "power_available";//Change Tag or name
							this.gameObject.SetActive(false);//Deactivate it after adding its power
						}
					}
		
		}
		
	}
	
	public virtual void OnTriggerEnter (Collider trigCollision){
	
		
			var value = trigCollision.gameObject.name;
			// Only these collider names count; any other trigger is ignored. This path does not
			// check the pickup's name first.
			if(value == "bigLowerCollider" || value == "smallUpperCollider" || value == "hitFromRight" || value == "hitFromLeft" || value == "hitFromBack" || value == "RR" || value == "RL" || value == "FR" || value == "FL"){
			
			//Increment Statstics of power Usage
			if(roadmove.currentPowerInAction == 1){
				PlayerRepository.DESTRYER_POWER_COUNT ++;
				roadmove.currentPowerInAction = 0;
			}else if(roadmove.currentPowerInAction == 2){
				PlayerRepository.FLY_POWER_COUNT ++;
				roadmove.currentPowerInAction = 0;
			}else if(roadmove.currentPowerInAction == 3){
				PlayerRepository.INVISIBLE_POWER_COUNT ++;
				roadmove.currentPowerInAction = 0;
			}else if(roadmove.currentPowerInAction == 4){
				PlayerRepository.NOS_POWER_COUNT ++;
				roadmove.currentPowerInAction = 0;
			}else if(roadmove.currentPowerInAction == 5){
				PlayerRepository.SHIELD_POWER_COUNT ++;
				roadmove.currentPowerInAction = 0;
			}
			
			controllerScript.stateChnageSoundChange(5, 5);
		
		Vector3 pos = this.transform.position;
		pos.y = pos.y - 20;
		this.transform.position = pos;
		this.name = "power_available";//Change Tag or name
		this.gameObject.SetActive(false);//Deactivate it after adding its power
				
		}
		
	}
}
