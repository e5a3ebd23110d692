/*
 * Handles the player car's sideways steering and jumping on each physics step while the road is
 * running, using static flags shared with other scripts. FixedUpdate keeps the car from dropping
 * below a fixed height and turns a queued jump request into upward velocity. It then reads
 * steering from the horizontal axis or the device tilt, clamps and scales it into currAcc, and
 * calls movelane. movelane either slides and tilts the car inside the lane band or, past either
 * edge, counts scrapes and eases the car back.
 */
using System;

using UnityEngine;

[Serializable]
public class carLaneChange : MonoBehaviour
{
    /// <summary>
    /// Set here when a jump starts; while true it blocks new jumps and halves the steering input.
    /// </summary>
    [NonSerialized]
    public static bool carJumpInProgress;

    [NonSerialized]
    public static bool carJumpTopReached;

    /// <summary>
    /// Lateral speed in world units per second after scaling, kept between -0.52 and 0.52 times
    /// maxAcc (±208 with the default 400).
    /// </summary>
    [NonSerialized]
    public static float currAcc;

    public Vector2 pos;

    /// <summary>
    /// Counts physics steps spent beyond the lane edges; every tenth step triggers a vibration and
    /// a speed cut.
    /// </summary>
    public int dmgCountt;

    public GameObject car;

    public float maxAcc;

    [NonSerialized]
    public static bool jump;

    public carLaneChange()
    {
        pos = new Vector2(100f, 40f);
        maxAcc = 400f;
    }

    public virtual void Awake()
    {
        LevelDetails.SetNewSceneInitializing();
    }

    public virtual void FixedUpdate()
    {
        if (!(this.car.transform.position.y >= 53.92f))
        {
            Vector3 position = this.car.transform.position;
            position.y = 53.92f;
            this.car.transform.position = position;
        }
        if (roadmove.start_wait == 2)
        {
            // A jump request is consumed in every case, so a request made while already airborne
            // is dropped rather than queued.
            if (carLaneChange.jump)
            {
                if (!carLaneChange.carJumpInProgress)
                {
                    Vector3 velocity = this.car.rigidbody.velocity;
                    velocity.y = 48;
                    this.car.rigidbody.velocity = velocity;
                    carLaneChange.carJumpInProgress = true;
                    carLaneChange.jump = false;
                }
                else
                    carLaneChange.jump = false;
            }
            // A nonzero keyboard or joystick axis takes priority over the accelerometer. In the
            // air or during roadmove.doneFly the input is halved, so an axis value of 1 becomes
            // 0.5 and, after scaling, 200 units per second.
            if (Input.GetAxis("Horizontal") != 0)
                carLaneChange.currAcc =
                    !carLaneChange.carJumpInProgress && !roadmove.doneFly
                        ? Input.GetAxis("Horizontal")
                        : Input.GetAxis("Horizontal") / 2f;
            else
                carLaneChange.currAcc = !carLaneChange.carJumpInProgress && !roadmove.doneFly
                    ? Input.acceleration.x
                    : Input.acceleration.x / 2f;
            if (!(carLaneChange.currAcc <= 0.52f))
                carLaneChange.currAcc = 0.52f;
            else if (!(carLaneChange.currAcc >= -0.52f))
                carLaneChange.currAcc = -0.52f;
            carLaneChange.currAcc *= this.maxAcc;
            this.movelane();
        }
    }

    public virtual void movelane()
    {
        if (!(this.car.transform.position.x > 17.8f))
        {
            if (!(this.car.transform.position.x < -17.8f))
            {
                Quaternion rotation = this.car.transform.rotation;
                // Writes the quaternion's y component directly, in proportion to the steering: at
                // the 0.52 limit it is 0.52 × 100/35 × 0.1045285 ≈ 0.155.
                rotation.y = 1f * (carLaneChange.currAcc / this.maxAcc) * (100f / 35f) * 0.1045285f;
                this.car.transform.rotation = rotation;
                this.car.transform.Translate(
                    new Vector3(carLaneChange.currAcc * Time.fixedDeltaTime, 0f, 0f),
                    Space.World);
                return;
            }
        }
        // Left of the band, steering right moves the car normally. Otherwise the car jumps halfway
        // to -17.7 on each step (x -18.5 becomes -18.1), and every rotation component is halved to
        // straighten it.
        if (!(this.car.transform.position.x >= -17.8f))
        {
            ++this.dmgCountt;
            if (this.dmgCountt % 10 == 0)
            {
                Handheld.Vibrate();
                // Each tenth step divides the road speed by 1.2, so a speed of 60 drops to 50.
                roadmove.currentSpeed /= 1.2f;
            }
            if (!(carLaneChange.currAcc <= 0))
                this.car.transform.Translate(
                    new Vector3(carLaneChange.currAcc * Time.fixedDeltaTime, 0f, 0f),
                    Space.World);
            else
            {
                Vector3 position = this.car.transform.position;
                position.x = this.car.transform.position.x +
                       (-17.7f - this.car.transform.position.x) / 2f;
                this.car.transform.position = position;
                Quaternion rotation = this.car.transform.rotation;
                rotation.x = this.car.transform.rotation.x / 2f;
                this.car.transform.rotation = rotation;
                rotation = this.car.transform.rotation;
                rotation.y = this.car.transform.rotation.y / 2f;
                this.car.transform.rotation = rotation;
                rotation = this.car.transform.rotation;
                rotation.z = this.car.transform.rotation.z / 2f;
                this.car.transform.rotation = rotation;
            }
        }
        else if (!(this.car.transform.position.x <= 17.8f))
        {
            ++this.dmgCountt;
            if (this.dmgCountt % 10 == 0)
            {
                Handheld.Vibrate();
                roadmove.currentSpeed /= 1.2f;
            }
            if (!(carLaneChange.currAcc >= 0))
                this.car.transform.Translate(
                    new Vector3(carLaneChange.currAcc * Time.fixedDeltaTime, 0f, 0f),
                    Space.World);
            else
            {
                Vector3 position = this.car.transform.position;
                position.x = this.car.transform.position.x -
                       (this.car.transform.position.x - 17.7f) / 2f;
                this.car.transform.position = position;
                Quaternion rotation = this.car.transform.rotation;
                rotation.x = this.car.transform.rotation.x / 2f;
                this.car.transform.rotation = rotation;
                rotation = this.car.transform.rotation;
                rotation.y = this.car.transform.rotation.y / 2f;
                this.car.transform.rotation = rotation;
                rotation = this.car.transform.rotation;
                rotation.z = this.car.transform.rotation.z / 2f;
                this.car.transform.rotation = rotation;
            }
        }
    }
}
