/*
 * Plays whole rounds of the bus game through the base Round helper. It covers boarding at stops,
 * the clock, finishing and its pay, failing on time, pause, cameras, the end-of-round buttons,
 * free mode, and getting in and out of a vehicle. Each test drives the car with Scenes.DriveTo and
 * advances time with Scenes.Run or RunUntil. It then reads the rule's UI texts, the named tweens
 * and the playing-sound list. Level 1 has three stops of three passengers each, and most of the
 * expected numbers follow from that.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>
    /// Every stop must be boarded first so the final point is active. The helper returns once the
    /// winOverButton tween shows.
    /// </summary>
    static void Finish(CarParkGameRule rule)
    {
        Scenes.DriveTo(rule.levelCreator.finalPoint.transform);
        Assert.True(Scenes.RunUntil(() => Scenes.tweens["winOverButton"].isShow));
    }

    [Fact]
    public void ALevelStartsWithItsLayoutPassengersClockAndTips()
    {
        CarParkGameRule rule = Round();
        LevelCreator level = rule.levelCreator;
        Assert.Equal(3, level.motorGetOnAreaList.Count);
        Assert.True(level.motorGetOnAreaList[0].gameObject.activeSelf);
        Assert.False(level.motorGetOnAreaList[1].gameObject.activeSelf);
        Assert.False(level.finalPoint.activeSelf);
        // Three stops of three passengers give 9, shown as 0/9 before anyone boards.
        Assert.Equal(9, rule.GetTotalPeople());
        Assert.Equal("0/9", rule.uiCtrl.goodText.text);
        Assert.False(rule.uiCtrl.skipButton.gameObject.activeSelf);
        Assert.Equal(level.startPoint.transform.position, rule.userCar.transform.position);
        Assert.InRange(rule.time, 175f, 176f);
        Assert.Equal("01:00", rule.uiCtrl.bestTime.text);
        Assert.Equal("Camera1", rule.followCamera.currentCamera);
        Assert.Equal("InGame", MasterAudio.playlist);
        Assert.False(Exists("Tip1(Clone)"));
        // Tip1 appears only after about three seconds of play.
        Scenes.Run(3.1f);
        Assert.True(Exists("Tip1(Clone)"));
    }

    [Fact]
    public void ParkingAtTheStopBoardsItsPassengersWithTheClockStopped()
    {
        CarParkGameRule rule = Round();
        BusParkMission stop = rule.levelCreator.motorGetOnAreaList[0];
        Scenes.DriveTo(stop.transform);
        // After 1.5 s parked, the stop is the current mission with three passengers coming in. The
        // camera has switched to Camera2, the skip button shows, and the door is open with its
        // sound playing.
        Scenes.Run(1.5f);
        float time = rule.time;
        Assert.Same(stop, rule.currentParkingMission);
        Assert.Equal(3, rule.busRoadInfo.currentGetInList.Count);
        Assert.Equal("Camera2", rule.followCamera.currentCamera);
        Assert.True(rule.uiCtrl.skipButton.gameObject.activeSelf);
        Assert.True(Scenes.tweens["OpenBusDoor"].isShow);
        Assert.Contains("dooropen", MasterAudio.playing);
        Assert.True(Scenes.RunUntil(() => stop == null));
        Assert.False(Scenes.tweens["OpenBusDoor"].isShow);
        Assert.DoesNotContain("dooropen", MasterAudio.playing);
        // The clock does not move while passengers board: the time read at 1.5 s still holds once
        // the stop is gone.
        Assert.Equal(time, rule.time);
        Assert.Equal("3/9", rule.uiCtrl.goodText.text);
        // The three who boarded are also recorded in getOffList, and the next stop switches on.
        Assert.Equal(3, rule.busRoadInfo.getOffList.Count);
        Assert.True(rule.levelCreator.motorGetOnAreaList[1].gameObject.activeSelf);
        // Tip2 may already be showing, or it appears within 3 more.
        Assert.True(Exists("Tip2(Clone)") || Scenes.RunUntil(() => Exists("Tip2(Clone)"), 3));
    }

    [Fact]
    public void TheSkipButtonEndsTheWalkAtOnce()
    {
        CarParkGameRule rule = Round();
        BusParkMission stop = rule.levelCreator.motorGetOnAreaList[0];
        Scenes.DriveTo(stop.transform);
        Scenes.Run(1.1f);
        // Skipping at 1.1 s hides the button at once, and the stop is gone within 0.7 s with all
        // three passengers counted.
        rule.OnSkipButtonClick();
        Assert.False(rule.uiCtrl.skipButton.gameObject.activeSelf);
        Scenes.Run(0.7f);
        Assert.True(stop == null);
        Assert.Equal("3/9", rule.uiCtrl.goodText.text);
    }

    [Fact]
    public void TheFinalPointOpensOnlyWhenNoStopIsLeft()
    {
        CarParkGameRule rule = Round();
        Board(rule);
        Board(rule);
        // After two of the three stops, missionCount is 1 and the final point stays off; the third
        // stop turns it on.
        Assert.Equal(1, rule.missionCount);
        Assert.False(rule.levelCreator.finalPoint.activeSelf);
        Board(rule);
        Assert.True(rule.levelCreator.finalPoint.activeSelf);
    }

    [Fact]
    public void WithoutAFinalPointTheRoundIsWonTwoSecondsAfterTheLastStop()
    {
        // In level 3 with the final point removed, the win comes between 1.9 and 2.1 seconds after
        // the last stop.
        CarParkGameRule rule = Round(3);
        Object.DestroyImmediate(rule.levelCreator.finalPoint);
        BoardAll(rule);
        Scenes.Run(1.9f);
        Assert.False(rule.iswin);
        Scenes.Run(0.2f);
        Assert.True(rule.iswin);
    }

    [Fact]
    public void FinishingPaysTheStarsAndPassengersAndUnlocksTheNextLevel()
    {
        CarParkGameRule rule = Round();
        BoardAll(rule);
        Finish(rule);
        CarParkUICtrl ui = rule.uiCtrl;
        Assert.True(ui.win.activeSelf);
        Assert.True(Scenes.tweens["OpenBackDoor"].isShow);
        // Winning freezes time with timeScale 0.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Scenes.tweens["Star3"].isShow);
        Assert.Equal("x3", ui.starCountText.text);
        Assert.Equal("x9", ui.goodCountText.text);
        // With the full clock left, the round pays for 3 stars and 9 passengers as a bonus of
        // 90630, added to the starting 5000 cash. The level's stars are saved and level 2 unlocks.
        Assert.Equal("90630", ui.totalBonus.text);
        Assert.Equal(5000 + 90630, Data.GetUserData().money);
        Assert.Equal(3, Data.GetNowLevelData(1).nowStars);
        Assert.True(Data.GetNowLevelData(2).isunlcok);
        Assert.True(Scenes.tweens["ToBuyNewCar"].isShow);
        Assert.All(rule.peopleList, p => Assert.True(p.HasGetOff()));
    }

    [Fact]
    public void StarsComeFromTheRemainingTimeAndOnlyNewStarsPay()
    {
        CarParkGameRule rule = Round();
        Data.GetNowLevelData(1).nowStars = 1;
        BoardAll(rule);
        // With 50 seconds left the round earns 2 stars, so Star2 shows instead of Star3. With 1
        // star already held, only the one new star counts: it pays 210 and raises the saved count
        // to 2.
        rule.time = 50;
        Finish(rule);
        Assert.False(Scenes.tweens["Star3"].isShow);
        Assert.True(Scenes.tweens["Star2"].isShow);
        Assert.Equal("x1", rule.uiCtrl.starCountText.text);
        Assert.Equal("210", rule.uiCtrl.starBonusText.text);
        Assert.Equal(2, Data.GetNowLevelData(1).nowStars);
    }

    [Fact]
    public void TheClockRunningOutFailsTheRound()
    {
        CarParkGameRule rule = Round();
        // A clock of 0.02 runs out within 0.1 s. The round fails with the Time Out! text and its
        // sound, and the fail panel shows about a second later with time frozen.
        rule.time = 0.02f;
        Scenes.Run(0.1f);
        Assert.True(rule.isFail);
        Assert.Equal("Time Out!", rule.uiCtrl.infoText.text);
        Assert.Contains("TimeOut", MasterAudio.playing);
        Scenes.Run(1.1f);
        Assert.True(rule.uiCtrl.fail.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseFreezesTheClockAndTheControlsFollowTheSettings()
    {
        CarParkGameRule rule = Round();
        // While paused, a second of play leaves the clock unchanged. After HidePause it falls
        // again, and the controls are reread from the CtrlType preference, so ctrls[2] shows.
        rule.ShowPause();
        float time = rule.time;
        Scenes.Run(1);
        Assert.Equal(time, rule.time);
        Assert.True(rule.uiCtrl.pause.activeSelf);
        PlayerPrefs.SetInt("CtrlType", 2);
        rule.HidePause();
        Scenes.Run(1.1f);
        Assert.True(rule.time < time);
        Assert.False(rule.uiCtrl.pause.activeSelf);
        Assert.True(rule.uiCtrl.ctrls[2].activeSelf && !rule.uiCtrl.ctrls[0].activeSelf);

        // Two steps from Camera1 reach Camera4, which shows Firstbody, and a third wraps back to
        // Camera1, so the cycle holds three cameras.
        rule.CameraNextChange();
        rule.CameraNextChange();
        Assert.Equal("Camera4", rule.followCamera.currentCamera);
        Assert.True(rule.userCardrive.Firstbody.activeSelf);
        rule.CameraNextChange();
        Assert.Equal("Camera1", rule.followCamera.currentCamera);

        rule.userCar.Rigidbody.velocity = new Vector3(0, 0, 10);
        rule.time = 125.7f;
        // A single frame at 10 along z reads 36, that is 10 times 3.6. A time of 125.7 reads
        // 02:05: 2 minutes and 5 whole seconds, with the fraction dropped.
        Scenes.Run(Scenes.Frame);
        Assert.Equal("36", rule.uiCtrl.speedText.text);
        Assert.Equal("02:05", rule.uiCtrl.gameTimeText.text);
    }

    [Fact]
    public void PauseIsRefusedWhileBoarding()
    {
        CarParkGameRule rule = Round();
        Scenes.DriveTo(rule.levelCreator.motorGetOnAreaList[0].transform);
        // Once parked at the first stop, ShowPause leaves timeScale at 1 and camera changes are
        // ignored.
        Scenes.Run(0.1f);
        rule.ShowPause();
        Assert.Equal(1, Time.timeScale);
        rule.CameraNextChange();
        Assert.Equal(0, rule.nowCameraIndex);
    }

    [Fact]
    public void AfterARoundTheButtonsLeadOn()
    {
        CarParkGameRule rule = Round();
        // OnReset passes through Loading to the round scene ingameDay, and the new rule's
        // OnLevelSelect returns to Garage.
        rule.OnReset();
        Assert.True(Reaches("Loading"));
        Assert.True(Reaches("ingameDay"));
        Scenes.Find<CarParkGameRule>().OnLevelSelect();
        Assert.True(Reaches("Garage"));

        rule = Round();
        // OnNextLevel restores timeScale to 1 even from 0, advances nowlevel to 2 and goes to
        // Garage.
        TimeManager.scale = 0;
        rule.OnNextLevel();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Data.GetUserData().nowlevel);
        Assert.True(Reaches("Garage"));

        // Level 39 has no level 40 after it, so OnNextLevel keeps nowlevel at 39 and goes to Cover
        // instead.
        rule = Round(39);
        Assert.Null(Data.GetNowLevelData(40));
        rule.OnNextLevel();
        Assert.Equal(39, Data.GetUserData().nowlevel);
        Assert.True(Reaches("Cover"));
        Load("ingameDay");
        Scenes.Run(0.5f);
        // OnMenu also restores timeScale before going to Cover.
        Scenes.Find<CarParkGameRule>().OnMenu();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Reaches("Cover"));
    }

    [Fact]
    public void FreeModeDrawsRoutesOneAfterAnotherAndNeverTimesOut()
    {
        CarParkGameRule rule = Round(1, true);
        Assert.True(rule.isFreeMode);
        LevelCreator first = rule.levelCreator;
        BoardAll(rule);
        Assert.True(rule.levelCreator.finalPoint.activeSelf);
        Scenes.DriveTo(rule.levelCreator.finalPoint.transform);
        // In free mode, reaching the final point after every stop builds a new LevelCreator
        // instead of ending the round.
        Assert.True(Scenes.RunUntil(() => rule.levelCreator != first));
        // Money rises from 5000 to 15000 while the coin text shows 10000. The new route starts at
        // stop 0 with its final point off, and getOffList is empty after three seconds.
        Assert.Equal(15000, Data.GetUserData().money);
        Assert.Equal("10000", rule.currnetCoin.text);
        Assert.False(rule.levelCreator.finalPoint.activeSelf);
        Assert.Equal(0, rule.currentAreaPos);
        Scenes.Run(3);
        Assert.Empty(rule.busRoadInfo.getOffList);

        rule.time = 0;
        // In free mode a clock at 0 neither fails the round nor shows the fail panel.
        Scenes.Run(2);
        Assert.False(rule.isFail);
        Assert.False(rule.uiCtrl.fail.activeSelf);
    }

    [Fact]
    public void RidingAndLeavingAVehicleMoveThePlayerAndTheCamera()
    {
        CarParkGameRule rule = Round();
        GoUpTriger ride = Scenes.Find<GoUpTriger>();
        // V away from the vehicle leaves it unusable. After the player enters its trigger, V hides
        // the player between 0.5 and 1.1 seconds later, enables the vehicle and moves the camera
        // onto it.
        Engine.Press(KeyCode.V);
        Scenes.Run(1.1f);
        Assert.False(ride.car.GetComponent<VehicleController>().isCanUse);

        ride.SendMessage("OnTriggerEnter", rule.player.AddComponent<Collider>());
        Engine.Press(KeyCode.V);
        Scenes.Run(0.5f);
        Assert.True(rule.player.activeSelf);
        Scenes.Run(0.6f);
        Assert.False(rule.player.activeSelf);
        Assert.True(ride.car.GetComponent<VehicleController>().isCanUse);
        Assert.Same(ride.car.transform, rule.followCamera.target);

        // C leaves the vehicle: the player reappears at the trigger's position, here moved to (5,
        // 0, 5), and the camera follows the player again.
        ride.transform.position = new Vector3(5, 0, 5);
        Engine.Press(KeyCode.C);
        Scenes.Run(1.1f);
        Assert.True(rule.player.activeSelf);
        Assert.Equal(new Vector3(5, 0, 5), rule.player.transform.position);
        Assert.Same(rule.player.transform, rule.followCamera.target);
        Assert.False(ride.car.GetComponent<VehicleController>().isCanUse);
    }

    [Fact]
    public void TheOpeningCameraShowsTheThreeOutsideCamerasInTurn()
    {
        CarParkGameRule rule = Round();
        ChangeCamera opening = rule.changeCamera_Start;
        // The opening shot moves to SquareOutsidePoint0 within 0.6 s while aimed at
        // SquareOusideTarget, then to Point1 by 1.1 s and to Point2 by 2.1 s.
        opening.SmoothChangeToSquareOusideTargetCamera();
        Scenes.Run(0.6f);
        Assert.Equal("Camera_SquareOutsidePoint0", rule.followCamera.currentCamera);
        Assert.Same(opening.SquareOusideTarget, rule.followCamera.target);
        Scenes.Run(0.5f);
        Assert.Equal("Camera_SquareOutsidePoint1", rule.followCamera.currentCamera);
        Scenes.Run(1);
        Assert.Equal("Camera_SquareOutsidePoint2", rule.followCamera.currentCamera);
    }
}
