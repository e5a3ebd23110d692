/*
 * Moves a pooled coin down the road, spins it and awards points when the player collects it. The
 * object's name acts as its state: only a coin named coin_unavailable is updated. Collecting the
 * coin or passing the front limit parks it far above the spawn point and renames it
 * coin_available. Collection happens through the car's trigger colliders or, during the hide or
 * fly powers, through a box test around the car.
 */
using System;

using UnityEngine;

[Serializable]
public class coinsmove : MonoBehaviour
{
    public float coinPosY;

    /// <summary>
    /// Found by name in Start; FixedUpdate uses it whenever a power is active, so the scene needs
    /// an object named Final_CAR.
    /// </summary>
    public GameObject ourCar;

    public virtual void Start()
    {
        this.ourCar = GameObject.Find("Final_CAR");
    }

    public virtual void FixedUpdate()
    {
        if (this.name == "coin_unavailable")
        {
            // While flying, or whenever the coin is above 57.3, it tracks 3.33 above the car's
            // height, capped at 67; a car at 65 puts the coin at 67.
            if ((controllerScript.powerfly &&
                    this.transform.position.y > 50f) ||
                !(this.transform.position.y <= 57.3f))
            {
                this.coinPosY = roadmove.ourcar_y + 3.33f;
                if (!(this.coinPosY <= 67f))
                    this.coinPosY = 67f;
                Vector3 position = this.transform.position;
                position.y = this.coinPosY;
                this.transform.position = position;
            }
            this.transform.Translate(
                new Vector3(
                    0f,
                    0f,
                    -1 * roadmove.currentSpeed * Time.deltaTime),
                Space.World);
            if (!(this.transform.position.z >= roadmove.frontLimit))
            {
                this.transform.position = new Vector3(
                    roadmove.spawnPositionxL,
                    roadmove.spawnPositiony + 3 + 200,
                    roadmove.spawnPositionz);
                this.name = "coin_available";
            }
            this.transform.Rotate(
                Vector3.up * 600f * Time.deltaTime,
                Space.World);
            // Collected when the coin's x lies strictly between 4.99 left and 4.87 right of the
            // car, and its z between 5.434 behind and 9.82 ahead.
            if (controllerScript.powerhide || controllerScript.powerfly)
                if (!(this.transform.position.x <= this.ourCar.transform.position.x - 4.99f))
                    if (!(this.transform.position.x >= this.ourCar.transform.position.x + 4.87f))
                        if (!(this.transform.position.z <= this.ourCar.transform.position.z - 5.434f))
                            if (!(this.transform.position.z >=
                                  this.ourCar.transform.position.z + 9.82f))
                            {
                                roadmove.totalScoreSoFar += 2;
                                controllerScript.stateChnageSoundChange(5, 5);
                                this.transform.position = new Vector3(
                                    roadmove.spawnPositionxL,
                                    roadmove.spawnPositiony + 3 + 200,
                                    roadmove.spawnPositionz);
                                this.name = "coin_available";
                            }
        }
    }

    /// <summary>
    /// Unlike FixedUpdate, this does not check the name, so a parked coin is also scored if one of
    /// these colliders touches it.
    /// </summary>
    public virtual void OnTriggerEnter(Collider trigCollision)
    {
        string colliderName = trigCollision.gameObject.name;
        if (colliderName == "bigLowerCollider" || colliderName == "smallUpperCollider")
        {
            roadmove.totalScoreSoFar += 2;
            controllerScript.stateChnageSoundChange(5, 5);
            this.transform.position = new Vector3(
                roadmove.spawnPositionxL,
                roadmove.spawnPositiony + 3 + 200,
                roadmove.spawnPositionz);
            this.name = "coin_available";
        }
    }
}
