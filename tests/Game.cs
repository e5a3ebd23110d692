using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the host does: its scene, the engine's frames, clicks.</summary>
static class Game
{
    /// <summary>A new scene, seeded, after the loading phase.</summary>
    public static GameScene Loaded(int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        Input.horizontal = 0;
        Input.acceleration = Vector3.zero;
        Application.hasQuit = false;
        var scene = GameScene.Build();
        Frames(400);
        return scene;
    }

    /// <summary>A loaded scene with play pressed.</summary>
    public static GameScene Running(int seed = 1)
    {
        var scene = Loaded(seed);
        Click("Play");
        Frames(1);
        return scene;
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
            Engine.Frame();
    }

    public static void Click(string name) => Assert.True(GameScene.Click(name), name + " is not active");

    /// <summary>Runs frames until the condition holds, at most limit frames.</summary>
    public static void Until(System.Func<bool> condition, int limit = 1000)
    {
        for (var i = 0; i < limit && !condition(); i++)
            Engine.Frame();
        Assert.True(condition(), "not reached in " + limit + " frames");
    }

    /// <summary>An enemy car of the pool, placed and active as roadmove places one.</summary>
    public static GameObject PlaceCar(GameScene scene, float x, float z)
    {
        scene.road.RePossitionCar(1, new Vector3(x, roadmove.spawnPositiony, z));
        return System.Array.Find(scene.road.Cars1Array, c => c.tag == "car1_unavailable" && c.transform.position.z == z);
    }
}
