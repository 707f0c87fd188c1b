/*
 * Shared base for the game's xUnit tests. Its constructor clears the recorded playing sounds, the
 * SDK's paid keys and its reward flag, so purchases and rewards from one test never carry into the
 * next. Its static helpers boot scenes, wait for a scene load, start a round at a chosen level and
 * mode, and drive the bus to its stops. Tests run one at a time because they all share the
 * engine's static state and the game singletons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh on the engine stand-in, with the start's scenes.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one.
    /// </summary>
    protected GameTest()
    {
        MasterAudio.playing.Clear();
        ZallalinSDK.Instance().paidKeys.Clear();
        ZallalinSDK.Instance().rewardWatched = false;
    }

    protected static Main Data { get { return Main.Sington(); } }

    protected static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Scenes.Run(0.1f);
    }

    protected static bool Reaches(string scene)
    {
        // Returns false if the scene is not loaded within the bound of 10 given to RunUntil.
        return Scenes.RunUntil(() => Application.loadedLevelName == scene, 10);
    }

    protected static bool Exists(string name)
    {
        return Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
    }

    protected static CarParkGameRule Round(int level = 1, bool freeMode = false)
    {
        // Boots Garage and sets the level and the free-mode preference before loading. It then
        // waits until the rule exists and the user's car accepts control, so the returned rule is
        // ready to drive.
        Scenes.Boot("Garage");
        Data.GetUserData().nowlevel = level;
        PlayerPrefs.SetInt(ModeInfo.GetSington().IsFreeMode, freeMode ? 1 : 0);
        CarParkGameRule.LoadCurrentLevel();
        Scenes.RunUntil(() => CarParkGameRule.instanse != null && CarParkGameRule.instanse.userCar != null && CarParkGameRule.instanse.userCar.canControl);
        return CarParkGameRule.instanse;
    }

    /// <summary>
    /// Parks at the active stop and waits until its passengers are on board.
    /// </summary>
    protected static void Board(CarParkGameRule rule)
    {
        // Indexes the stop list by currentAreaPos, so this must be called only while missions
        // remain.
        BusParkMission stop = rule.levelCreator.motorGetOnAreaList[rule.currentAreaPos];
        Scenes.DriveTo(stop.transform);
        // The stop compares equal to null once it is destroyed, which marks boarding as done.
        // Waiting for canControl as well lets the next call drive at once.
        Assert.True(Scenes.RunUntil(() => stop == null && rule.userCar.canControl));
    }

    protected static void BoardAll(CarParkGameRule rule)
    {
        // Board asserts that its wait succeeds, so a stop that never clears ends the test instead
        // of looping.
        while (rule.missionCount > 0)
        {
            Board(rule);
        }
    }
}
