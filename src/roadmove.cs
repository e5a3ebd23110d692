/*
 * Runs an endless road scene in Unity. While the race runs, every frame moves seven road patches
 * and seven background patches toward a fixed player car at currentSpeed, and moves whichever
 * patch has passed maxPos to the far end of the chain. Each such recycle calls
 * OnPatchCompleteLogic, which scores it, may start a traffic wave through addNewCar, and may begin
 * a random bend that Update eases in and out by writing _QOffset on the road and car materials.
 * Traffic, coins and power pickups come from fixed pools. ContentResolver builds these pools one
 * item per step, driven by the shared controllerScript.loaddinggCount counter, and each pooled
 * object is marked free or used by its name or tag. Many fields are static so that
 * controllerScript, carLaneChange and LevelDetails can share race state such as start_wait, speeds
 * and power flags with this class.
 */
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

[System.Serializable]
public class roadmove : MonoBehaviour {
    /// <summary>
    /// Activated together with loaddingDone at the point where loading counts as finished, either
    /// in Update's paced loop, at the end of InstantiateCars, or in ContentResolver step 40.
    /// </summary>
    public GameObject lodEmp;
    /// <summary>
    /// Becomes true when loading is treated as complete. Update's paced loop sets it once the step
    /// counter reaches 28, while the coroutine and step-40 paths set it after every pool is built.
    /// </summary>
    [System.NonSerialized]
    public static bool loaddingDone;
    /// <summary>
    /// Index 1 to 7 of the road patch that the recycle step last renamed "F", or 0 when no patch
    /// carries that name; removeFinishTexture renames that patch back to "S" and clears the index.
    /// </summary>
    public int pathToReplace = 0;
    /// <summary>
    /// When set, the next patch that Update recycles is renamed "F", its index is kept in
    /// pathToReplace and the flag is cleared, so each setting marks exactly one patch.
    /// </summary>
    [System.NonSerialized]
    public static bool showFinishingLines;
    /// <summary>
    /// Grows by 3 for every recycled patch in OnPatchCompleteLogic; nothing else in this class
    /// changes it.
    /// </summary>
    [System.NonSerialized]
    public static int totalScoreSoFar = 0;
    /// <summary>
    /// Power type 1 to 5 of the pickup that PossitionPowers last placed, or 0 when none is out;
    /// while it is nonzero DisplayCarOrPower offers no further pickup.
    /// </summary>
    [System.NonSerialized]
    public static int currentPowerInAction = 0;
    /// <summary>
    /// Cycles through 1 to 5 in DisplayCarOrPower, so pickups are offered in turn: destroyer, fly,
    /// invisible, NOS, shield, then destroyer again.
    /// </summary>
    [System.NonSerialized]
    public static int powerCreationCounter = 0;

    //game objects which becomes visible
    public UnityScript.Lang.Array Coins = new UnityScript.Lang.Array();
    /// <summary>
    /// Typed copy of the Coins list, built once all 14 coins exist. PossitionCoins and the reset
    /// branch in Update index slots 0 to 13, so the array must hold 14 coins before either of them
    /// runs.
    /// </summary>
    public GameObject[] CoinsArray;
    public UnityScript.Lang.Array Cars1 = new UnityScript.Lang.Array();
    /// <summary>
    /// Each CarsNArray holds the three pooled cars of type N once its list is full, and
    /// RePossitionCar indexes slots 0 to 2. A type that is not built yet leaves its array null,
    /// which RePossitionCar's fallback checks for types 3 to 5.
    /// </summary>
    public GameObject[] Cars1Array;
    public UnityScript.Lang.Array Cars2 = new UnityScript.Lang.Array();
    public GameObject[] Cars2Array;
    public UnityScript.Lang.Array Cars3 = new UnityScript.Lang.Array();
    public GameObject[] Cars3Array;
    public UnityScript.Lang.Array Cars4 = new UnityScript.Lang.Array();
    public GameObject[] Cars4Array;
    public UnityScript.Lang.Array Cars5 = new UnityScript.Lang.Array();
    public GameObject[] Cars5Array;
    public GameObject powerNOS;
    public GameObject powerDestryer;
    public GameObject powerShield;
    public GameObject powerInvisible;
    public GameObject powerFly;
    /// <summary>
    /// Each ...Ref field holds the single live instance of one power pickup, cloned from the
    /// matching prefab above; it counts as free while its name is "power_available".
    /// </summary>
    public GameObject powerNOSRef;
    public GameObject powerDestryerRef;
    public GameObject powerShieldRef;
    public GameObject powerInvisibleRef;
    public GameObject powerFlyRef;

    //game objects which are prefabric
    public GameObject coin;
    /// <summary>
    /// The seven road patches form a ring: a patch that passes maxPos is moved e2eDist beyond the
    /// patch before it in numeric order, with patch 1 following patch 7.
    /// </summary>
    public GameObject RoadPatch1;
    public GameObject RoadPatch2;
    public GameObject RoadPatch3;
    public GameObject RoadPatch4;
    public GameObject RoadPatch5;
    public GameObject RoadPatch6;
    public GameObject RoadPatch7;

    public GameObject CarPrefab1;
    public GameObject CarPrefab2;
    public GameObject CarPrefab3;
    public GameObject CarPrefab4;
    public GameObject CarPrefab5;

    /// <summary>
    /// ourcar is the object whose position Update pins and reads; ourcarView is used only for its
    /// renderer, which blinks during the invisible power.
    /// </summary>
    public GameObject ourcar, ourcarView;
    /// <summary>
    /// Height of the player car, copied at the end of each race frame so other scripts can read it.
    /// </summary>
    [System.NonSerialized]
    public static float ourcar_y;
    /// <summary>
    /// Each background patch moves and recycles in step with the road patch of the same number,
    /// using the same e2eDist offset behind its predecessor.
    /// </summary>
    public GameObject BackPatch1;
    public GameObject BackPatch2;
    public GameObject BackPatch3;
    public GameObject BackPatch4;
    public GameObject BackPatch5;
    public GameObject BackPatch6;
    public GameObject BackPatch7;
    /// <summary>
    /// Shown when the fly power launches the car, hidden again when fly ends, and hidden at Start.
    /// </summary>
    public GameObject fpfr;
    /// <summary>
    /// The player car's colliders. During the invisible or fly power all nine are switched off, and
    /// in every other race frame they are switched back on.
    /// </summary>
    public GameObject upcol, downcol, LeftWheelFront, LeftWheelBack, rightWheelBack, rightWheelFront, rightCol, leftCol, backCol;
    /// <summary>
    /// Count of recycled patches. It sets the wave cadence in OnPatchCompleteLogic and the pickup
    /// chance in DisplayCarOrPower, and it is the value that prevPatch is compared with.
    /// </summary>
    [System.NonSerialized]
    public static int totalPatchesCover = 0;
    /// <summary>
    /// Holds totalPatchesCover as it stood when RePossitionCar last placed a car;
    /// OnPatchCompleteLogic starts no wave while the two are equal.
    /// </summary>
    public int prevPatch = 0;

    /// <summary>
    /// With seven patches the ring is 7 × 138.33076 ≈ 968.3 units long, so a recycled patch
    /// reappears about that far beyond the spot where it crossed maxPos.
    /// </summary>
    public float e2eDist = 138.33076f;		// Place Patch after it crosses maxPos
    public float maxPos = -88.005f;

    public GameObject thisGameObject;
    public Quaternion rot;
    [System.NonSerialized]
    public static int seconds;
    /// <summary>
    /// Scratch vector shared by two users. Update uses it to pin the player car's z, and the
    /// add...Car methods overwrite x, y and z before they place traffic.
    /// </summary>
    public Vector3 pos;
    /// <summary>
    /// Speed in units per second at which the world moves toward the player; each race frame moves
    /// it toward maxSpeed.
    /// </summary>
    [System.NonSerialized]
    public static float currentSpeed;
    public float temp;
    /// <summary>
    /// While above zero, Update shrinks the player car's rotation every frame and counts up until
    /// it reaches 100, then resets to 0. Starting from 1, that gives 99 frames of damping.
    /// </summary>
    [System.NonSerialized]
    public static int hitCounto = 0;
    public float deAccelFact = -1400;
    /// <summary>
    /// Setting this false makes the next race frame call removeFinishTexture and then set it back
    /// to true, so the rename happens once per request.
    /// </summary>
    [System.NonSerialized]
    public static bool isFinishTextureRemoved = true;
    [System.NonSerialized]
    public static bool veryFirstTime = true;
    /// <summary>
    /// Set on the frame the fly power launches the car, so the upward velocity is applied once per
    /// fly; it is cleared when fly ends.
    /// </summary>
    [System.NonSerialized]
    public static bool doneFly;
    /// <summary>
    /// Seconds built up since ourcarView last blinked during invisibility.
    /// </summary>
    public float invTimer;
    public bool flyTopReached = false;
    /// <summary>
    /// Frame count that drives the sine bob once the flying car is at its top height; the branch
    /// that ends fly does not reset it.
    /// </summary>
    public int waveCont = 0;
    /// <summary>
    /// Incremented for each car RePossitionCar places; the add...Car methods stop once it passes
    /// their per-level cap.
    /// </summary>
    [System.NonSerialized]
    public static int TotalCarsCount = 0;
    /// <summary>
    /// Also incremented for each placed car. OnPatchCompleteLogic treats a negative value as 0 and
    /// starts a new wave only when it is 0.
    /// </summary>
    [System.NonSerialized]
    public static int TotalCarsPassMountains = 0;
    /// <summary>
    /// Selects the launch speed of the fly power: 120 upward when set, 140 otherwise.
    /// </summary>
    [System.NonSerialized]
    public static bool firstFly;

