// The game's start: plays as a player would, from the cover through level 1 to the win screen,
// and prints what the game shows on the way.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Prefixes each line with the name of the loaded scene, so every report shows which scene it
    /// came from.
    /// </summary>
    static void Show(string what)
    {
        Console.WriteLine("[" + Application.loadedLevelName + "] " + what);
    }

    /// <summary>
    /// Returns 0 once the winOverButton tween shows and 1 if it does not within RunUntil's default
    /// 60 seconds. The waits before that ignore their result and carry on even after a timeout.
    /// </summary>
    public static int Main()
    {
        Scenes.Boot();
        Scenes.Run(1);
        Cover cover = Scenes.Find<Cover>();
        Show("stars " + cover.nowStar.text + cover.destStar.text + " for free mode");
        cover.OnPlayer();
        Scenes.RunUntil(() => Application.loadedLevelName == "Help");
        Show("help shown");
        Scenes.Find<HelpUI>().OnPlay();
        Scenes.RunUntil(() => Application.loadedLevelName == "LevelSelect");
        // Runs two frames before the level icons are counted, because t = 0 and t = 0.05 are both
        // below 0.1 - 0.001.
        Scenes.Run(0.1f);
        Show(UnityEngine.Object.FindObjectsOfType<LevelIcon>().Length + " levels, stars " + Scenes.Find<LevelSelect>().ShowNeedNum.text);
        UnityEngine.Object.FindObjectsOfType<LevelIcon>().First(icon => icon.level == 1).OnClick();
        Scenes.RunUntil(() => Application.loadedLevelName == "Garage");
        Show("money " + global::Main.Sington().GetUserData().money + ", start");
        CarParkGameRule.LoadCurrentLevel();
        Scenes.RunUntil(() => Application.loadedLevelName == "ingameDay");
        CarParkGameRule rule = Scenes.Find<CarParkGameRule>();
        Scenes.RunUntil(() => rule.userCar != null && rule.userCar.canControl);
        Show("level " + rule.level + ", time " + rule.uiCtrl.gameTimeText.text + ", best " + rule.uiCtrl.bestTime.text + ", passengers " + rule.uiCtrl.goodText.text);
        // The loop ends only when missionCount reaches zero. Each pass reads the stop at
        // currentAreaPos before moving the bus, so it always follows the rule's current stop.
        while (rule.missionCount > 0)
        {
            BusParkMission stop = rule.levelCreator.motorGetOnAreaList[rule.currentAreaPos];
            Scenes.Run(3);
            Scenes.DriveTo(stop.transform);
            // A destroyed stop compares equal to null through Unity's overloaded ==, so this waits
            // until the stop is removed and control returns to the bus.
            Scenes.RunUntil(() => stop == null && rule.userCar.canControl);
            Show("stop " + rule.currentAreaPos + " done, time " + rule.uiCtrl.gameTimeText.text + ", passengers " + rule.uiCtrl.goodText.text);
        }
        Scenes.Run(3);
        Scenes.DriveTo(rule.levelCreator.finalPoint.transform);
        if (!Scenes.RunUntil(() => Scenes.tweens["winOverButton"].isShow))
        {
            Show("no win screen");
            return 1;
        }
        CarParkUICtrl ui = rule.uiCtrl;
        Show("WIN: stars " + ui.starCountText.text + " (" + ui.starBonusText.text + "), passengers " + ui.goodCountText.text + " (" + ui.goodBonusText.text + "), time " + ui.timeCountText.text + ", total " + ui.totalBonus.text);
        Show("money " + global::Main.Sington().GetUserData().money + ", level 2 unlocked: " + global::Main.Sington().GetNowLevelData(2).isunlcok);
        return 0;
    }
}
