/*
 * Drives the game end to end through the scene GameScene.Build creates, using the Game helpers to
 * seed the random generator, step engine frames, set Input values and click named buttons. Each
 * test then reads static game state on roadmove, controllerScript, LevelDetails, PlayerRepository
 * and timeshow, plus scene objects found by name. That state outlives a test, so each one starts
 * over through Build, Game.Loaded or Game.Running. Many tests assign a static field directly, such
 * as patches covered, health or the clock, to reach a state quickly instead of playing up to it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test a job, through the scene the host builds.</summary>
public class JobTests
{
    /// <summary>
    /// Read fresh on each call, so an assertion sees the position after the frames just run.
    /// </summary>
    static Vector3 CarPosition(GameScene s) => s.car.transform.position;

    [Fact]
    public void LoadingFillsThePoolsAndOpensThePlayPanel()
    {
        // Builds the scene directly rather than through Game.Loaded, so it can look at the loading
        // phase after only 100 of the 400 frames that Loaded runs.
        UnityEngine.Random.InitState(1);
        var s = GameScene.Build();
        Game.Frames(100);
        var bar = GameObject.Find("LoadingBar").transform;
        // Partway through loading, the bar is expected to be partly filled: above 0.31 but short
        // of full.
        Assert.InRange(bar.localScale.x, 0.31f, 0.99f);
        Assert.Null(GameObject.Find("PlayPanel"));
        // The raw GameScene.Click returns false while Play is not yet active; Game.Click would
        // fail the test here instead.
        Assert.False(GameScene.Click("Play"));
        // 100 + 300 frames is the same 400 that Game.Loaded runs before handing over a scene.
        Game.Frames(300);
        Assert.True(roadmove.loaddingDone);
        Assert.Equal(1f, bar.localScale.x, 3);
        Assert.Equal(14, s.road.CoinsArray.Length);
        Assert.All(new[] { s.road.powerDestryerRef, s.road.powerFlyRef, s.road.powerInvisibleRef, s.road.powerNOSRef, s.road.powerShieldRef },
            p => Assert.Equal("power_available", p.name));
        // Level 1 expects pools of three cars for types 1 and 2 and no type 3 pool; the
        // level-completion test sees that pool filled after the level ends.
        Assert.Equal(3, s.road.Cars1Array.Length);
        Assert.Equal(3, s.road.Cars2Array.Length);
        Assert.Null(s.road.Cars3Array);
        Assert.NotNull(GameObject.Find("PlayPanel"));
        Game.Frames(100);
        // -1 is the idle value while the play panel waits; across these tests, 2 means running, 1
        // paused, 3 game over and 10 level complete.
        Assert.Equal(-1, roadmove.start_wait);
    }

    [Fact]
    public void PlayRunsTheRoad()
    {
        var s = Game.Running();
        Assert.Equal(2, roadmove.start_wait);
        Game.Frames(100);
        // Precision 0 compares the speeds rounded to whole numbers.
        Assert.Equal(120f, roadmove.currentSpeed, 0);
        Game.Until(() => roadmove.totalPatchesCover == 4);
        // No cars, and so no coins, before patch 4: the score is the patches' alone.
        Assert.Equal(12, roadmove.totalScoreSoFar);
        // Expects 4/30 ≈ 0.133 after 4 patches, and the marker above (177 − 240) / 240 + 0.0021 ≈
        // −0.2604.
        Assert.Equal(4 / 30f, GameObject.Find("LevelBar").transform.localScale.y, 3);
        Assert.True(GameObject.Find("LevelMarker").transform.position.y > (177 - 240f) / 240 + 0.0021f);
        // Gas is expected to be 6 at level 1; the level-completion test expects 8 at level 2.
        Assert.Equal(6, controllerScript.totalGasPoints);
        Game.Frames(300);
        Assert.Equal(250f, roadmove.currentSpeed);
        Assert.True(s.road.RoadPatch1.transform.position.z > s.road.maxPos);
    }

    [Fact]
    public void SteeringMovesTheCarAndTheBarrierScrapes()
    {
        var s = Game.Running();
        Game.Frames(300);
        Input.horizontal = 0.5f;
        Game.Frames(5);
        // x is expected to grow linearly with frames and input: 5 frames × 0.5 × 400 × 0.02 = 20.
        Assert.Equal(5 * 0.5f * 400 * 0.02f, CarPosition(s).x, 1);
        Game.Frames(30);
        // Thirty more frames at the same input would go far past 20, so x staying within 17–23
        // means the car is held at the barrier, slowed below 240 and showing a spark.
        Assert.InRange(CarPosition(s).x, 17f, 23f);
        Assert.True(roadmove.currentSpeed < 240);
        Assert.NotNull(GameObject.Find("spark"));
        Input.horizontal = 0;
        // With horizontal input at zero, tilt steers through the same factor: 5 × 0.2 × 400 × 0.02
        // = 8 units to the left.
        Input.acceleration = new Vector3(-0.2f, 0, 0);
        var x = CarPosition(s).x;
        Game.Frames(5);
        Assert.Equal(x - 5 * 0.2f * 400 * 0.02f, CarPosition(s).x, 1);
    }

    [Fact]
    public void JumpAndPowerJumpLiftTheCarAndLand()
    {
        var s = Game.Running();
        // Both buttons run the same checks, the second only after the first has landed, so a
        // landed car must be able to jump again.
        foreach (var button in new[] { "Jump", "PowerJump" })
        {
            Game.Click(button);
            Game.Until(() => CarPosition(s).y > 62, 100);
            Assert.True(carLaneChange.carJumpInProgress);
            Game.Until(() => !carLaneChange.carJumpInProgress, 300);
            // Landing is judged against the starting height of about 54.44 that the restart test
            // checks.
            Assert.True(CarPosition(s).y < 54.8f);
            Assert.False(carLaneChange.carJumpTopReached);
        }
    }

    [Fact]
    public void TrafficComesAndCrashesHurtFromBehindAndHealFromTheSide()
    {
        var s = Game.Running();
        Game.Until(() => roadmove.TotalCarsCount > 0);
        Assert.True(roadmove.totalPatchesCover > 4);
        // A placed car may come from pool 1 or pool 2, so the active cars of pool 2 are used when
        // pool 1 has none.
        var placed = Array.FindAll(s.road.Cars1Array, c => c.active);
        placed = placed.Length > 0 ? placed : Array.FindAll(s.road.Cars2Array, c => c.active);
        var z = placed[0].transform.position.z;
        Assert.True(z > CarPosition(s).z);
        Game.Frames(10);
        // An enemy car starts ahead of the player and moves toward it, so its z falls.
        Assert.True(placed[0].transform.position.z < z);

        // A full pool hands the car to the next loaded type; with every loaded pool full, none is placed.
        s = Game.Running(3);
        var spot = new Vector3(0, roadmove.spawnPositiony, 500);
        foreach (var c in s.road.Cars1Array)
            c.tag = "car1_unavailable";
        s.road.RePossitionCar(1, spot);
        Assert.Equal(spot, Array.Find(s.road.Cars2Array, c => c.active).transform.position);
        foreach (var c in s.road.Cars2Array)
            c.tag = "car2_unavailable";
        s.road.RePossitionCar(2, spot);
        // With both loaded pools marked and no type 3 pool at level 1, the type 2 request places
        // nothing and the count stays at the one car placed before.
        Assert.Equal(1, roadmove.TotalCarsCount);

        s = Game.Running(2);
        Game.Frames(180);
        // Same lane, 9.4 ahead: one frame later the player's car runs into it from behind.
        var car = Game.PlaceCar(s, 0, CarPosition(s).z + 9.4f);
        var speed = roadmove.currentSpeed;
        var health = LevelDetails.Health;
        Game.Frames(1);
        // Speed is divided by 1.5, then 1.2 is added within the frame, so 150 becomes 101.2.
        Assert.Equal(speed / 1.5f + 1.2f, roadmove.currentSpeed, 1);
        // Health drops by 20 × (speed / 1.5) / maxSpeed; with a speed of 150 and a maxSpeed of 250
        // that is 20 × 100 / 250 = 8.
        Assert.Equal(health - 20 * speed / 1.5f / roadmove.maxSpeed, LevelDetails.Health, 1);
        Assert.Equal("eCarInHitting", car.name);
        Assert.True(cameraShake.doShake);
        var blood = GameObject.Find("After_SpriteBlood").GetComponent<UIWidget>();
        Assert.True(blood.alpha > 0.9f);
        Game.Frames(110);
        Assert.Equal(0f, blood.alpha);

        LevelDetails.Health = 90;
        // A car beside the player at x 4.4 and the same z is a side contact, which is expected to
        // raise health from 90 to 100.
        Game.PlaceCar(s, 4.4f, CarPosition(s).z);
        Game.Frames(1);
        Assert.Equal(100f, LevelDetails.Health);
    }

    [Fact]
    public void ACoinInTheLaneIsCollected()
    {
        var s = Game.Running();
        Game.Frames(50);
        var coin = s.road.CoinsArray[0];
        // Renaming the coin and moving it 20 ahead in the lane puts it on the road; its name
        // turning back to coin_available marks the pickup.
        coin.name = "coin_unavailable";
        coin.transform.position = new Vector3(0, roadmove.spawnPositiony + 2, CarPosition(s).z + 20);
        // Taking away 3 points per patch leaves coin points only, so a single coin is expected to
        // be worth 2.
        var score = roadmove.totalScoreSoFar - 3 * roadmove.totalPatchesCover;
        Game.Until(() => coin.name == "coin_available", 100);
        Assert.Equal(score + 2, roadmove.totalScoreSoFar - 3 * roadmove.totalPatchesCover);
        // A collected coin is parked 203 above the spawn height, off the road.
        Assert.Equal(roadmove.spawnPositiony + 203, coin.transform.position.y);
    }

    [Fact]
    public void APlacedPowerUpReachesTheCarAndAddsItsCharge()
    {
        var s = Game.Running();
        Game.Frames(50);
        // Starting the charge at zero means the assert shows exactly one charge added.
        PlayerRepository.NOS_POWER_COUNT = 0;
        // The first argument is x, with 0 the car's lane and 14 the next one; the third picks the
        // power, here 4 for NOS and 2 for Fly, going by the refs the test then checks.
        s.road.PossitionPowers(0, CarPosition(s).z + 30, 4);
        var z = s.road.powerNOSRef.transform.position.z;
        Game.Frames(1);
        Assert.True(s.road.powerNOSRef.transform.position.z < z);
        Game.Until(() => s.road.powerNOSRef.name == "power_available", 100);
        Assert.Equal(1, PlayerRepository.NOS_POWER_COUNT);
        // After a pickup, no power is in action and the object is deactivated.
        Assert.Equal(0, roadmove.currentPowerInAction);
        Assert.False(s.road.powerNOSRef.active);

        // One in the next lane passes the car and goes back to the pool; then another is placed.
        PlayerRepository.FLY_POWER_COUNT = 0;
        s.road.PossitionPowers(14, CarPosition(s).z + 30, 2);
        Game.Until(() => s.road.powerFlyRef.name == "power_available", 200);
        Assert.Equal(0, PlayerRepository.FLY_POWER_COUNT);
        Assert.Equal(0, roadmove.currentPowerInAction);
        roadmove.totalPatchesCover = 21;
        // With patches forced to 21, DisplayCarOrPower at z 500 is expected to set a power in
        // action.
        s.road.DisplayCarOrPower(new Vector3(0, 0, 500));
        Assert.NotEqual(0, roadmove.currentPowerInAction);
    }

    [Fact]
    public void PowerButtonsSpendAChargeAndLastTheDuration()
    {
        var s = Game.Loaded();
        PlayerRepository.NOS_POWER_COUNT = 1;
        Game.Click("NOS");
        // Before Play is pressed, a NOS click does nothing even when a charge is held.
        Assert.False(controllerScript.powernos);
        Game.Click("Play");
        Game.Frames(300);
        PlayerRepository.NOS_POWER_COUNT = 0;
        Game.Click("NOS");
        Assert.False(controllerScript.powernos);

        PlayerRepository.NOS_POWER_COUNT = 1;
        Game.Click("NOS");
        Assert.Equal(0, PlayerRepository.NOS_POWER_COUNT);
        Assert.NotNull(GameObject.Find("NOSEffect"));
        Game.Frames(50);
        // Under NOS, maxSpeed is expected to be 350 and the speed above 300.
        Assert.Equal(350f, roadmove.maxSpeed);
        Assert.True(roadmove.currentSpeed > 300);
        Game.Until(() => !controllerScript.powernos, 300);
        Assert.Null(GameObject.Find("NOSEffect"));
        Assert.False(controllerScript.fullMeter);

        s = Game.Running();
        PlayerRepository.FLY_POWER_COUNT = 1;
        Game.Click("Fly");
        Game.Frames(100);
        Assert.InRange(CarPosition(s).y, 65.4f, 66.2f);
        // While flying, the car holds at about y 65.4–66.2 with downcol off; downcol comes back
        // one frame after the power ends.
        Assert.False(s.road.downcol.active);
        Game.Until(() => !controllerScript.powerfly, 300);
        Game.Frames(1);
        Assert.True(s.road.downcol.active);

        s = Game.Running();
        PlayerRepository.INVISIBLE_POWER_COUNT = 1;
        Game.Click("Hide");
        var view = s.road.ourcarView.renderer;
        var shown = 0;
        // Counting the frames the renderer is on over 20 frames; between 5 and 15 means the car
        // blinks rather than staying shown or hidden.
        for (var i = 0; i < 20; i++, Game.Frames(1))
            shown += view.enabled ? 1 : 0;
        Assert.InRange(shown, 5, 15);
        Assert.False(s.road.backCol.active);
        Game.Until(() => !controllerScript.powerhide, 300);

        s = Game.Running();
        Game.Frames(120);
        PlayerRepository.SHIELD_POWER_COUNT = 1;
        Game.Click("Destroy");
        Assert.True(controllerScript.powerdestroy);
        // The same rear-end placement as the crash test, but under destroy it costs no health and
        // knocks the car forward and up.
        var car = Game.PlaceCar(s, 0, CarPosition(s).z + 9.4f);
        var health = LevelDetails.Health;
        Game.Frames(1);
        Assert.Equal(health, LevelDetails.Health);
        Assert.True(car.rigidbody.velocity.z > 0 && car.rigidbody.velocity.y > 0);
        Game.Until(() => !controllerScript.powerdestroy, 300);
        Assert.Null(GameObject.Find("DestroyEffect"));
    }

    [Fact]
    public void TheHudFollowsClockScoreAndHealth()
    {
        Game.Running();
        var clock = GameObject.Find("LabelTime");
        Assert.Equal("30 sec", clock.GetComponent<UILabel>().text);
        Game.Frames(52);
        // About 50 frames make one clock second: 52 frames take 30 to 29.
        Assert.Equal("29 sec", clock.GetComponent<UILabel>().text);
        Assert.Equal(97f, LevelDetails.Health);
        // The health bar scales as health / 100, so 97 gives 0.97.
        Assert.Equal(0.97f, GameObject.Find("HealthBar").transform.localScale.y, 3);
        Assert.Equal(roadmove.totalScoreSoFar.ToString(), GameObject.Find("LabelScore").GetComponent<UILabel>().text);
        timeshow.currentPassedTime = 10;
        Game.Frames(100);
        // Starting from 10, 100 frames take the clock down about 2 seconds to 8, where it tints
        // and plays a sound.
        Assert.Equal("8 sec", clock.GetComponent<UILabel>().text);
        Assert.True(clock.GetComponent<TweenColor>().enabled);
        Assert.True(clock.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CoveringAllPatchesCompletesTheLevel()
    {
        var s = Game.Running();
        // Forcing 22 covered patches ends the level; the scene is then frozen with timeScale
        // 0.0001 while panel F shows.
        roadmove.totalPatchesCover = 22;
        Game.Until(() => roadmove.start_wait == 10);
        Assert.Equal(2, roadmove.currentLevel);
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Equal("2", GameObject.Find("LevelCount").GetComponent<UILabel>().text);
        Assert.Equal(8, controllerScript.totalGasPoints);
        Assert.NotNull(GameObject.Find("F"));
        Game.Frames(1);
        Assert.Equal(3, s.road.Cars3Array.Length);
        Game.Click("Continue");
        Game.Frames(2);
        Assert.Equal(2, roadmove.start_wait);
        Assert.Equal(1f, Time.timeScale);
        // Level 2 expects 35 patches to cover and panel S in place of F.
        Assert.Equal(35, LevelDetails.patchesToCover);
        Assert.Null(GameObject.Find("F"));
        Assert.NotNull(GameObject.Find("S"));
    }

    [Fact]
    public void TheClockOrHealthRunningOutEndsTheGame()
    {
        Game.Running();
        LevelDetails.Health = 2;
        // Health of 2 drains to zero within 60 frames, giving game over with the speed at 0.
        Game.Until(() => roadmove.start_wait == 3, 60);
        Assert.Equal(0f, LevelDetails.Health);
        Assert.Equal(0f, roadmove.currentSpeed);
        Game.Frames(95);
        // The game over panel is expected to appear between 95 and 105 frames after the game ends.
        Assert.Null(GameObject.Find("GameOverPanel"));
        Game.Frames(10);
        Assert.NotNull(GameObject.Find("GameOverPanel"));
        Game.Click("Play");
        Game.Frames(1);
        Assert.Null(GameObject.Find("GameOverPanel"));
        Assert.Equal(2, roadmove.start_wait);

        Game.Running();
        timeshow.currentPassedTime = 1;
        // Here the clock runs out first, so health is still above zero.
        Game.Until(() => roadmove.start_wait == 3, 60);
        Assert.Equal("0 sec", GameObject.Find("LabelTime").GetComponent<UILabel>().text);
        Assert.True(LevelDetails.Health > 0);
    }

    [Fact]
    public void PauseHoldsTheRunAndResumeGoesOn()
    {
        Game.Running();
        Game.Frames(100);
        Game.Click("Pause");
        Game.Frames(1);
        var speed = roadmove.currentSpeed;
        var patches = roadmove.totalPatchesCover;
        Game.Frames(200);
        Assert.Equal(1, roadmove.start_wait);
        // While paused, speed and covered patches stay unchanged for 200 frames.
        Assert.Equal(speed, roadmove.currentSpeed);
        Assert.Equal(patches, roadmove.totalPatchesCover);
        Game.Click("Resume");
        Game.Frames(100);
        Assert.Equal(2, roadmove.start_wait);
        Assert.True(roadmove.currentSpeed > speed);
    }

    [Fact]
    public void RestartPutsTheRunBack()
    {
        var s = Game.Running();
        // A slight steer moves the car's x off 0, so the restart's return of x to 0 can be seen.
        Input.horizontal = 0.2f;
        Game.Until(() => roadmove.TotalCarsCount > 0 && roadmove.totalPatchesCover > 8);
        Input.horizontal = 0;
        // The texture scale is changed here so the restart's reset to 100 can be seen.
        s.road.rdMaterial.mainTextureScale = new Vector2(1, 1);
        Game.Click("Restart");
        Game.Frames(1);
        Assert.Equal(1, roadmove.currentLevel);
        Assert.Equal(0, roadmove.totalScoreSoFar);
        Assert.Equal(100f, LevelDetails.Health);
        Assert.Equal("30 sec", GameObject.Find("LabelTime").GetComponent<UILabel>().text);
        Assert.Equal(0f, GameObject.Find("LevelBar").transform.localScale.y);
        Assert.Equal((0, 54.43592f, -126.8261f), (CarPosition(s).x, CarPosition(s).y, CarPosition(s).z));
        Assert.All(s.road.CoinsArray, c => Assert.Equal("coin_available", c.name));
        Assert.Equal(100f, s.road.rdMaterial.mainTextureScale.x);
        Assert.Equal(354f, s.directionalLight.transform.eulerAngles.y, 2);
        Game.Click("Play");
        Game.Frames(2);
        // Cars come back only after Play: none are placed yet, every pool-1 car is tagged
        // available and the reset flag is cleared.
        Assert.Equal(0, roadmove.TotalCarsCount);
        Assert.All(s.road.Cars1Array, c => Assert.Equal("car1_available", c.tag));
        Assert.False(controllerScript.reset);
    }

    [Fact]
    public void ContinueSpendsGasAndRefills()
    {
        Game.Running();
        Game.Frames(100);
        var gas = controllerScript.totalGasPoints;
        LevelDetails.Health = 0;
        Game.Click("Continue");
        // With health at 0, Continue spends no gas.
        Assert.Equal(gas, controllerScript.totalGasPoints);
        LevelDetails.Health = 40;
        timeshow.currentPassedTime = 5;
        Game.Click("Continue");
        // With health above 0, Continue spends one gas and refills health to 100 and the clock to
        // 30.
        Assert.Equal(gas - 1, controllerScript.totalGasPoints);
        Assert.Equal(100f, LevelDetails.Health);
        Assert.Equal(30f, timeshow.currentPassedTime);
        // Below 0 gas nothing is refilled and gas is held at 0.
        controllerScript.totalGasPoints = 0;
        LevelDetails.Health = 40;
        Game.Click("Continue");
        Assert.Equal(0, controllerScript.totalGasPoints);
        Assert.Equal(40f, LevelDetails.Health);
    }

    [Fact]
    public void ScoresAndTutorialsOpenTheirPanelsAndQuitEndsTheHost()
    {
        Game.Loaded();
        Game.Click("Scores");
        Game.Click("Tutorials");
        Game.Frames(1);
        Assert.NotNull(GameObject.Find("ScoresPanel"));
        Assert.NotNull(GameObject.Find("TutorialsPanel"));

        Application.hasQuit = false;
        var output = new StringWriter();
        // Program.Main reads its commands from standard input and writes to standard output, so
        // both are redirected to strings; the argument "5" goes to it along with the commands.
        Console.SetOut(output);
        Console.SetIn(new StringReader("frames 400\nclick Play\nnonsense\nclick Quit\nframes 1\nstatus\n"));
        Program.Main(new[] { "5" });
        // Puts standard output back, auto-flushed, so later writes are not captured by the
        // StringWriter.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        // Trim drops the final newline, so Split leaves no empty last entry.
        var lines = output.ToString().Trim().Split('\n');
        // Six lines for six commands: the third reports the unknown command, and the last, from
        // status, starts with the wait value 2.
        Assert.Equal(6, lines.Length);
        Assert.Contains("unknown command", lines[2]);
        Assert.StartsWith("wait 2 ", lines[5]);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TheCameraKeepsItsAspectShakesAndMovesBack()
    {
        var s = Game.Running();
        // 1.6666666 is 5 / 3.
        Assert.Equal(1.6666666f, s.camera.GetComponent<Camera>().aspect);
        cameraShake.doShake = true;
        Game.Frames(3);
        // Three frames into a forced shake, the camera's x is expected at 0.9; once the shake ends
        // it settles within ±1.3.
        Assert.Equal(0.9f, s.camera.transform.position.x, 3);
        Game.Until(() => !cameraShake.doShake, 200);
        Assert.InRange(s.camera.transform.position.x, -1.3f, 1.3f);
        // The message name is sent exactly as it stands; 161 frames later the camera is expected
        // at that exact local position.
        s.camera.SendMessage("MoveBackk");
        Game.Frames(161);
        var at = s.camera.transform.localPosition;
        Assert.Equal((-0.3906803f, 74.21014f, -150.7445f), (at.x, at.y, at.z));
    }

    [Fact]
    public void PlayScriptMapsTheScreenToTheWorld()
    {
        Game.Loaded();
        // Screen x 600 is expected to map to a world x of about 0.798.
        Assert.Equal(0.798f, GameObject.Find("Play").GetComponent<playScript>().ScreenToWorldX(600), 3);
    }
}