    [System.NonSerialized]
    public static float frontLimit = -148;
    [System.NonSerialized]
    public static float backLimit = 680;
    public Material rdMaterial;
    public Material carMaterial;
    /// <summary>
    /// Direction in which curveFactor moves during a bend. MakeATurn points it toward the limit,
    /// and Update reverses it at the peak.
    /// </summary>
    public bool curveIsIncreasing;
    /// <summary>
    /// x positions of the middle, right and left lanes, used for cars, coins and pickups.
    /// </summary>
    [System.NonSerialized]
    public static float spawnPositionxM = -0.7481756f;
    [System.NonSerialized]
    public static float spawnPositionxR = 13.35994f;
    [System.NonSerialized]
    public static float spawnPositionxL = -15.30698f;
    /// <summary>
    /// Road height used for spawns: coins sit 2 above it, pickups 2.3 above, parked coins 203
    /// above, parked pickups 7 below and parked cars 19 below.
    /// </summary>
    [System.NonSerialized]
    public static float spawnPositiony = 55.2f;
    /// <summary>
    /// Base distance ahead for spawns; cars and coin rows are pushed further forward from it by a
    /// random amount.
    /// </summary>
    [System.NonSerialized]
    public static float spawnPositionz = 480;
    /// <summary>
    /// Current bend value, written to _QOffset.x on both materials on every frame of a turn.
    /// </summary>
    public float curveFactor;
    /// <summary>
    /// Vector handed to both shaders; after Start only its x is ever changed, so y stays 0.
    /// </summary>
    public Vector2 Offset;
    /// <summary>
    /// Distance moved since the last patch recycle, found as speed times frame time and reset to 0
    /// in OnPatchCompleteLogic.
    /// </summary>
    public float distance;
    public bool turnInProgress;
    /// <summary>
    /// Bend rate per unit of speed: each frame curveFactor changes by turningSpeed × currentSpeed ×
    /// deltaTime.
    /// </summary>
    public float turningSpeed;
    public float turningLimit;

    /// <summary>
    /// Value the bend relaxes back to after its peak, chosen at random between -0.4 and 0.4 by
    /// MakeATurn.
    /// </summary>
    public float returnedX;
    /// <summary>
    /// False while the bend heads for turningLimit, true while it returns toward returnedX.
    /// </summary>
    public bool turnTopReached;
    /// <summary>
    /// Levels 1 to 3 narrow the car types and cap the traffic count. Any other value allows all
    /// five types with no cap.
    /// </summary>
    [System.NonSerialized]
    public static int currentLevel = 1;
    /// <summary>
    /// Speed ceiling: held at LevelDetails.nosMaxSpeed while NOS is on, then decayed back down to
    /// LevelDetails.maxSpeed2.
    /// </summary>
    [System.NonSerialized]
    public static float maxSpeed = 250;
    /// <summary>
    /// Acceleration added to currentSpeed per second, tripled during NOS; the same tripled rate
    /// also decays maxSpeed after NOS.
    /// </summary>
    [System.NonSerialized]
    public static float accel = 60;
    /// <summary>
    /// Derived each race frame as currentSpeed / 30 + 90, truncated to an int.
    /// </summary>
    [System.NonSerialized]
    public static int enemiesCarsSpeed = 90;

    /// <summary>
    /// Frames waited in the paced loading loop; Update takes one loading step each time the count
    /// passes 10.
    /// </summary>
    public int frameCounteer = 0;
    /// <summary>
    /// Gate for the paced loading loop. Update clears it before each ContentResolver step, and the
    /// step sets it again only if it added something, so the loop stops once a step adds nothing.
    /// </summary>
    public bool cWaitingInProgress;
    /// <summary>
    /// Scene phase read by Update: -1 runs the paced loading loop, 2 runs the race and 10 serves
    /// the chunk flags. This class never assigns it.
    /// </summary>
    [System.NonSerialized]
    public static int start_wait = -1;
    /// <summary>
    /// Each chunk flag is served when start_wait is 10. It loads one more car type in four
    /// ContentResolver steps and is then cleared: second builds type 3, third builds type 4 and
    /// fourth builds type 5.
    /// </summary>
    [System.NonSerialized]
    public static bool decodeSecondChunk = false;
    [System.NonSerialized]
    public static bool decodeThirdChunk = false;
    [System.NonSerialized]
    public static bool decodeFourthChunk = false;
    /// <summary>
    /// Set at the step that builds the type 5 car array, the last pool to be built.
    /// </summary>
    [System.NonSerialized]
    public static bool allAssetResolved = false;

    /// <summary>
    /// Unity runs Awake before any Start in the scene, so LevelDetails enters its new-scene state
    /// before Start asks it for the level details.
    /// </summary>
    public virtual void Awake()
    {
        LevelDetails.SetNewSceneInitializing();
    }

