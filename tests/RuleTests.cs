/*
 * Checks game rules by setting static fields on roadmove and LevelDetails, calling one game method
 * or stepping frames, and then asserting the static results. Game.Loaded or Game.Running builds
 * the scene first, and Game.PlaceCar and Game.Frames stage cars and advance time. The state is
 * static and shared, so each case sets every field it reads before the call under test.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void GasPointsFollowProgressThresholds()
    {
        Game.Loaded();
        var bar = GameObject.Find("LevelBar").GetComponent<levelBar>();
        // With 100 patches to cover, totalPatchesCover equals the percent in the table. Gas falls
        // by one about every 12.5 percent: 0 gives 8, 1 to 12 give 7, 13 gives 6, and 89 gives 0.
        LevelDetails.patchesToCover = 100;
        foreach (var (percent, gas) in new[] { (0, 8), (1, 7), (12, 7), (13, 6), (25, 6), (26, 5), (38, 5), (39, 4),
                     (50, 4), (51, 3), (63, 3), (64, 2), (75, 2), (76, 1), (88, 1), (89, 0) })
        {
            roadmove.totalPatchesCover = percent;
            bar.calculateGasLogic();
            Assert.Equal(gas, controllerScript.totalGasPoints);
        }
    }

    [Fact]
    public void EachLevelHasItsDetailsAndAsksForItsCarPool()
    {
        Game.Loaded();
        foreach (var (level, patches, after, single, speed, chunk) in new[] { (1, 30, 2, 60, 250f, 0), (2, 35, 2, 50, 270f, 2),
                     (3, 40, 1, 40, 290f, 3), (4, 45, 1, 30, 310f, 4), (5, 45, 1, 30, 310f, 0) })
        {
            // Clears the chunk flags, sets the finish flag and zeroes NOS gifts, so the asserts
            // below can only pass if SetLevelDetails sets these values itself.
            roadmove.decodeSecondChunk = roadmove.decodeThirdChunk = roadmove.decodeFourthChunk = false;
            roadmove.isFinishTextureRemoved = true;
            LevelDetails.nosPowerGifts = 0;
            roadmove.currentLevel = level;
            LevelDetails.SetLevelDetails();
            // NOS top speed is always the level speed plus 100, so level 2 gives 270 and 370, and
            // each level grants one NOS gift.
            Assert.Equal((level, patches, after, single, speed, speed + 100, 1), (LevelDetails.LevelCount, LevelDetails.patchesToCover,
                LevelDetails.createCarsAfterCoveringPathches, LevelDetails.singleCarProbablity, LevelDetails.maxSpeed2,
                LevelDetails.nosMaxSpeed, LevelDetails.nosPowerGifts));
            Assert.Equal((chunk == 2, chunk == 3, chunk == 4), (roadmove.decodeSecondChunk, roadmove.decodeThirdChunk, roadmove.decodeFourthChunk));
            Assert.False(roadmove.isFinishTextureRemoved);
        }
    }

    [Fact]
    public void NewCarsSplitByChanceAndStopAtTheLevelsCap()
    {
        GameScene s = null;
        // A single chance of 100 adds one car and a double chance of 100 adds two. With both at
        // zero, three cars are added.
        foreach (var (single, doublee, added) in new[] { (100, 0, 1), (0, 100, 2), (0, 0, 3) })
        {
            // A fresh running scene for each case, so the count starts from that scene's own cars.
            s = Game.Running();
            var count = roadmove.TotalCarsCount;
            (LevelDetails.singleCarProbablity, LevelDetails.doubleeCarProbablity) = (single, doublee);
            s.road.addNewCar();
            Assert.Equal(count + added, roadmove.TotalCarsCount);
        }
        // Each count is left unchanged, so the add is refused. This fits a cap of 6 on level 1: 5
        // + 2 and 4 + 3 both exceed it. Levels 2 and 3 stop at 9 and 12.
        foreach (var (level, count, add) in new[] { (1, 6, (Action)s.road.addSingleCar), (1, 5, s.road.addDoubleCars),
                     (1, 4, s.road.addTrippleCars), (2, 9, s.road.addSingleCar), (3, 12, s.road.addSingleCar) })
        {
            roadmove.currentLevel = level;
            roadmove.TotalCarsCount = count;
            add();
            Assert.Equal(count, roadmove.TotalCarsCount);
        }
    }

    [Fact]
    public void OnlyOnePowerUpIsOnTheRoadAtATime()
    {
        var s = Game.Running();
        // At 21 patches the first call places the destroyer power and marks it in use. The second
        // call adds no power while one is in action.
        roadmove.totalPatchesCover = 21;
        s.road.DisplayCarOrPower(new Vector3(0, 0, 500));
        Assert.Equal(1, roadmove.currentPowerInAction);
        Assert.Equal("power_unavailable", s.road.powerDestryerRef.name);
        Assert.Equal(0, LevelDetails.destryerPowerGifts);
        s.road.DisplayCarOrPower(new Vector3(0, 0, 500));
        Assert.Equal(1, roadmove.powerCreationCounter);
        Assert.Equal("power_available", s.road.powerFlyRef.name);
    }

    [Fact]
    public void ACoinRowNeedsFourFreeCoins()
    {
        var s = Game.Running();
        int InPlay() => Array.FindAll(s.road.CoinsArray, c => c.name == "coin_unavailable").Length;
        // With 11 coins in use, PossitionCoins places nothing.
        for (var i = 0; i < 11; i++)
            s.road.CoinsArray[i].name = "coin_unavailable";
        s.road.PossitionCoins(0);
        Assert.Equal(11, InPlay());
        // Freeing index 10 lets a row of four be placed: 10 + 4 gives 14 in play, and the row sits
        // 2 above the spawn height.
        s.road.CoinsArray[10].name = "coin_available";
        s.road.PossitionCoins(0);
        Assert.Equal(14, InPlay());
        Assert.Equal(roadmove.spawnPositiony + 2, s.road.CoinsArray[13].transform.position.y);
    }

    [Fact]
    public void CarsAreRecycledPastTheLimitsAndAfterTimeUnderPhysics()
    {
        var s = Game.Running();
        roadmove.currentSpeed = 250;
        // A car just past the front limit, or 5 past the back limit, is recycled within one frame
        // and its tag and count are reset.
        foreach (var z in new[] { roadmove.frontLimit + 0.5f, roadmove.backLimit + 5 })
        {
            var car = Game.PlaceCar(s, 14, z);
            Game.Frames(1);
            Assert.False(car.active);
            Assert.Equal("car1_available", car.tag);
            Assert.Equal(0, roadmove.TotalCarsCount);
        }
        // Knocked high and fast enough to stay inside the limits: recycled after 2.4 s.
        var knocked = Game.PlaceCar(s, 14, -140);
        knocked.name = "eCarInHitting";
        knocked.transform.position = new Vector3(14, 80, -140);
        knocked.rigidbody.velocity = new Vector3(0, 0, 550);
        // Active after 118 frames and gone after 122, so the 2.4 s delay falls between them. Its
        // name returns to eCar.
        Game.Frames(118);
        Assert.True(knocked.active);
        Game.Frames(4);
        Assert.False(knocked.active);
        Assert.Equal("eCar", knocked.name);
    }

    [Fact]
    public void ACrashThatTakesTheLastHealthEndsTheGame()
    {
        var s = Game.Running();
        Game.Frames(120);
        // With health at 5, a car 9.4 ahead in lane 0 hits within one frame. Health and speed drop
        // to zero, start_wait becomes 3, and the blood sprite's alpha is 0.
        LevelDetails.Health = 5;
        Game.PlaceCar(s, 0, s.car.transform.position.z + 9.4f);
        Game.Frames(1);
        Assert.Equal(3, roadmove.start_wait);
        Assert.Equal(0f, LevelDetails.Health);
        Assert.Equal(0f, roadmove.currentSpeed);
        Assert.Equal(0f, GameObject.Find("After_SpriteBlood").GetComponent<UIWidget>().alpha);
    }
}
