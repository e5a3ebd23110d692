using UnityEngine;

/// <summary>
/// The current level's details, and the resets of a new scene and of a restarted run.
/// </summary>
[System.Serializable]
public class LevelDetails
{
    [System.NonSerialized]
    public static float Health = 100;
    [System.NonSerialized]
    public static int LevelCount;
    [System.NonSerialized]
    public static int patchesToCover;
    [System.NonSerialized]
    public static float totalAvailableTime;
    [System.NonSerialized]
    public static int createCarsAfterCoveringPathches;
    [System.NonSerialized]
    public static int singleCarProbablity;
    [System.NonSerialized]
    public static int doubleeCarProbablity;
    [System.NonSerialized]
    public static int destryerPowerGifts;
    [System.NonSerialized]
    public static int flyPowerGifts;
    [System.NonSerialized]
    public static int invisiblePowerGifts;
    [System.NonSerialized]
    public static int nosPowerGifts;
    [System.NonSerialized]
    public static int shieldPowerGifts;
    [System.NonSerialized]
    public static float maxSpeed2;
    [System.NonSerialized]
    public static float nosMaxSpeed;

    /// <summary>
    /// Sets the details of roadmove.currentLevel; level 4 and on share the last row. A level that
    /// first needs car type 3, 4 or 5 asks roadmove to build that pool, and the finish line of the
    /// level just done is taken off.
    /// </summary>
    public static void SetLevelDetails()
    {
        LevelCount = roadmove.currentLevel;
        totalAvailableTime = 30;
        if (roadmove.currentLevel == 1)
            SetLevel(30, 2, 60, 30, 250, 350);
        else if (roadmove.currentLevel == 2)
        {
            SetLevel(35, 2, 50, 30, 270, 370);
            roadmove.decodeSecondChunk = true;
        }
        else if (roadmove.currentLevel == 3)
        {
            SetLevel(40, 1, 40, 35, 290, 390);
            roadmove.decodeThirdChunk = true;
        }
        else
        {
            SetLevel(45, 1, 30, 40, 310, 410);
            if (roadmove.currentLevel == 4)
                roadmove.decodeFourthChunk = true;
        }
        destryerPowerGifts = 1;
        flyPowerGifts = 1;
        invisiblePowerGifts = 1;
        nosPowerGifts = 1;
        shieldPowerGifts = 1;
        roadmove.isFinishTextureRemoved = false;
    }

    static void SetLevel(int patches, int carsAfter, int singleChance, int doubleChance, float speed, float nosSpeed)
    {
        patchesToCover = patches;
        createCarsAfterCoveringPathches = carsAfter;
        singleCarProbablity = singleChance;
        doubleeCarProbablity = doubleChance;
        maxSpeed2 = speed;
        nosMaxSpeed = nosSpeed;
    }

    /// <summary>
    /// Static fields keep their values across scenes: puts back every static that a run changes,
    /// then sets level 1's details.
    /// </summary>
    public static void SetNewSceneInitializing()
    {
        roadmove.start_wait = -1;
        roadmove.loaddingDone = false;
        roadmove.showFinishingLines = false;
        roadmove.totalScoreSoFar = 0;
        roadmove.currentPowerInAction = 0;
        roadmove.powerCreationCounter = 0;
        roadmove.ourcar_y = 0;
        roadmove.totalPatchesCover = 0;
        roadmove.seconds = 0;
        roadmove.currentSpeed = 0;
        roadmove.hitCounto = 0;
        roadmove.isFinishTextureRemoved = true;
        roadmove.veryFirstTime = true;
        roadmove.doneFly = false;
        roadmove.TotalCarsCount = 0;
        roadmove.TotalCarsPassMountains = 0;
        roadmove.firstFly = false;
        roadmove.currentLevel = 1;
        roadmove.maxSpeed = 250;
        roadmove.enemiesCarsSpeed = 90;
        roadmove.decodeSecondChunk = false;
        roadmove.decodeThirdChunk = false;
        roadmove.decodeFourthChunk = false;
        roadmove.allAssetResolved = false;
        carLaneChange.jump = false;
        carLaneChange.carJumpInProgress = false;
        carLaneChange.carJumpTopReached = false;
        carLaneChange.currAcc = 0;
        cameraShake.doShake = false;
        controllerScript.play = false;
        controllerScript.pause = false;
        controllerScript.quit = false;
        controllerScript.scores = false;
        controllerScript.tutorials = false;
        controllerScript.reset = false;
        controllerScript.resetcount = 0;
        controllerScript.startLoaddingg = false;
        controllerScript.loaddinggCount = 0;
        controllerScript.repositionCoinsAndCar = false;
        controllerScript.destroyAllCars = false;
        controllerScript.gameOverDonnn = false;
        controllerScript.gameOverTimee = 0;
        controllerScript.totalGasPoints = 8;
        controllerScript.fullMeter = false;
        PowersOff();
        Health = 100;
        Time.timeScale = 1;
        SetLevelDetails();
    }

    static void PowersOff()
    {
        controllerScript.powernos = false;
        controllerScript.powerfly = false;
        controllerScript.powerhide = false;
        controllerScript.powerdestroy = false;
        controllerScript.powerdestroyer = false;
        controllerScript.powerjump = false;
    }

    /// <summary>
    /// The restart button's reset of the run on the loaded scene. start_wait stays: the player
    /// presses play to go on.
    /// </summary>
    public static void SetInitializing()
    {
        Health = 100;
        roadmove.totalScoreSoFar = 0;
        roadmove.totalPatchesCover = 0;
        roadmove.currentSpeed = 0;
        roadmove.currentLevel = 1;
        SetLevelDetails();
        controllerScript.totalGasPoints = 8;
        PowersOff();
        controllerScript.pause = false;
        controllerScript.gameOverDonnn = false;
        controllerScript.gameOverTimee = 0;
        controllerScript.reset = true;
        controllerScript.repositionCoinsAndCar = true;
        // ecarmove clears this once the last car is recycled, so it is asked for only while cars
        // are on the road.
        controllerScript.destroyAllCars = roadmove.TotalCarsCount > 0;
    }

    /// <summary>
    /// Called by continue after it spent a gas point: while gas is 0 or more, health and the
    /// clock are refilled; below 0 gas is held at 0.
    /// </summary>
    public static void refillAndCheckGase()
    {
        if (controllerScript.totalGasPoints >= 0)
        {
            Health = 100;
            timeshow.currentPassedTime = totalAvailableTime;
        }
        else
            controllerScript.totalGasPoints = 0;
    }
}