    /// <summary>
    /// Resets per-scene state and primes the bend. Both materials get _QOffset.x = -1.6, and
    /// curveFactor reads that value back so the first bend starts from it. The loading flags are
    /// cleared and cWaitingInProgress is set so that Update can begin the paced loop once
    /// controllerScript asks for loading.
    /// </summary>
    public virtual void Start()
    {
        pathToReplace = 0;
        LevelDetails.SetLevelDetails();
        NGUITools.SetActive(thisGameObject, true);
        // The prefabs, and every pooled copy made from them, share the name eCar; a pooled car's
        // free or used state is kept in its tag instead.
        CarPrefab1.name = "eCar";
        CarPrefab2.name = "eCar";
        CarPrefab3.name = "eCar";
        CarPrefab4.name = "eCar";
        CarPrefab5.name = "eCar";
        // Keeps the screen on during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        fpfr.active = false;
        curveIsIncreasing = false;
        Offset = Vector2.zero;
        Offset.x = -1.6f;
        // Both materials receive the same offset, so the road and the cars start out with the same
        // bend.
        rdMaterial.SetVector("_QOffset", Offset);
        carMaterial.SetVector("_QOffset", Offset);
        curveFactor = rdMaterial.GetVector("_QOffset").x;
        // Offset is cleared after priming, so later writes in Update carry only the new x while
        // the shaders keep -1.6 until the first turn.
        Offset = Vector2.zero;
        distance = 0;
        turnInProgress = false;
        turningSpeed = 0;
        turningLimit = 0;
        frameCounteer = 0;
        cWaitingInProgress = true;

        decodeSecondChunk = false;
        decodeThirdChunk = false;
        decodeFourthChunk = false;
        allAssetResolved = false;
    }
    /// <summary>
    /// Starts a bend from the shader's current _QOffset.x toward turningLimitt, rising when the
    /// limit is above the current value and falling otherwise. Example: with the current value at
    /// -1.6 and a limit of 1.5, curveIsIncreasing becomes true. Update then adds turningSpeed ×
    /// currentSpeed × deltaTime each frame until curveFactor passes 1.5, reverses, and heads back
    /// to returnedX.
    /// </summary>
    public virtual void MakeATurn(float turningFactor, float turningLimitt)
    {
        turningSpeed = turningFactor;
        turningLimit = turningLimitt;
        if (turningLimit <= rdMaterial.GetVector("_QOffset").x)
            curveIsIncreasing = false;
        else
            curveIsIncreasing = true;
        curveFactor = rdMaterial.GetVector("_QOffset").x;
        // The bend settles near a random centre rather than exactly 0, so the next bend starts
        // from a slightly different value.
        returnedX = UnityEngine.Random.Range(-0.4f, 0.4f);
        turnTopReached = false;
        turnInProgress = true;
    }
    /// <summary>
    /// Per frame, with three phases keyed on start_wait: the paced loading loop at -1, the race at
    /// 2 and chunk loading at 10. The player car's active state and any reset request from
    /// controllerScript are handled whatever the phase.
    /// </summary>
    public virtual void Update()
    {
        // Paced loading: when the counter is 0 the first step runs at once, and after that one
        // step runs every 11 frames. Only steps below 28 run here, which cover the coins, the
        // pickups and car types 1 and 2.
        if (controllerScript.startLoaddingg && start_wait == -1 && cWaitingInProgress)
        {
            if (controllerScript.loaddinggCount == 0)
            {
                // The gate is cleared before the step because ContentResolver sets it again only
                // when it created or built something.
                cWaitingInProgress = false;
                ContentResolver();
            }
            frameCounteer++;
            if (frameCounteer > 10)
            {
                frameCounteer = 0;
                cWaitingInProgress = false;
                // Once the counter reaches 28 the loop ends: loading counts as done and lodEmp is
                // shown, while car types 3 to 5 stay unbuilt until their chunk flags are served.
                if (controllerScript.loaddinggCount < 28)
                    ContentResolver();
                else
                {
                    loaddingDone = true;
                    lodEmp.SetActive(true);
                }
            }
        }
        // Race phase: advance the bend, speed and power effects, move and recycle the patches, and
        // publish the car height.
        if (start_wait == 2)
        {
            distance += currentSpeed * Time.deltaTime;
            // Phase one moves curveFactor toward turningLimit and reverses at the peak; phase two
            // moves it back and ends the turn once it passes returnedX. At turningSpeed 0.0006, a
            // speed of 250 and a 0.02 s frame, each step is 0.003, so climbing from 0 to 1.5 takes
            // 500 frames.
            if (turnInProgress)
            {
                if (!turnTopReached)
                {
                    if (curveIsIncreasing)
                    {
                        curveFactor += turningSpeed * currentSpeed * Time.deltaTime;
                        if (curveFactor > turningLimit)
                        {
                            curveIsIncreasing = false;
                            turnTopReached = true;
                        }
                    }
                    else
                    {
                        curveFactor -= turningSpeed * currentSpeed * Time.deltaTime;
                        if (curveFactor < turningLimit)
                        {
                            curveIsIncreasing = true;
                            turnTopReached = true;
                        }
                    }
                }
                else
                {
                    if (curveIsIncreasing)
                    {
                        curveFactor += turningSpeed * currentSpeed * Time.deltaTime;
                        if (curveFactor > returnedX)
                            turnInProgress = false;
                    }
                    else
                    {
                        curveFactor -= turningSpeed * currentSpeed * Time.deltaTime;
                        if (curveFactor < returnedX)
                            turnInProgress = false;
                    }
                }
                // Both materials receive the same offset, so the road and the traffic bend
                // together.
                Offset.x = curveFactor;
                rdMaterial.SetVector("_QOffset", Offset);
                carMaterial.SetVector("_QOffset", Offset);
            }
            // NOS raises the ceiling to nosMaxSpeed. Afterwards the ceiling falls by 3 × accel per
            // second until it reaches maxSpeed2, where it is clamped.
            if (controllerScript.powernos)
                maxSpeed = LevelDetails.nosMaxSpeed;
            else if (maxSpeed > LevelDetails.maxSpeed2)
                maxSpeed -= 3 * accel * Time.deltaTime;
            else
                maxSpeed = LevelDetails.maxSpeed2;

            // currentSpeed rises by accel per second, or three times that under NOS, and snaps to
            // the ceiling once it reaches it. The snap also follows a falling ceiling, so after
            // NOS the car slows at the ceiling's decay rate. With accel 60 and a 0.02 s frame,
            // that is 1.2 per frame normally and 3.6 under NOS.
            if (currentSpeed < maxSpeed)
            {
                if (controllerScript.powernos)
                    currentSpeed += 3 * accel * Time.deltaTime;
                else
                    currentSpeed += accel * Time.deltaTime;
            }
            else
                currentSpeed = maxSpeed;
            // Invisibility blinks the car by flipping its renderer whenever more than 0.05 s has
            // built up. Outside invisibility the renderer is forced on, except during fly, when it
            // is left as it was.
            if (controllerScript.powerhide == true)
            {
                invTimer += Time.deltaTime;
                if (invTimer > 0.05f)
                {
                    ourcarView.renderer.enabled = !ourcarView.renderer.enabled;
                    invTimer = 0;
                }
            }
            else if (!(controllerScript.powerfly == true))
                ourcarView.renderer.enabled = true;
            // Example: at a speed of 250, 250 / 30 + 90 = 98.33, which is stored as 98.
            enemiesCarsSpeed = (int)(currentSpeed / 30 + 90);
            // After a hit, the x, z and y parts of the car's rotation quaternion are each halved
            // every frame while w is left alone. This shrinks the rotation until hitCounto reaches
            // 100.
            if (hitCounto > 0)
            {
                Quaternion temp1 = ourcar.transform.rotation;
                temp1.z = ourcar.transform.rotation.z / 2;
                ourcar.transform.rotation = temp1;
                temp1 = ourcar.transform.rotation;
                temp1.x = ourcar.transform.rotation.x / 2;
                ourcar.transform.rotation = temp1;
                temp1 = ourcar.transform.rotation;
                temp1.y = ourcar.transform.rotation.y / 2;
                ourcar.transform.rotation = temp1;
                hitCounto++;
                if (hitCounto == 100)
                    hitCounto = 0;
            }
            // Invisibility and fly both let the car pass through traffic by turning off all nine
            // colliders; in any other race frame they are turned back on.
            if (controllerScript.powerhide == true || controllerScript.powerfly == true)
            {
                downcol.collider.active = false;
                upcol.collider.active = false;
                LeftWheelFront.collider.active = false;
                LeftWheelBack.collider.active = false;
                rightWheelBack.collider.active = false;
                rightWheelFront.collider.active = false;
                rightCol.collider.active = false;
                leftCol.collider.active = false;
                backCol.collider.active = false;
            }
            else
            {
                upcol.collider.active = true;
                downcol.collider.active = true;
                LeftWheelFront.collider.active = true;
                LeftWheelBack.collider.active = true;
                rightWheelBack.collider.active = true;
                rightWheelFront.collider.active = true;
                rightCol.collider.active = true;
                leftCol.collider.active = true;
                backCol.collider.active = true;
            }
            // Road patches move along their own y axis and background patches along their own z,
            // each by this frame's distance, while the recycle checks below test world z.
            RoadPatch1.transform.Translate(0, -1 * currentSpeed * Time.deltaTime, 0);
            RoadPatch2.transform.Translate(0, -1 * currentSpeed * Time.deltaTime, 0);
            RoadPatch3.transform.Translate(0, -1 * currentSpeed * Time.deltaTime, 0);
            RoadPatch4.transform.Translate(0, -1 * currentSpeed * Time.deltaTime, 0);
            RoadPatch5.transform.Translate(0, -1 * currentSpeed * Time.deltaTime, 0);
            RoadPatch6.transform.Translate(0, -1 * currentSpeed * Time.deltaTime, 0);
            RoadPatch7.transform.Translate(0, -1 * currentSpeed * Time.deltaTime, 0);

            BackPatch1.transform.Translate(0, 0, -1 * currentSpeed * Time.deltaTime);
            BackPatch2.transform.Translate(0, 0, -1 * currentSpeed * Time.deltaTime);
            BackPatch3.transform.Translate(0, 0, -1 * currentSpeed * Time.deltaTime);
            BackPatch4.transform.Translate(0, 0, -1 * currentSpeed * Time.deltaTime);
            BackPatch5.transform.Translate(0, 0, -1 * currentSpeed * Time.deltaTime);
            BackPatch6.transform.Translate(0, 0, -1 * currentSpeed * Time.deltaTime);
            BackPatch7.transform.Translate(0, 0, -1 * currentSpeed * Time.deltaTime);
            // The player car is held at z -126.8261, so only its x and y change while the world
            // moves past it.
            pos = ourcar.transform.position;
            pos.z = -126.8261f;
            ourcar.transform.position = pos;
            // Jump tracking on carLaneChange's shared flags: the top counts as reached above y 62,
            // and the jump ends once the car drops back below 54.8.
            if (carLaneChange.carJumpInProgress)
            {
                if (ourcar.transform.position.y > 62)
                    carLaneChange.carJumpTopReached = true;
            }
            if (carLaneChange.carJumpInProgress && carLaneChange.carJumpTopReached)
            {
                if (ourcar.transform.position.y < 54.8f)
                {
                    carLaneChange.carJumpInProgress = false;
                    carLaneChange.carJumpTopReached = false;
                }
            }
            // Fly power: on its first frame the car is launched upward once, but not in the middle
            // of a jump. Once the car is above 65.8, its height is held there with a 0.3-unit sine
            // bob; waveCont / 10 gives one full bob about every 63 frames.
            if (controllerScript.powerfly == true)
            {
                if (!doneFly && !carLaneChange.carJumpInProgress)
                {
                    if (firstFly)
                    {
                        Vector3 tempVel = ourcar.rigidbody.velocity;
                        tempVel.y = 120;
                        ourcar.rigidbody.velocity = tempVel;
                    }
                    else
                    {
                        Vector3 tempVel = ourcar.rigidbody.velocity;
                        tempVel.y = 140;
                        ourcar.rigidbody.velocity = tempVel;
                    }
                    // fpfr appears with the launch and disappears when fly ends, in the branch
                    // below.
                    fpfr.active = true;
                    doneFly = true;
                }
                if (!flyTopReached)
                {
                    if (ourcar.transform.position.y > 65.8f)
                        flyTopReached = true;
                }
                // The bob overwrites y directly each frame, so the launch velocity no longer lifts
                // the car once the top is reached.
                if (flyTopReached)
                {
                    waveCont++;
                    Vector3 temp2 = ourcar.transform.position;
                    temp2.y = 65.8f + (0.3f * Mathf.Sin(waveCont / 10.0f));
                    ourcar.transform.position = temp2;
                }
            }
            else
            {
                // Leaving fly mode clears doneFly and flyTopReached and hides fpfr, so the next fly
                // power launches and rises again.
                if (doneFly)
                {
                    doneFly = false;
                    flyTopReached = false;
                    fpfr.active = false;
                }
            }
            // At most one patch is recycled per frame, checked in order 1 to 7. The patch goes
            // e2eDist beyond its predecessor; for example, with patch 7 at z 600, patch 1 lands at
            // 738.33. Its background patch follows the same rule. If showFinishingLines is set,
            // the patch is renamed F and its index is kept for removeFinishTexture.
            if (RoadPatch1.transform.position.z < maxPos)							// Recreating Patches
            {
                Vector3 temp1 = RoadPatch1.transform.position;
                temp1.z = RoadPatch7.transform.position.z + e2eDist;
                RoadPatch1.transform.position = temp1;

                temp1 = BackPatch1.transform.position;
                temp1.z = BackPatch7.transform.position.z + e2eDist;
                BackPatch1.transform.position = temp1;

                if (showFinishingLines == true)
                {
                    showFinishingLines = false;
                    RoadPatch1.name = "F";
                    pathToReplace = 1;
                }
                OnPatchCompleteLogic();

            }
            else if (RoadPatch2.transform.position.z < maxPos)
            {
                Vector3 temp1 = RoadPatch2.transform.position;
                temp1.z = RoadPatch1.transform.position.z + e2eDist;
                RoadPatch2.transform.position = temp1;

                temp1 = BackPatch2.transform.position;
                temp1.z = BackPatch1.transform.position.z + e2eDist;
                BackPatch2.transform.position = temp1;
                if (showFinishingLines == true)
                {
                    showFinishingLines = false;
                    RoadPatch2.name = "F";
                    pathToReplace = 2;
                }
                OnPatchCompleteLogic();

            }
            else if (RoadPatch3.transform.position.z < maxPos)
            {
                Vector3 temp1 = RoadPatch3.transform.position;
                temp1.z = RoadPatch2.transform.position.z + e2eDist;
                RoadPatch3.transform.position = temp1;

                temp1 = BackPatch3.transform.position;
                temp1.z = BackPatch2.transform.position.z + e2eDist;
                BackPatch3.transform.position = temp1;
                if (showFinishingLines == true)
                {
                    showFinishingLines = false;
                    RoadPatch3.name = "F";
                    pathToReplace = 3;
                }
                OnPatchCompleteLogic();

            }
            else if (RoadPatch4.transform.position.z < maxPos)
            {
                Vector3 temp1 = RoadPatch4.transform.position;
                temp1.z = RoadPatch3.transform.position.z + e2eDist;
                RoadPatch4.transform.position = temp1;

                temp1 = BackPatch4.transform.position;
                temp1.z = BackPatch3.transform.position.z + e2eDist;
                BackPatch4.transform.position = temp1;
                if (showFinishingLines == true)
                {
                    showFinishingLines = false;
                    RoadPatch4.name = "F";
                    pathToReplace = 4;
                }
                OnPatchCompleteLogic();

            }
            else if (RoadPatch5.transform.position.z < maxPos)
            {
                Vector3 temp1 = RoadPatch5.transform.position;
                temp1.z = RoadPatch4.transform.position.z + e2eDist;
                RoadPatch5.transform.position = temp1;

                temp1 = BackPatch5.transform.position;
                temp1.z = BackPatch4.transform.position.z + e2eDist;
                BackPatch5.transform.position = temp1;
                if (showFinishingLines == true)
                {
                    showFinishingLines = false;
                    RoadPatch5.name = "F";
                    pathToReplace = 5;
                }
                OnPatchCompleteLogic();

            }
            else if (RoadPatch6.transform.position.z < maxPos)
            {
                Vector3 temp1 = RoadPatch6.transform.position;
                temp1.z = RoadPatch5.transform.position.z + e2eDist;
                RoadPatch6.transform.position = temp1;

                temp1 = BackPatch6.transform.position;
                temp1.z = BackPatch5.transform.position.z + e2eDist;
                BackPatch6.transform.position = temp1;
                if (showFinishingLines == true)
                {
                    showFinishingLines = false;
                    RoadPatch6.name = "F";
                    pathToReplace = 6;
                }
                OnPatchCompleteLogic();

            }
            else if (RoadPatch7.transform.position.z < maxPos)
            {
                Vector3 temp1 = RoadPatch7.transform.position;
                temp1.z = RoadPatch6.transform.position.z + e2eDist;
                RoadPatch7.transform.position = temp1;

                temp1 = BackPatch7.transform.position;
                temp1.z = BackPatch6.transform.position.z + e2eDist;
                BackPatch7.transform.position = temp1;
                if (showFinishingLines == true)
                {
                    showFinishingLines = false;
                    RoadPatch7.name = "F";
                    pathToReplace = 7;
                }
                OnPatchCompleteLogic();
            }
            // The height is published after the fly and jump handling, so readers see this frame's
            // final value.
            ourcar_y = ourcar.transform.position.y;

            // Clearing isFinishTextureRemoved asks for the F patch to be renamed on the next race
            // frame; the flag is set again at once, so the rename happens a single time.
            if (isFinishTextureRemoved == false)
            {
                removeFinishTexture();
                isFinishTextureRemoved = true;
            }
        }
        else if (start_wait == 10)
        {
            if (decodeSecondChunk)
            {
                decodeSecondChunk = false;
                // Forcing the counter to 28 makes the block build type 3 whatever value the
                // counter held, and the four calls leave it at 32.
                controllerScript.loaddinggCount = 28;
                ContentResolver();
                ContentResolver();
                ContentResolver();
                ContentResolver();
            }
            else if (decodeThirdChunk)
            {
                decodeThirdChunk = false;
                controllerScript.loaddinggCount = 32;
                ContentResolver();
                ContentResolver();
                ContentResolver();
                ContentResolver();
            }
            else if (decodeFourthChunk)
            {
                decodeFourthChunk = false;
                controllerScript.loaddinggCount = 36;
                ContentResolver();
                ContentResolver();
                ContentResolver();
                ContentResolver();
            }
        }
        // Outside the race phase the player car object is kept active.
        if (start_wait != 2)
            ourcar.active = true;
        // Reset request from controllerScript, cleared first so that it runs once. The car returns
        // to (0, 54.43592, -126.8261). All 14 coins are freed and parked 203 above the road over
        // the left lane. Each pickup is freed, hidden and lowered 20 units from its current
        // height.
        if (controllerScript.repositionCoinsAndCar)
        {
            controllerScript.repositionCoinsAndCar = false;
            Vector3 temp1 = ourcar.transform.position;
            temp1.x = 0;
            ourcar.transform.position = temp1;
            temp1 = ourcar.transform.position;
            temp1.y = 54.43592f;
            ourcar.transform.position = temp1;
            temp1 = ourcar.transform.position;
            temp1.z = -126.8261f;
            ourcar.transform.position = temp1;
            // Here every coin is parked at the same z, whereas creation spread them out by their
            // step index.
            for (var i = 0; i < 14; i++)
            {
                CoinsArray[i].name = "coin_available";
                CoinsArray[i].transform.position = new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz);
            }
            powerDestryerRef.name = "power_available";
            temp1 = powerDestryerRef.transform.position;
            temp1.y = powerDestryerRef.transform.position.y - 20;
            powerDestryerRef.transform.position = temp1;
            powerDestryerRef.SetActive(false);

            powerFlyRef.name = "power_available";
            temp1 = powerFlyRef.transform.position;
            temp1.y = powerFlyRef.transform.position.y - 20;
            powerFlyRef.transform.position = temp1;
            powerFlyRef.SetActive(false);

            powerInvisibleRef.name = "power_available";
            temp1 = powerInvisibleRef.transform.position;
            temp1.y = powerInvisibleRef.transform.position.y - 20;
            powerInvisibleRef.transform.position = temp1;
            powerInvisibleRef.SetActive(false);

            powerNOSRef.name = "power_available";
            temp1 = powerNOSRef.transform.position;
            temp1.y = powerNOSRef.transform.position.y - 20;
            powerNOSRef.transform.position = temp1;
            powerNOSRef.SetActive(false);

            powerShieldRef.name = "power_available";
            temp1 = powerShieldRef.transform.position;
            temp1.y = powerShieldRef.transform.position.y - 20;
            powerShieldRef.transform.position = temp1;
            powerShieldRef.SetActive(false);
        }
    }
    /// <summary>
    /// Renames the patch recorded in pathToReplace from F back to S, then clears the index. When
    /// pathToReplace is 0 nothing is renamed, and any value outside 1 to 7 is cleared in the same
    /// way.
    /// </summary>
    public virtual void removeFinishTexture()
    {
        if (pathToReplace == 1)
            RoadPatch1.name = "S";
        else if (pathToReplace == 2)
            RoadPatch2.name = "S";
        else if (pathToReplace == 3)
            RoadPatch3.name = "S";
        else if (pathToReplace == 4)
            RoadPatch4.name = "S";
        else if (pathToReplace == 5)
            RoadPatch5.name = "S";
        else if (pathToReplace == 6)
            RoadPatch6.name = "S";
        else if (pathToReplace == 7)
            RoadPatch7.name = "S";
        pathToReplace = 0;
    }
    /// <summary>
    /// Runs once for each recycled patch. A wave is considered only after the fifth patch and then
    /// on every createCarsAfterCoveringPathches-th patch, and only if no car has been placed at
    /// this count yet. The LevelDetails value must be nonzero for the modulo to work. Example with
    /// 3: waves at patches 6, 9, 12 and so on.
    /// </summary>
    public virtual void OnPatchCompleteLogic()
    {
        totalScoreSoFar += 3;
        totalPatchesCover++;
        if (totalPatchesCover > 4 && totalPatchesCover % LevelDetails.createCarsAfterCoveringPathches == 0 && prevPatch != totalPatchesCover)
        {
            // A negative counter is treated as 0, and a wave starts only when no placed car is
            // still counted.
            if (TotalCarsPassMountains < 0)
                TotalCarsPassMountains = 0;

            if (TotalCarsPassMountains == 0)
                addNewCar();
        }
        distance = 0;
        // A new bend starts only when none is running. turnTypes is 0 or 1, with equal odds, and
        // selects a negative limit between -1.2 and -1.8 or a positive one between 1.2 and 1.8.
        if (!turnInProgress)
        {
            float turnLimit;
            int turnTypes = UnityEngine.Random.Range(0, 2);
            if (turnTypes == 1)
                turnLimit = UnityEngine.Random.Range(-1.2f, -1.8f);
            else
                turnLimit = UnityEngine.Random.Range(1.2f, 1.8f);
            MakeATurn(0.0006f, turnLimit);
        }

    }
    /// <summary>
    /// Rolls 1 to 100 and picks the wave size from the LevelDetails percentages. Example with
    /// single at 50 and double at 30: rolls 1–50 give one car, 51–80 give two and 81–100 give
    /// three.
    /// </summary>
    public virtual void addNewCar()
    {
        int roll = UnityEngine.Random.Range(1, 101);
        if (roll < (LevelDetails.singleCarProbablity + 1))
            addSingleCar();
        else if (roll < (LevelDetails.singleCarProbablity + LevelDetails.doubleeCarProbablity + 1))
            addDoubleCars();
        else
            addTrippleCars();
    }
    /// <summary>
    /// Places one car in a random lane and a coin row in each of the other two lanes. It stops once
    /// TotalCarsCount passes 5, 8 or 11 on levels 1 to 3. The double and triple waves use caps one
    /// and two lower, so no wave takes the total above 6, 9 or 12.
    /// </summary>
    public virtual void addSingleCar()
    {
        if (currentLevel == 1 && TotalCarsCount > 5)
            return;
        if (currentLevel == 2 && TotalCarsCount > 8)
            return;
        if (currentLevel == 3 && TotalCarsCount > 11)
            return;

        float coinPossitionX0 = 0.0f;

        float coinPossitionX1 = 0.0f;

        // spot 1, 2 or 3 puts the car in the middle, left or right lane, and the two lanes left
        // over receive coins.
        int spot = UnityEngine.Random.Range(1, 4);
        if (spot == 1)
        {
            pos.x = spawnPositionxM;
            coinPossitionX0 = spawnPositionxL;
            coinPossitionX1 = spawnPositionxR;
        }
        else if (spot == 2)
        {
            pos.x = spawnPositionxL;
            coinPossitionX0 = spawnPositionxM;
            coinPossitionX1 = spawnPositionxR;
        }
        else if (spot == 3)
        {
            pos.x = spawnPositionxR;
            coinPossitionX0 = spawnPositionxL;
            coinPossitionX1 = spawnPositionxM;
        }
        pos.y = spawnPositiony;
        // The car lands 1 to 89 units beyond spawnPositionz when waves come every patch, otherwise
        // 1 to 179 units; integer Random.Range excludes its maximum.
        if (LevelDetails.createCarsAfterCoveringPathches == 1)
            pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
        else
            pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);
        // Car type is 1 to 5 by default, narrowed to 1–2, 1–3 or 1–4 on levels 1, 2 and 3; the
        // default roll is kept only on other levels.
        spot = UnityEngine.Random.Range(1, 6);
        if (currentLevel == 1)
            spot = UnityEngine.Random.Range(1, 3);
        else if (currentLevel == 2)
            spot = UnityEngine.Random.Range(1, 4);
        else if (currentLevel == 3)
            spot = UnityEngine.Random.Range(1, 5);

        // The five branches differ only in the type passed. Each one places the car, may put a
        // pickup ahead of it, then lays coins in the two free lanes.
        if (spot == 1)
        {
            RePossitionCar(1, pos);
            DisplayCarOrPower(pos);
            PossitionCoins(coinPossitionX0);
            PossitionCoins(coinPossitionX1);
        }
        else if (spot == 2)
        {
            RePossitionCar(2, pos);
            DisplayCarOrPower(pos);
            PossitionCoins(coinPossitionX0);
            PossitionCoins(coinPossitionX1);
        }
        else if (spot == 3)
        {
            RePossitionCar(3, pos);
            DisplayCarOrPower(pos);
            PossitionCoins(coinPossitionX0);
            PossitionCoins(coinPossitionX1);
        }
        else if (spot == 4)
        {
            RePossitionCar(4, pos);
            DisplayCarOrPower(pos);
            PossitionCoins(coinPossitionX0);
            PossitionCoins(coinPossitionX1);
        }
        else
        {
            RePossitionCar(5, pos);
            DisplayCarOrPower(pos);
            PossitionCoins(coinPossitionX0);
            PossitionCoins(coinPossitionX1);
        }
    }
    /// <summary>
    /// Fills two lanes with cars and puts a coin row in the third. Spot 1 uses middle and left with
    /// coins on the right, spot 2 uses middle and right with coins on the left, and spot 3 uses
    /// right and left with coins in the middle. Each car gets its own random z and type, so the
    /// pair may be staggered.
    /// </summary>
    public virtual void addDoubleCars()
    {
        if (currentLevel == 1 && TotalCarsCount > 4)
            return;
        if (currentLevel == 2 && TotalCarsCount > 7)
            return;
        if (currentLevel == 3 && TotalCarsCount > 10)
            return;

        int spot = UnityEngine.Random.Range(1, 4);

        if (spot == 1)
        {
            pos.x = spawnPositionxM;
            pos.y = spawnPositiony;
            if (LevelDetails.createCarsAfterCoveringPathches == 1)
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
            else
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);

            spot = UnityEngine.Random.Range(1, 6);
            if (currentLevel == 1)
                spot = UnityEngine.Random.Range(1, 3);
            else if (currentLevel == 2)
                spot = UnityEngine.Random.Range(1, 4);
            else if (currentLevel == 3)
                spot = UnityEngine.Random.Range(1, 5);

            if (spot == 1)
            {
                RePossitionCar(1, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 2)
            {
                RePossitionCar(2, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 3)
            {
                RePossitionCar(3, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 4)
            {
                RePossitionCar(4, pos);
                DisplayCarOrPower(pos);
            }
            else
            {
                RePossitionCar(5, pos);
                DisplayCarOrPower(pos);
            }


            // The second car keeps the first car's pos.y and changes only its lane and z.
            pos.x = spawnPositionxL;
            if (LevelDetails.createCarsAfterCoveringPathches == 1)
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
            else
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);


            spot = UnityEngine.Random.Range(1, 6);
            if (currentLevel == 1)
                spot = UnityEngine.Random.Range(1, 3);
            else if (currentLevel == 2)
                spot = UnityEngine.Random.Range(1, 4);
            else if (currentLevel == 3)
                spot = UnityEngine.Random.Range(1, 5);

            if (spot == 1)
            {
                RePossitionCar(1, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 2)
            {
                RePossitionCar(2, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 3)
            {
                RePossitionCar(3, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 4)
            {
                RePossitionCar(4, pos);
                DisplayCarOrPower(pos);
            }
            else
            {
                RePossitionCar(5, pos);
                DisplayCarOrPower(pos);
            }

            // The coin row goes in the lane that neither car of this pair uses.
            PossitionCoins(spawnPositionxR);
        }
        else if (spot == 2)
        {
            pos.x = spawnPositionxM;
            pos.y = spawnPositiony;
            if (LevelDetails.createCarsAfterCoveringPathches == 1)
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
            else
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);

            spot = UnityEngine.Random.Range(1, 6);
            if (currentLevel == 1)
                spot = UnityEngine.Random.Range(1, 3);
            else if (currentLevel == 2)
                spot = UnityEngine.Random.Range(1, 4);
            else if (currentLevel == 3)
                spot = UnityEngine.Random.Range(1, 5);

            if (spot == 1)
            {
                RePossitionCar(1, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 2)
            {
                RePossitionCar(2, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 3)
            {
                RePossitionCar(3, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 4)
            {
                RePossitionCar(4, pos);
                DisplayCarOrPower(pos);
            }
            else
            {
                RePossitionCar(5, pos);
                DisplayCarOrPower(pos);
            }


            pos.x = spawnPositionxR;
            if (LevelDetails.createCarsAfterCoveringPathches == 1)
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
            else
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);

            spot = UnityEngine.Random.Range(1, 6);
            if (currentLevel == 1)
                spot = UnityEngine.Random.Range(1, 3);
            else if (currentLevel == 2)
                spot = UnityEngine.Random.Range(1, 4);
            else if (currentLevel == 3)
                spot = UnityEngine.Random.Range(1, 5);

            if (spot == 1)
            {
                RePossitionCar(1, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 2)
            {
                RePossitionCar(2, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 3)
            {
                RePossitionCar(3, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 4)
            {
                RePossitionCar(4, pos);
                DisplayCarOrPower(pos);
            }
            else
            {
                RePossitionCar(5, pos);
                DisplayCarOrPower(pos);
            }


            PossitionCoins(spawnPositionxL);
        }
        else if (spot == 3)
        {
            pos.x = spawnPositionxR;
            pos.y = spawnPositiony;
            if (LevelDetails.createCarsAfterCoveringPathches == 1)
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
            else
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);

            spot = UnityEngine.Random.Range(1, 6);
            if (currentLevel == 1)
                spot = UnityEngine.Random.Range(1, 3);
            else if (currentLevel == 2)
                spot = UnityEngine.Random.Range(1, 4);
            else if (currentLevel == 3)
                spot = UnityEngine.Random.Range(1, 5);

            if (spot == 1)
            {
                RePossitionCar(1, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 2)
            {
                RePossitionCar(2, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 3)
            {
                RePossitionCar(3, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 4)
            {
                RePossitionCar(4, pos);
                DisplayCarOrPower(pos);
            }
            else
            {
                RePossitionCar(5, pos);
                DisplayCarOrPower(pos);
            }


            pos.x = spawnPositionxL;
            if (LevelDetails.createCarsAfterCoveringPathches == 1)
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
            else
                pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);

            spot = UnityEngine.Random.Range(1, 6);
            if (currentLevel == 1)
                spot = UnityEngine.Random.Range(1, 3);
            else if (currentLevel == 2)
                spot = UnityEngine.Random.Range(1, 4);
            else if (currentLevel == 3)
                spot = UnityEngine.Random.Range(1, 5);

            if (spot == 1)
            {
                RePossitionCar(1, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 2)
            {
                RePossitionCar(2, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 3)
            {
                RePossitionCar(3, pos);
                DisplayCarOrPower(pos);
            }
            else if (spot == 4)
            {
                RePossitionCar(4, pos);
                DisplayCarOrPower(pos);
            }
            else
            {
                RePossitionCar(5, pos);
                DisplayCarOrPower(pos);
            }


            PossitionCoins(spawnPositionxM);
        }
    }
    /// <summary>
    /// Fills all three lanes, middle, right and then left, each with its own z and type, and lays
    /// no coins. It runs only while TotalCarsCount is at most 3, 6 or 9 on levels 1 to 3.
    /// </summary>
    public virtual void addTrippleCars()
    {
        if (currentLevel == 1 && TotalCarsCount > 3)
            return;
        if (currentLevel == 2 && TotalCarsCount > 6)
            return;
        if (currentLevel == 3 && TotalCarsCount > 9)
            return;

        int spot;
        pos.x = spawnPositionxM;
        pos.y = spawnPositiony;
        if (LevelDetails.createCarsAfterCoveringPathches == 1)
            pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
        else
            pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);
        spot = UnityEngine.Random.Range(1, 6);
        if (currentLevel == 1)
            spot = UnityEngine.Random.Range(1, 3);
        else if (currentLevel == 2)
            spot = UnityEngine.Random.Range(1, 4);
        else if (currentLevel == 3)
            spot = UnityEngine.Random.Range(1, 5);

        if (spot == 1)
        {
            RePossitionCar(1, pos);
            DisplayCarOrPower(pos);
        }
        else if (spot == 2)
        {
            RePossitionCar(2, pos);
            DisplayCarOrPower(pos);
        }
        else if (spot == 3)
        {
            RePossitionCar(3, pos);
            DisplayCarOrPower(pos);
        }
        else if (spot == 4)
        {
            RePossitionCar(4, pos);
            DisplayCarOrPower(pos);
        }
        else
        {
            RePossitionCar(5, pos);
            DisplayCarOrPower(pos);
        }


        pos.x = spawnPositionxR;
        if (LevelDetails.createCarsAfterCoveringPathches == 1)
            pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
        else
            pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);
        spot = UnityEngine.Random.Range(1, 6);
        if (currentLevel == 1)
            spot = UnityEngine.Random.Range(1, 3);
        else if (currentLevel == 2)
            spot = UnityEngine.Random.Range(1, 4);
        else if (currentLevel == 3)
            spot = UnityEngine.Random.Range(1, 5);

        if (spot == 1)
        {
            RePossitionCar(1, pos);
            DisplayCarOrPower(pos);
        }
        else if (spot == 2)
        {
            RePossitionCar(2, pos);
            DisplayCarOrPower(pos);
        }
        else if (spot == 3)
        {
            RePossitionCar(3, pos);
            DisplayCarOrPower(pos);
        }
        else if (spot == 4)
        {
            RePossitionCar(4, pos);
            DisplayCarOrPower(pos);
        }
        else
        {
            RePossitionCar(5, pos);
            DisplayCarOrPower(pos);
        }


        pos.x = spawnPositionxL;
        if (LevelDetails.createCarsAfterCoveringPathches == 1)
            pos.z = spawnPositionz + UnityEngine.Random.Range(1, 90);
        else
            pos.z = spawnPositionz + UnityEngine.Random.Range(1, 180);
        spot = UnityEngine.Random.Range(1, 6);
        if (currentLevel == 1)
            spot = UnityEngine.Random.Range(1, 3);
        else if (currentLevel == 2)
            spot = UnityEngine.Random.Range(1, 4);
        else if (currentLevel == 3)
            spot = UnityEngine.Random.Range(1, 5);

        if (spot == 1)
        {
            RePossitionCar(1, pos);
            DisplayCarOrPower(pos);
        }
        else if (spot == 2)
        {
            RePossitionCar(2, pos);
            DisplayCarOrPower(pos);
        }
        else if (spot == 3)
        {
            RePossitionCar(3, pos);
            DisplayCarOrPower(pos);
        }
        else if (spot == 4)
        {
            RePossitionCar(4, pos);
            DisplayCarOrPower(pos);
        }
        else
        {
            RePossitionCar(5, pos);
            DisplayCarOrPower(pos);
        }
    }
    /// <summary>
    /// Coroutine form of the coin steps in ContentResolver. It creates the 14 coins one per frame
    /// above the left lane, 1 unit apart in z, then builds the array, adding one to loaddinggCount
    /// per item for 15 in all.
    /// </summary>
    public virtual IEnumerator InstantiateCoins()
    {

        rot = Quaternion.identity;
        for (var i = 0; i < 14; i++)
        {
            GameObject thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + i), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            yield return null;
        }
        // ToBuiltin copies the UnityScript list into a typed array, so it has to run after the
        // last Push for the array to hold every coin.
        CoinsArray = Coins.ToBuiltin(typeof(GameObject)) as GameObject[];
        controllerScript.loaddinggCount++;
        yield return null;
    }
    /// <summary>
    /// Lays a row of free coins in lane spotX. At least 4 of the 14 coins must be free. The row
    /// holds 4 to 7 coins, cut to the free count, spaced 12 units apart and centred on a random z
    /// ahead. Example: 6 coins around z 530 start at 530 − 12 × 3 = 494, giving 494, 506, … 554.
    /// </summary>
    public virtual void PossitionCoins(float spotX)
    {
        int availedCount = 0;
        for (var i = 0; i < 14; i++)
        {
            if (CoinsArray[i].name == "coin_available")
                availedCount++;
        }
        if (availedCount > 3)
        {
            int coinsInRow = UnityEngine.Random.Range(4, 8);
            if (availedCount < coinsInRow)
                coinsInRow = availedCount;
            float rowStartZ = 0;
            if (LevelDetails.createCarsAfterCoveringPathches == 1)
                rowStartZ = spawnPositionz + UnityEngine.Random.Range(1, 90);
            else
                rowStartZ = spawnPositionz + UnityEngine.Random.Range(1, 180);
            rowStartZ -= 12 * (coinsInRow / 2f);
            for (var j = 0; j < coinsInRow; j++)
            {
                // Each pass of j claims the first free coin in array order. The break leaves only
                // the inner loop, so the next j searches again from index 0.
                for (var i = 0; i < 14; i++)
                {
                    if (CoinsArray[i].name == "coin_available")
                    {
                        CoinsArray[i].name = "coin_unavailable";
                        Vector3 tempPos = CoinsArray[i].transform.position;
                        tempPos.x = spotX;
                        CoinsArray[i].transform.position = tempPos;
                        tempPos = CoinsArray[i].transform.position;
                        tempPos.y = spawnPositiony + 2;
                        CoinsArray[i].transform.position = tempPos;
                        tempPos = CoinsArray[i].transform.position;
                        tempPos.z = rowStartZ + 12 * j;
                        CoinsArray[i].transform.position = tempPos;
                        // Clearing the quaternion's x, y and z parts drops any tilt the coin kept
                        // from its last use before it reappears.
                        Quaternion tempRot = CoinsArray[i].transform.rotation;
                        tempRot.x = 0;
                        CoinsArray[i].transform.rotation = tempRot;
                        tempRot = CoinsArray[i].transform.rotation;
                        tempRot.y = 0;
                        CoinsArray[i].transform.rotation = tempRot;
                        tempRot = CoinsArray[i].transform.rotation;
                        tempRot.z = 0;
                        CoinsArray[i].transform.rotation = tempRot;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Coroutine form of ContentResolver steps 15 to 19. It creates each of the five pickups once,
    /// one frame apart, below the road at 2-unit z intervals and rotated to (0, 180, 270). Each is
    /// named free and deactivated until PossitionPowers shows it.
    /// </summary>
    public virtual IEnumerator InstantiatePowers()
    {
        rot = Quaternion.identity;
        powerDestryerRef = (GameObject)Instantiate(powerDestryer, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 0), rot);
        // The Euler angles are written one axis at a time, with a read-back before each write,
        // which gives every pickup the same (0, 180, 270) orientation.
        Vector3 temp1 = powerDestryerRef.transform.eulerAngles;
        temp1.x = 0;
        powerDestryerRef.transform.eulerAngles = temp1;
        temp1 = powerDestryerRef.transform.eulerAngles;
        temp1.y = 180;
        powerDestryerRef.transform.eulerAngles = temp1;
        temp1 = powerDestryerRef.transform.eulerAngles;
        temp1.z = 270;
        powerDestryerRef.transform.eulerAngles = temp1;
        powerDestryerRef.name = "power_available";
        powerDestryerRef.SetActive(false);
        controllerScript.loaddinggCount++;
        yield return null;
        powerFlyRef = (GameObject)Instantiate(powerFly, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 2), rot);
        temp1 = powerFlyRef.transform.eulerAngles;
        temp1.x = 0;
        powerFlyRef.transform.eulerAngles = temp1;
        temp1 = powerFlyRef.transform.eulerAngles;
        temp1.y = 180;
        powerFlyRef.transform.eulerAngles = temp1;
        temp1 = powerFlyRef.transform.eulerAngles;
        temp1.z = 270;
        powerFlyRef.transform.eulerAngles = temp1;
        powerFlyRef.name = "power_available";
        powerFlyRef.SetActive(false);
        controllerScript.loaddinggCount++;
        yield return null;
        powerInvisibleRef = (GameObject)Instantiate(powerInvisible, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 4), rot);
        temp1 = powerInvisibleRef.transform.eulerAngles;
        temp1.x = 0;
        powerInvisibleRef.transform.eulerAngles = temp1;
        temp1 = powerInvisibleRef.transform.eulerAngles;
        temp1.y = 180;
        powerInvisibleRef.transform.eulerAngles = temp1;
        temp1 = powerInvisibleRef.transform.eulerAngles;
        temp1.z = 270;
        powerInvisibleRef.transform.eulerAngles = temp1;
        powerInvisibleRef.name = "power_available";
        powerInvisibleRef.SetActive(false);
        controllerScript.loaddinggCount++;
        yield return null;
        powerNOSRef = (GameObject)Instantiate(powerNOS, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 6), rot);
        temp1 = powerNOSRef.transform.eulerAngles;
        temp1.x = 0;
        powerNOSRef.transform.eulerAngles = temp1;
        temp1 = powerNOSRef.transform.eulerAngles;
        temp1.y = 180;
        powerNOSRef.transform.eulerAngles = temp1;
        temp1 = powerNOSRef.transform.eulerAngles;
        temp1.z = 270;
        powerNOSRef.transform.eulerAngles = temp1;
        powerNOSRef.name = "power_available";
        powerNOSRef.SetActive(false);
        controllerScript.loaddinggCount++;
        yield return null;
        powerShieldRef = (GameObject)Instantiate(powerShield, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 8), rot);
        temp1 = powerShieldRef.transform.eulerAngles;
        temp1.x = 0;
        powerShieldRef.transform.eulerAngles = temp1;
        temp1 = powerShieldRef.transform.eulerAngles;
        temp1.y = 180;
        powerShieldRef.transform.eulerAngles = temp1;
        temp1 = powerShieldRef.transform.eulerAngles;
        temp1.z = 270;
        powerShieldRef.transform.eulerAngles = temp1;
        powerShieldRef.name = "power_available";
        powerShieldRef.SetActive(false);
        controllerScript.loaddinggCount++;
        yield return null;
    }
    /// <summary>
    /// Shows the pickup for powerType 1 to 5 (destroyer, fly, invisible, NOS, shield) at spotX, 2.3
    /// above the road, at spotZ. It acts only if that pickup is free and its LevelDetails gift
    /// count is above zero. It then records the type in currentPowerInAction, marks the pickup used
    /// and spends one gift; any other case changes nothing.
    /// </summary>
    public virtual void PossitionPowers(float spotX, float spotZ, int powerType)
    {
        if (powerType == 1 && powerDestryerRef.name == "power_available" && LevelDetails.destryerPowerGifts > 0)
        {
            currentPowerInAction = 1;
            powerDestryerRef.SetActive(true);
            powerDestryerRef.name = "power_unavailable";
            Vector3 temp1 = powerDestryerRef.transform.position;
            temp1.x = spotX;
            powerDestryerRef.transform.position = temp1;
            temp1 = powerDestryerRef.transform.position;
            temp1.y = spawnPositiony + 2.3f;
            powerDestryerRef.transform.position = temp1;
            temp1 = powerDestryerRef.transform.position;
            temp1.z = spotZ;
            powerDestryerRef.transform.position = temp1;
            LevelDetails.destryerPowerGifts--;
        }
        else if (powerType == 2 && powerFlyRef.name == "power_available" && LevelDetails.flyPowerGifts > 0)
        {
            currentPowerInAction = 2;
            powerFlyRef.SetActive(true);
            powerFlyRef.name = "power_unavailable";
            Vector3 temp1 = powerFlyRef.transform.position;
            temp1.x = spotX;
            powerFlyRef.transform.position = temp1;
            temp1 = powerFlyRef.transform.position;
            temp1.y = spawnPositiony + 2.3f;
            powerFlyRef.transform.position = temp1;
            temp1 = powerFlyRef.transform.position;
            temp1.z = spotZ;
            powerFlyRef.transform.position = temp1;
            LevelDetails.flyPowerGifts--;
        }
        else if (powerType == 3 && powerInvisibleRef.name == "power_available" && LevelDetails.invisiblePowerGifts > 0)
        {
            currentPowerInAction = 3;
            powerInvisibleRef.SetActive(true);
            powerInvisibleRef.name = "power_unavailable";
            Vector3 temp1 = powerInvisibleRef.transform.position;
            temp1.x = spotX;
            powerInvisibleRef.transform.position = temp1;
            temp1 = powerInvisibleRef.transform.position;
            temp1.y = spawnPositiony + 2.3f;
            powerInvisibleRef.transform.position = temp1;
            temp1 = powerInvisibleRef.transform.position;
            temp1.z = spotZ;
            powerInvisibleRef.transform.position = temp1;
            LevelDetails.invisiblePowerGifts--;
        }
        else if (powerType == 4 && powerNOSRef.name == "power_available" && LevelDetails.nosPowerGifts > 0)
        {
            currentPowerInAction = 4;
            powerNOSRef.SetActive(true);
            powerNOSRef.name = "power_unavailable";
            Vector3 temp1 = powerNOSRef.transform.position;
            temp1.x = spotX;
            powerNOSRef.transform.position = temp1;
            temp1 = powerNOSRef.transform.position;
            temp1.y = spawnPositiony + 2.3f;
            powerNOSRef.transform.position = temp1;
            temp1 = powerNOSRef.transform.position;
            temp1.z = spotZ;
            powerNOSRef.transform.position = temp1;
            LevelDetails.nosPowerGifts--;
        }
        else if (powerType == 5 && powerShieldRef.name == "power_available" && LevelDetails.shieldPowerGifts > 0)
        {
            currentPowerInAction = 5;
            powerShieldRef.SetActive(true);
            powerShieldRef.name = "power_unavailable";
            Vector3 temp1 = powerShieldRef.transform.position;
            temp1.x = spotX;
            powerShieldRef.transform.position = temp1;
            temp1 = powerShieldRef.transform.position;
            temp1.y = spawnPositiony + 2.3f;
            powerShieldRef.transform.position = temp1;
            temp1 = powerShieldRef.transform.position;
            temp1.z = spotZ;
            powerShieldRef.transform.position = temp1;
            LevelDetails.shieldPowerGifts--;
        }
    }
    /// <summary>
    /// May place a pickup just ahead of a car. The chance is 100 × covered / patchesToCover + 30,
    /// tested against a roll of 1 to 100. Example: at 10 of 50 patches the chance is 50, so rolls
    /// 1–49 pass; past 70% progress it exceeds 100 and every roll passes. Nothing happens while a
    /// power is already out.
    /// </summary>
    public virtual void DisplayCarOrPower(Vector3 pos)
    {
        float chance = 100.0f * totalPatchesCover / LevelDetails.patchesToCover;
        chance = chance + 30;
        int roll = UnityEngine.Random.Range(1, 101);
        if (roll < chance && currentPowerInAction == 0)
        {
            // The counter advances even if PossitionPowers then declines, so a type whose pickup
            // is in use or out of gifts misses its turn until the cycle comes round again.
            powerCreationCounter++;
            if (powerCreationCounter > 5)
                powerCreationCounter = 1;
            // The pickup goes 21 to 40 units beyond the car's z, in the car's own lane.
            int ahead = UnityEngine.Random.Range(1, 21);

            if (powerCreationCounter == 1)
                PossitionPowers(pos.x, pos.z + 20 + ahead, 1);
            else if (powerCreationCounter == 2)
                PossitionPowers(pos.x, pos.z + 20 + ahead, 2);
            else if (powerCreationCounter == 3)
                PossitionPowers(pos.x, pos.z + 20 + ahead, 3);
            else if (powerCreationCounter == 4)
                PossitionPowers(pos.x, pos.z + 20 + ahead, 4);
            else if (powerCreationCounter == 5)
                PossitionPowers(pos.x, pos.z + 20 + ahead, 5);
        }
    }
    /// <summary>
    /// Coroutine form of ContentResolver steps 20 to 39. It creates three cars of each type, one
    /// frame apart, parked inactive beside and below the road and tagged free, and builds each
    /// type's array after its third car. It then marks loading done and activates lodEmp.
    /// </summary>
    public virtual IEnumerator InstantiateCars()
    {
        rot = Quaternion.identity;
        for (int i = 0; i < 3; i++)
        {
            GameObject thisCar1 = (GameObject)Instantiate(CarPrefab1, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + i * 5), rot);
            thisCar1.tag = "car1_available";
            thisCar1.name = "eCar";
            Cars1.Push(thisCar1);
            thisCar1.SetActive(false);
            controllerScript.loaddinggCount++;
            yield return null;
        }
        Cars1Array = Cars1.ToBuiltin(typeof(GameObject)) as GameObject[];
        controllerScript.loaddinggCount++;
        yield return null;

        for (int i = 0; i < 3; i++)
        {
            GameObject thisCar2 = (GameObject)Instantiate(CarPrefab2, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + i * 5), rot);
            thisCar2.tag = "car2_available";
            thisCar2.name = "eCar";
            Cars2.Push(thisCar2);
            thisCar2.SetActive(false);
            controllerScript.loaddinggCount++;
            yield return null;
        }
        Cars2Array = Cars2.ToBuiltin(typeof(GameObject)) as GameObject[];
        controllerScript.loaddinggCount++;
        yield return null;
        for (int i = 0; i < 3; i++)
        {
            GameObject thisCar3 = (GameObject)Instantiate(CarPrefab3, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + i * 5), rot);
            thisCar3.tag = "car3_available";
            thisCar3.name = "eCar";
            Cars3.Push(thisCar3);
            thisCar3.SetActive(false);
            controllerScript.loaddinggCount++;
            yield return null;
        }
        Cars3Array = Cars3.ToBuiltin(typeof(GameObject)) as GameObject[];
        controllerScript.loaddinggCount++;
        yield return null;
        for (int i = 0; i < 3; i++)
        {
            GameObject thisCar4 = (GameObject)Instantiate(CarPrefab4, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + i * 5), rot);
            thisCar4.tag = "car4_available";
            thisCar4.name = "eCar";
            Cars4.Push(thisCar4);
            thisCar4.SetActive(false);
            controllerScript.loaddinggCount++;
            yield return null;
        }
        Cars4Array = Cars4.ToBuiltin(typeof(GameObject)) as GameObject[];
        controllerScript.loaddinggCount++;
        yield return null;
        for (int i = 0; i < 3; i++)
        {
            GameObject thisCar5 = (GameObject)Instantiate(CarPrefab5, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + i * 5), rot);
            thisCar5.tag = "car5_available";
            thisCar5.name = "eCar";
            Cars5.Push(thisCar5);
            thisCar5.SetActive(false);
            controllerScript.loaddinggCount++;
            yield return null;
        }
        Cars5Array = Cars5.ToBuiltin(typeof(GameObject)) as GameObject[];
        controllerScript.loaddinggCount++;
        yield return null;

        loaddingDone = true;
        lodEmp.SetActive(true);
    }
    /// <summary>
    /// Takes the first free car of the given type from its pool of three. It marks the car used,
    /// resets the car's rotation and motion, places it, and counts it in both totals. prevPatch
    /// records the patch that spawned it. A full pool hands the car to the next loaded type
    /// (after the last, type 1), at most four times.
    /// </summary>
    public virtual void RePossitionCar(int type, Vector3 pos, int triedTypes = 0)
    {
        if (type == 1)
        {
            // The loop stops at the first free car. Only when slot 2 is also taken does the i == 2
            // check hand the request to another type.
            for (int i = 0; i < 3; i++)
            {
                if (Cars1Array[i].tag == "car1_available")
                {
                    Cars1Array[i].SetActive(true);
                    Cars1Array[i].tag = "car1_unavailable";
                    Quaternion temp1 = Cars1Array[i].transform.rotation;
                    temp1.x = 0;
                    Cars1Array[i].transform.rotation = temp1;
                    temp1 = Cars1Array[i].transform.rotation;
                    temp1.y = 0;
                    Cars1Array[i].transform.rotation = temp1;
                    temp1 = Cars1Array[i].transform.rotation;
                    temp1.z = 0;
                    Cars1Array[i].transform.rotation = temp1;

                    Cars1Array[i].transform.position = pos;
                    // Zeroing velocity and spin stops a reused car from carrying over the motion
                    // it had when it was last used.
                    Cars1Array[i].rigidbody.velocity = Vector3.zero;
                    Cars1Array[i].rigidbody.angularVelocity = Vector3.zero;
                    TotalCarsCount++;
                    TotalCarsPassMountains++;
                    // Recording the patch count here is what stops OnPatchCompleteLogic from
                    // starting a second wave at the same count.
                    prevPatch = totalPatchesCover;
                    break;
                }
                if (i == 2 && triedTypes < 4)
                    RePossitionCar(2, pos, triedTypes + 1);
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Cars2Array[i].tag == "car2_available")
                {
                    Cars2Array[i].SetActive(true);
                    Cars2Array[i].tag = "car2_unavailable";
                    Quaternion temp1 = Cars2Array[i].transform.rotation;
                    temp1.x = 0;
                    Cars2Array[i].transform.rotation = temp1;
                    temp1 = Cars2Array[i].transform.rotation;
                    temp1.y = 0;
                    Cars2Array[i].transform.rotation = temp1;
                    temp1 = Cars2Array[i].transform.rotation;
                    temp1.z = 0;
                    Cars2Array[i].transform.rotation = temp1;

                    Cars2Array[i].transform.position = pos;
                    Cars2Array[i].rigidbody.velocity = Vector3.zero;
                    Cars2Array[i].rigidbody.angularVelocity = Vector3.zero;
                    TotalCarsCount++;
                    TotalCarsPassMountains++;
                    prevPatch = totalPatchesCover;
                    break;
                }
                // A null type 3 array sends the request back to type 1 instead of indexing an
                // unbuilt pool.
                if (i == 2 && triedTypes < 4)
                    RePossitionCar(Cars3Array != null ? 3 : 1, pos, triedTypes + 1);
            }
        }
        else if (type == 3)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Cars3Array[i].tag == "car3_available")
                {
                    Cars3Array[i].SetActive(true);
                    Cars3Array[i].tag = "car3_unavailable";

                    Quaternion temp1 = Cars3Array[i].transform.rotation;
                    temp1.x = 0;
                    Cars3Array[i].transform.rotation = temp1;
                    temp1 = Cars3Array[i].transform.rotation;
                    temp1.y = 0;
                    Cars3Array[i].transform.rotation = temp1;
                    temp1 = Cars3Array[i].transform.rotation;
                    temp1.z = 0;
                    Cars3Array[i].transform.rotation = temp1;

                    Cars3Array[i].transform.position = pos;
                    Cars3Array[i].rigidbody.velocity = Vector3.zero;
                    Cars3Array[i].rigidbody.angularVelocity = Vector3.zero;
                    TotalCarsCount++;
                    TotalCarsPassMountains++;
                    prevPatch = totalPatchesCover;
                    break;
                }
                if (i == 2 && triedTypes < 4)
                    RePossitionCar(Cars4Array != null ? 4 : 1, pos, triedTypes + 1);
            }
        }
        else if (type == 4)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Cars4Array[i].tag == "car4_available")
                {
                    Cars4Array[i].SetActive(true);
                    Cars4Array[i].tag = "car4_unavailable";

                    Quaternion temp1 = Cars4Array[i].transform.rotation;
                    temp1.x = 0;
                    Cars4Array[i].transform.rotation = temp1;
                    temp1 = Cars4Array[i].transform.rotation;
                    temp1.y = 0;
                    Cars4Array[i].transform.rotation = temp1;
                    temp1 = Cars4Array[i].transform.rotation;
                    temp1.z = 0;
                    Cars4Array[i].transform.rotation = temp1;

                    Cars4Array[i].transform.position = pos;
                    Cars4Array[i].rigidbody.velocity = Vector3.zero;
                    Cars4Array[i].rigidbody.angularVelocity = Vector3.zero;
                    TotalCarsCount++;
                    TotalCarsPassMountains++;
                    prevPatch = totalPatchesCover;
                    break;
                }
                if (i == 2 && triedTypes < 4)
                    RePossitionCar(Cars5Array != null ? 5 : 1, pos, triedTypes + 1);
            }
        }
        else if (type == 5)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Cars5Array[i].tag == "car5_available")
                {
                    Cars5Array[i].SetActive(true);
                    Cars5Array[i].tag = "car5_unavailable";

                    Quaternion temp1 = Cars5Array[i].transform.rotation;
                    temp1.x = 0;
                    Cars5Array[i].transform.rotation = temp1;
                    temp1 = Cars5Array[i].transform.rotation;
                    temp1.y = 0;
                    Cars5Array[i].transform.rotation = temp1;
                    temp1 = Cars5Array[i].transform.rotation;
                    temp1.z = 0;
                    Cars5Array[i].transform.rotation = temp1;

                    Cars5Array[i].transform.position = pos;
                    Cars5Array[i].rigidbody.velocity = Vector3.zero;
                    Cars5Array[i].rigidbody.angularVelocity = Vector3.zero;
                    TotalCarsCount++;
                    TotalCarsPassMountains++;
                    prevPatch = totalPatchesCover;
                    break;
                }
                // Type 5 wraps to type 1. With triedTypes capped at 4, the chain visits at most
                // five pools and gives up without placing if all are taken.
                if (i == 2 && triedTypes < 4)
                    RePossitionCar(1, pos, triedTypes + 1);
            }
        }
    }

    /// <summary>
    /// Performs one loading step chosen by controllerScript.loaddinggCount and advances the
    /// counter. Steps 0–13 create coins, 14 builds the coin array, 15–19 create the five pickups,
    /// 20–39 create three cars per type followed by that type's array, and 40 marks loading done.
    /// Example: at 27 it builds Cars2Array and leaves the counter at 28, where the paced loop
    /// stops.
    /// </summary>
    public virtual void ContentResolver()
    {
        rot = Quaternion.identity;
        GameObject thisCoin = null;
        GameObject thisCar1 = null;
        GameObject thisCar2 = null;
        GameObject thisCar3 = null;
        GameObject thisCar4 = null;
        GameObject thisCar5 = null;

        // Coins are created 203 above the road over the left lane, offset in z by their step
        // index, and named free.
        if (controllerScript.loaddinggCount == 0)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 0), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            // Setting the gate again keeps Update's paced loop running toward the next step.
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 1)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 1), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 2)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 2), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 3)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 3), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 4)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 4), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 5)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 5), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 6)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 6), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 7)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 7), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 8)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 8), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 9)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 9), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 10)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 10), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 11)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 11), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 12)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 12), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 13)
        {
            thisCoin = (GameObject)Instantiate(coin, new Vector3(spawnPositionxL, spawnPositiony + 3 + 200, spawnPositionz + 13), rot);
            thisCoin.name = "coin_available";
            Coins.Push(thisCoin);
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else if (controllerScript.loaddinggCount == 14)
        {
            // The coin array is built only after all 14 coins exist, because PossitionCoins reads
            // every slot.
            CoinsArray = Coins.ToBuiltin(typeof(GameObject)) as GameObject[];
            controllerScript.loaddinggCount++;
            cWaitingInProgress = true;
        }
        else
        {
            if (controllerScript.loaddinggCount == 15)
            {
                // Pickups are created 7 below spawn height at z offsets 0, 2, 4, 6 and 8, then
                // deactivated so they stay hidden until placed.
                powerDestryerRef = (GameObject)Instantiate(powerDestryer, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 0), rot);
                Vector3 temp1 = powerDestryerRef.transform.eulerAngles;
                temp1.x = 0;
                powerDestryerRef.transform.eulerAngles = temp1;
                temp1 = powerDestryerRef.transform.eulerAngles;
                temp1.y = 180;
                powerDestryerRef.transform.eulerAngles = temp1;
                temp1 = powerDestryerRef.transform.eulerAngles;
                temp1.z = 270;
                powerDestryerRef.transform.eulerAngles = temp1;
                powerDestryerRef.name = "power_available";
                powerDestryerRef.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 16)
            {
                powerFlyRef = (GameObject)Instantiate(powerFly, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 2), rot);
                Vector3 temp1 = powerFlyRef.transform.eulerAngles;
                temp1.x = 0;
                powerFlyRef.transform.eulerAngles = temp1;
                temp1 = powerFlyRef.transform.eulerAngles;
                temp1.y = 180;
                powerFlyRef.transform.eulerAngles = temp1;
                temp1 = powerFlyRef.transform.eulerAngles;
                temp1.z = 270;
                powerFlyRef.transform.eulerAngles = temp1;
                powerFlyRef.name = "power_available";
                powerFlyRef.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 17)
            {
                powerInvisibleRef = (GameObject)Instantiate(powerInvisible, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 4), rot);
                Vector3 temp1 = powerInvisibleRef.transform.eulerAngles;
                temp1.x = 0;
                powerInvisibleRef.transform.eulerAngles = temp1;
                temp1 = powerInvisibleRef.transform.eulerAngles;
                temp1.y = 180;
                powerInvisibleRef.transform.eulerAngles = temp1;
                temp1 = powerInvisibleRef.transform.eulerAngles;
                temp1.z = 270;
                powerInvisibleRef.transform.eulerAngles = temp1;
                powerInvisibleRef.name = "power_available";
                powerInvisibleRef.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 18)
            {
                powerNOSRef = (GameObject)Instantiate(powerNOS, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 6), rot);
                Vector3 temp1 = powerNOSRef.transform.eulerAngles;
                temp1.x = 0;
                powerNOSRef.transform.eulerAngles = temp1;
                temp1 = powerNOSRef.transform.eulerAngles;
                temp1.y = 180;
                powerNOSRef.transform.eulerAngles = temp1;
                temp1 = powerNOSRef.transform.eulerAngles;
                temp1.z = 270;
                powerNOSRef.transform.eulerAngles = temp1;
                powerNOSRef.name = "power_available";
                powerNOSRef.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 19)
            {
                powerShieldRef = (GameObject)Instantiate(powerShield, new Vector3(spawnPositionxR, spawnPositiony + 3 - 10, spawnPositionz + 8), rot);
                Vector3 temp1 = powerShieldRef.transform.eulerAngles;
                temp1.x = 0;
                powerShieldRef.transform.eulerAngles = temp1;
                temp1 = powerShieldRef.transform.eulerAngles;
                temp1.y = 180;
                powerShieldRef.transform.eulerAngles = temp1;
                temp1 = powerShieldRef.transform.eulerAngles;
                temp1.z = 270;
                powerShieldRef.transform.eulerAngles = temp1;
                powerShieldRef.name = "power_available";
                powerShieldRef.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 20)
            {
                // Cars are parked 30 to the right of the middle lane and 19 below the road,
                // inactive, at z offsets 0, 5 and 10 for each type.
                thisCar1 = (GameObject)Instantiate(CarPrefab1, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0), rot);
                thisCar1.tag = "car1_available";
                thisCar1.name = "eCar";
                Cars1.Push(thisCar1);
                thisCar1.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 21)
            {
                thisCar1 = (GameObject)Instantiate(CarPrefab1, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 5), rot);
                thisCar1.tag = "car1_available";
                thisCar1.name = "eCar";
                Cars1.Push(thisCar1);
                thisCar1.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 22)
            {
                thisCar1 = (GameObject)Instantiate(CarPrefab1, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 10), rot);
                thisCar1.tag = "car1_available";
                thisCar1.name = "eCar";
                Cars1.Push(thisCar1);
                thisCar1.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 23)
            {
                // Cars1Array is built only after its third car, since RePossitionCar indexes slots
                // 0 to 2.
                Cars1Array = Cars1.ToBuiltin(typeof(GameObject)) as GameObject[];
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 24)
            {
                thisCar2 = (GameObject)Instantiate(CarPrefab2, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 0), rot);
                thisCar2.tag = "car2_available";
                thisCar2.name = "eCar";
                Cars2.Push(thisCar2);
                thisCar2.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 25)
            {
                thisCar2 = (GameObject)Instantiate(CarPrefab2, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 5), rot);
                thisCar2.tag = "car2_available";
                thisCar2.name = "eCar";
                Cars2.Push(thisCar2);
                thisCar2.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 26)
            {
                thisCar2 = (GameObject)Instantiate(CarPrefab2, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 10), rot);
                thisCar2.tag = "car2_available";
                thisCar2.name = "eCar";
                Cars2.Push(thisCar2);
                thisCar2.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 27)
            {
                Cars2Array = Cars2.ToBuiltin(typeof(GameObject)) as GameObject[];
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 28)
            {
                // Update's paced loop never reaches steps 28 onward; the chunk flags run them four
                // at a time.
                thisCar3 = (GameObject)Instantiate(CarPrefab3, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 0), rot);
                thisCar3.tag = "car3_available";
                thisCar3.name = "eCar";
                Cars3.Push(thisCar3);
                thisCar3.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 29)
            {
                thisCar3 = (GameObject)Instantiate(CarPrefab3, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 5), rot);
                thisCar3.tag = "car3_available";
                thisCar3.name = "eCar";
                Cars3.Push(thisCar3);
                thisCar3.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 30)
            {
                thisCar3 = (GameObject)Instantiate(CarPrefab3, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 10), rot);
                thisCar3.tag = "car3_available";
                thisCar3.name = "eCar";
                Cars3.Push(thisCar3);
                thisCar3.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 31)
            {
                Cars3Array = Cars3.ToBuiltin(typeof(GameObject)) as GameObject[];
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 32)
            {
                thisCar4 = (GameObject)Instantiate(CarPrefab4, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 0), rot);
                thisCar4.tag = "car4_available";
                thisCar4.name = "eCar";
                Cars4.Push(thisCar4);
                thisCar4.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 33)
            {
                thisCar4 = (GameObject)Instantiate(CarPrefab4, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 5), rot);
                thisCar4.tag = "car4_available";
                thisCar4.name = "eCar";
                Cars4.Push(thisCar4);
                thisCar4.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 34)
            {
                thisCar4 = (GameObject)Instantiate(CarPrefab4, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 10), rot);
                thisCar4.tag = "car4_available";
                thisCar4.name = "eCar";
                Cars4.Push(thisCar4);
                thisCar4.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 35)
            {
                Cars4Array = Cars4.ToBuiltin(typeof(GameObject)) as GameObject[];
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 36)
            {
                thisCar5 = (GameObject)Instantiate(CarPrefab5, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 0), rot);
                thisCar5.tag = "car5_available";
                thisCar5.name = "eCar";
                Cars5.Push(thisCar5);
                thisCar5.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 37)
            {
                thisCar5 = (GameObject)Instantiate(CarPrefab5, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 5), rot);
                thisCar5.tag = "car5_available";
                thisCar5.name = "eCar";
                Cars5.Push(thisCar5);
                thisCar5.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 38)
            {
                thisCar5 = (GameObject)Instantiate(CarPrefab5, new Vector3(spawnPositionxM + 30, spawnPositiony - 19, spawnPositionz + 0 + 10), rot);
                thisCar5.tag = "car5_available";
                thisCar5.name = "eCar";
                Cars5.Push(thisCar5);
                thisCar5.SetActive(false);
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
            }
            else if (controllerScript.loaddinggCount == 39)
            {
                Cars5Array = Cars5.ToBuiltin(typeof(GameObject)) as GameObject[];
                controllerScript.loaddinggCount++;
                cWaitingInProgress = true;
                // Set together with the last array, so it marks the point where every pool is
                // built.
                allAssetResolved = true;
            }
            else if (controllerScript.loaddinggCount == 40)
            {
                // Step 40 creates nothing and leaves cWaitingInProgress as it was.
                loaddingDone = true;
                lodEmp.SetActive(true);
            }
        }
    }
}
