/*
 * Runs one round of the bus-parking game. Start builds a level (the saved level, or a random one
 * in free mode), spawns the player's bus at the level's start point, sets up each
 * VehicleDetailControl found in the scene and starts the race coroutine. After that,
 * NotificationCenter messages drive the round: ParkComplete, BusPeopleGoInOver and
 * CheckBusParkMissionComplete hand control back to the player and activate the next pickup area,
 * and once no missions remain they show the final point or call MissionComplete. Update runs the
 * countdown and triggers the time-out failure. Other components read the static instanse,
 * userCar.canControl and TimeManager.scale.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using GameDataEditor;
using Map;

/// <summary>
/// Awake publishes the single scene instance through instanse, so CarParkUICtrl and other
/// components can reach it without a reference.
/// </summary>
public class CarParkGameRule : MonoBehaviour
{
    #region test Properties
    public SmoothFollow followCamera;
    public GameObject player;
    public RCCCarControllerV2 userCar;

    public BusRoadInfo busRoadInfo;
    public string[] cameraList;
    public CarParkUICtrl uiCtrl;
    public int nowCameraIndex;
    public bool loadExcelData;
    public ChangeCamera changeCamera_Start;

    /// <summary>
    /// Reads the saved user level on every access. In free mode the loaded level is _nowLevel, so
    /// the two can differ.
    /// </summary>
    public int level { get { return Main.Sington().GetUserData().nowlevel; } }

    public enum GameState { starting, running, pause, stop }
    public GameState gameState;


    /// <summary>
    /// Recomputed on every read by scanning the pickup areas; see MissionLeftCount.
    /// </summary>
    public int missionCount { get { return MissionLeftCount(); } }

    public GameObject footballSpuare_Inside;
    public GameObject footballSpuare_Inside_Stars;
    public Transform[] startCameraPoint;
    public GameObject StartAnimtionObjects;
    public bool isFreeMode;
    public bool isFail;
    public bool iswin;

    //关卡
    public static CarParkGameRule instanse;
    public bool EditorLevel;
    public LevelCreator levelCreator;
    public int _nowLevel;
    public PeoplePrefabLoader levelPeoplePrefabLoader;
    public GameDataEditor.GDELevelDataData currentLevelData;
    public SpecialArea[] specialAreaList;
    public List<DancePeople> peopleList = new List<DancePeople>();
    /// <summary>
    /// Money paid at a win for each passenger on board, e.g. 3 passengers × 10000 gives 30000.
    /// </summary>
    public int goodRewardRation = 10000;
    public float specialAreaMaxDistance = 30f;
    public float specialAreaViewDuration = 1f;
    public bool enableOutSideParkingLotOpenDoor = true;

    public ParkingLotArrow parkingLotArrow;
    public ArrowPositionList arrowPositionList;

    public float speedScale = 1.5f;

    /// <summary>
    /// Seconds left on the countdown. The level data overwrites it when a level is built, and in an
    /// editor level it starts at 1 and counts up.
    /// </summary>
    public float time = 100f;

    public float hp = 3f;
    public VehicleDetailControl[] vehicleDetailControls;


    public float emptyBusDoorDuration = 2.5f;
    public float engineRmpSlotMaxDelataSpeed = 0.2f;

    public float vehicleSteeringWheelMoveSpeed = 30;
    /// <summary>
    /// Update caps reverse speed with this fraction of maxspeed.
    /// </summary>
    public float backwardSpeedMaxPercent = 0.5f;
    public float backwardEngineRpmPercent = 0.5f;

    /// <summary>
    /// Star time thresholds cached by DetactTime for the bestTime display.
    /// </summary>
    private float s1Time;
    private float s2Time;
    private float s3Time;

    public ShowDrive userCardrive;

    public bool decreaseTime = true;

    #endregion

    private void Awake()
    {
        instanse = this;
        // Screens wider than 2000 pixels are switched to 1280x768 fullscreen.
        if (Screen.width > 2000)
        {
            Screen.SetResolution(1280, 768, true);
        }
        isFreeMode = ModeInfo.GetSington().IsInFreeMode();
    }

    private void Start()
    {
        //（调：每局开始播放整数广告）
        try
        {
            ZallalinSDK.Instance().change_priority(1);
            ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        }
        catch
        {
            Debug.Log("ShowInterstisialAdmob Error");
        }

        // Each message name is also the name of a handler method below, so keep the two in step
        // when renaming.
        NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete_Final");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoOffOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "HitSomeThing");
        NotificationCenter.DefaultCenter.AddObserver(this, "RideCar");
        NotificationCenter.DefaultCenter.AddObserver(this, "UnRideCar");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshGoodCount");

        // The level has to exist before the bus spawns, because the spawn pose comes from
        // levelCreator.startPoint.
        if (ModeInfo.GetSington().IsInFreeMode())
        {
            EndlessStart();
        }
        else
        {
            NormalStart();
        }

        // The prefab path is "Bus/" plus the saved car name, instantiated at the start point's
        // position and rotation.
        GameObject car = (GameObject)Instantiate(Resources.Load("Bus/" + Main.Sington().GetUserData().nowcar), levelCreator.startPoint.transform.position, levelCreator.startPoint.transform.rotation);
        userCar = car.GetComponent<RCCCarControllerV2>();
        busRoadInfo = car.GetComponentInChildren<BusRoadInfo>();
        userCardrive = car.GetComponent<ShowDrive>();
        Debug.Log("创建car + " + Time.time);
        levelCreator.startPoint.SetActive(false);

        arrowPositionList = userCar.gameObject.GetComponentInChildren<ArrowPositionList>();
        // Every VehicleDetailControl found gets the same speed scale, RPM smoothing and steering
        // speed from this rule.
        vehicleDetailControls = FindObjectsOfType<VehicleDetailControl>();

        for (int i = 0; i < vehicleDetailControls.Length; i++)
        {
            vehicleDetailControls[i].speedScale = speedScale;
            vehicleDetailControls[i].Init(HeadlightState.None, WarningFlag.None);
            vehicleDetailControls[i].engineRmpSlot.maxDelataSpeed = engineRmpSlotMaxDelataSpeed;
            vehicleDetailControls[i].vehicleSteeringWheelMoveSpeed = vehicleSteeringWheelMoveSpeed;
        }

        // While pickup missions remain, the final point stays hidden; CheckBusParkMissionComplete
        // turns it on when the count reaches zero.
        if (missionCount != 0 && levelCreator.finalPoint != null)
        {
            levelCreator.finalPoint.SetActive(false);
        }

        FreshGoodCount(null);
        StartCoroutine(StarRacing());
    }

    /// <summary>
    /// Puts the next threshold in bestTime and waits frame by frame until the countdown falls to
    /// it, then plays the next BestStar tween. Thresholds are checked in the order g3st, g2st,
    /// g1st, so the tweens only fire in that sequence.
    /// </summary>
    private IEnumerator DetactTime()
    {
        s1Time = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g1st;
        s2Time = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g2st;
        s3Time = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g3st;
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s3Time);
        while (time > s3Time)
        {
            yield return null;
        }
        UITween.ShowTween("BestStar1");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s2Time);
        while (time > s2Time)
        {
            yield return null;
        }
        UITween.ShowTween("BestStar2");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);
        while (time > s1Time)
        {
            yield return null;
        }
        UITween.ShowTween("BestStar3");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);
    }
    /// <summary>
    /// An editor level uses the LevelCreator already set in the scene, and its timer starts at 1.
    /// Otherwise the prefab "Level" plus the saved level number is loaded, and its level data sets
    /// the timer.
    /// </summary>
    private void NormalStart()
    {
        if (!EditorLevel)
        {
            _nowLevel = Main.Sington().GetUserData().nowlevel;
            levelCreator = ((GameObject)Instantiate(Resources.Load("Level/Level" + Main.Sington().GetUserData().nowlevel))).GetComponent<LevelCreator>();
            currentLevelData = Main.Sington().GetNowLevelData(level);
            time = currentLevelData.Time;
        }
        else
        {
            time = 1;
        }

        levelCreator.InstantiateLevel();
        levelPeoplePrefabLoader = Instantiate(levelCreator.currentLevelMap.peoplePrefabLoader.gameObject).GetComponent<PeoplePrefabLoader>();

        for (int i = 0; i < levelCreator.motorGetOnAreaList.Count; i++)
        {
            // Each pickup area gets a passenger count from peopleCount. The index is clamped so
            // areas past the end reuse the last entry, e.g. 4 areas with counts [3,5] get 3, 5, 5,
            // 5.
            peopleList.AddRange(levelCreator.motorGetOnAreaList[i].CreatePeople(levelPeoplePrefabLoader, currentLevelData.peopleCount[Mathf.Clamp(i, 0, currentLevelData.peopleCount.Count - 1)]));
        }

        StartCoroutine(DetactTime());
    }
    private void EndlessStart()
    {
        RandomCreateLevel();
    }

    /// <summary>
    /// Shows the blackcloth overlay and hides it after durationTime seconds through an Invoke by
    /// method name.
    /// </summary>
    public void BlackFlash(float durationTime = 2)
    {
        blackcloth.gameObject.SetActive(true);
        blackcloth.showTime = 2;
        blackcloth.Show();
        Invoke("Hideblackcoloth", durationTime);
    }

    void Hideblackcoloth()
    {
        blackcloth.gameObject.SetActive(false);
    }

    public UITween blackcloth;


    /// <summary>
    /// Builds a random level in place. If one already exists, its passengers move to TempPeople and
    /// its objects are destroyed behind a black flash; ClearPeople destroys those passengers 2.5
    /// seconds later.
    /// </summary>
    private void RandomCreateLevel()
    {
        if (levelCreator)
        {
            TempPeople.AddRange(peopleList);
            peopleList.Clear();
            GameObject.Destroy(levelCreator.gameObject);
            GameObject.Destroy(levelPeoplePrefabLoader.gameObject);
            BlackFlash();
            Invoke("ClearPeople", 2.5f);
        }

        // With int arguments Random.Range excludes the upper bound, so the level is 1 to 39.
        _nowLevel = UnityEngine.Random.Range(1, 40);
        levelCreator = ((GameObject)Instantiate(Resources.Load("Level/Level" + _nowLevel))).GetComponent<LevelCreator>();
        currentLevelData = Main.Sington().GetNowLevelData(_nowLevel);
        time = currentLevelData.Time;

        levelCreator.InstantiateLevel();
        levelPeoplePrefabLoader = Instantiate(levelCreator.currentLevelMap.peoplePrefabLoader.gameObject).GetComponent<PeoplePrefabLoader>();

        for (int i = 0; i < levelCreator.motorGetOnAreaList.Count; i++)
        {
            peopleList.AddRange(levelCreator.motorGetOnAreaList[i].CreatePeople(levelPeoplePrefabLoader, currentLevelData.peopleCount[Mathf.Clamp(i, 0, currentLevelData.peopleCount.Count - 1)]));
        }
        FreshGoodCount(null);

        levelCreator.startPoint.SetActive(false);


        // Reset so that SetMissionShow steps through the new level's pickup areas from the first
        // one.
        currentAreaPos = 0;

    }

    List<DancePeople> TempPeople = new List<DancePeople>();
    public bool levelcomplete;
    /// <summary>
    /// Destroys the passengers of the previous random level from the end of the list backwards,
    /// then clears levelcomplete, which MissionComplete set.
    /// </summary>
    public void ClearPeople()
    {
        while (TempPeople.Count > 0)
        {
            GameObject g = TempPeople[TempPeople.Count - 1].gameObject;
            TempPeople.Remove(TempPeople[TempPeople.Count - 1]);
            Destroy(g);
        }
        levelcomplete = false;
    }

    public void SkipOpenning()
    {
        StopCoroutine("CameraDeal");
        StartCoroutine(StarRacing());
    }

    /// <summary>
    /// Applies the selected camera at once, waits half a second, starts the in-game playlist and
    /// gives the player control. On level 1 outside free mode, the Tip1 prefab appears about three
    /// seconds after control is given.
    /// </summary>
    private IEnumerator StarRacing()
    {
        Debug.Log("跳转到此");

        ChangeCameraByName(cameraList[nowCameraIndex], true);
        yield return new WaitForSeconds(0.5f);
        MasterAudio.StartPlaylist("InGame");
        gameState = GameState.running;
        userCar.canControl = true;
        if (Main.Sington().GetUserData().nowlevel==1&&!isFreeMode)
        {
            yield return new WaitForSeconds(1);
            DOVirtual.DelayedCall(2, ()=> ShowTip1());
        }
    }

    void ShowTip1()
    {
        GameObject.Instantiate(Resources.Load("Tip1"));
    }
    void ShowTip1Two()
    {
        GameObject.Instantiate(Resources.Load("Tip1-2"));
    }
    public void ShowTip2()
    {
        GameObject.Instantiate(Resources.Load("Tip2"));
    }

    private void Update()
    {

        // Reversing (motorInput below -0.05) faster than backwardSpeedMaxPercent of maxspeed
        // resets the velocity to maxspeed / 3 × that percent. For example, maxspeed 90 and 0.5
        // give a threshold of 45 and a new speed of 15.
        if (userCar.motorInput < -0.05 && userCar.speed > userCar.maxspeed * backwardSpeedMaxPercent)
        {
            userCar.Rigidbody.velocity = userCar.Rigidbody.velocity.normalized * ((userCar.maxspeed / 3f) * backwardSpeedMaxPercent);
        }

        if (!EditorLevel)
        {
            // The countdown only runs while the player has control and the round is undecided, so
            // it stops during boarding, when canControl is false.
            if (time > 0 && userCar.canControl && (!isFail) && (!iswin))
            {
                time -= Time.deltaTime;
            }
        }
        else
        {
            time += Time.deltaTime;
        }


        // The isFail guard makes the time-out fire once. Free mode never times out.
        if ((!isFreeMode) && time <= 0 && !isFail)
        {
            isFail = true;
            uiCtrl.ShowInfo("Time Out!");
            DOVirtual.DelayedCall(1, ShowFail);
            MasterAudio.PlaySound("TimeOut", 1);
        }




    }
    /// <summary>
    /// Runs one second after the time-out and sets TimeManager.scale to 0 before opening the fail
    /// panel.
    /// </summary>
    void ShowFail()
    {
        //（调：每局结束播插屏广告）
        ZallalinSDK.Instance().change_priority(1);
        ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        TimeManager.scale = 0;
        uiCtrl.OpenFail();

    }

    /// <summary>
    /// Runs when the bus stops in a pickup area. It takes control away and sets busPeopleGoInFlag
    /// so CheckBusParkMissionComplete waits, and the skip button appears after one second.
    /// </summary>
    void ParkComplete(NotificationCenter.Notification note)
    {
        MasterAudio.PlaySound("vehicleBrake", 1);
        ChangeCameraByName("Camera2");
        userCar.canControl = false;
        busPeopleGoInFlag = true;
        DOVirtual.DelayedCall(1, () => uiCtrl.ToggleSkipButton(true), false);
    }
    /// <summary>
    /// Same as ParkComplete, but for the final stop and with the final camera.
    /// </summary>
    void ParkComplete_Final(NotificationCenter.Notification note)
    {
        MasterAudio.PlaySound("vehicleBrake", 1);
        ChangeCameraByName("Camera_Final");
        userCar.canControl = false;
        busPeopleGoInFlag = true;
        DOVirtual.DelayedCall(1, () => uiCtrl.ToggleSkipButton(true), false);
    }
    void BusPeopleGoInOver(NotificationCenter.Notification note)
    {
        // The flag is cleared before the check, otherwise CheckBusParkMissionComplete would return
        // early.
        busPeopleGoInFlag = false;
        CheckBusParkMissionComplete();
        if (Main.Sington().GetUserData().nowlevel == 1 && !isFreeMode)
        {
            DOVirtual.DelayedCall(2, () => ShowTip2());
        }

    }
    void BusPeopleGoOffOver(NotificationCenter.Notification note)
    {
        busPeopleGooffFlag = false;
        // Reposts MissionComplete, which this class also observes, so alighting ends the round
        // through MissionComplete.
        NotificationCenter.DefaultCenter.PostNotification(this, "MissionComplete");
    }

    public bool busPeopleGoInFlag;
    public bool busPeopleGooffFlag;
    public bool showLevelOneFirstStationComplete;

    /// <summary>
    /// Returns early while boarding or alighting is still flagged. Otherwise it closes the door,
    /// shows the next pickup area and hands control back.
    /// </summary>
    public void CheckBusParkMissionComplete()
    {
        if (busPeopleGoInFlag || busPeopleGooffFlag)
        {
            return;
        }
        MasterAudio.StopAllOfSound("dooropen");
        UITween.HideTween("OpenBusDoor");
        SetMissionShow();
        SoundsStmosphere.Instance.CloseBusDoor();


        // The level-2 tip shows once per scene, guarded by showLevelOneFirstStationComplete.
        if ((!showLevelOneFirstStationComplete && level == 2) && (!isFreeMode))
        {
            DOVirtual.DelayedCall(1, () => ShowTip1Two());
            showLevelOneFirstStationComplete = true;
        }

        uiCtrl.ToggleSkipButton(false);
        // Passengers who just boarded move to getOffList, so the current boarding list starts
        // empty at the next stop.
        busRoadInfo.getOffList.AddRange(busRoadInfo.currentGetInList);
        busRoadInfo.currentGetInList.Clear();

        userCar.canControl = true;
        DOVirtual.DelayedCall(0.5f, () => ChangeCameraByName(cameraList[nowCameraIndex]));

        // When no missions remain, the final point is switched on if the level has one; otherwise
        // the round completes after two seconds.
        if (missionCount == 0)
        {
            if (levelCreator.finalPoint != null)
            {
                levelCreator.finalPoint.SetActive(true);
            }
            else
            {
                DOVirtual.DelayedCall(2, () => MissionComplete(null));
            }
        }
    }
    /// <summary>
    /// Advances to the next pickup area and activates it. Past the end nothing is activated, e.g.
    /// with 3 areas, moving from 2 to 3 only increments the counter.
    /// </summary>
    public void SetMissionShow()
    {
        currentAreaPos++;
        if (currentAreaPos < levelCreator.motorGetOnAreaList.Count)
        {
            levelCreator.motorGetOnAreaList[currentAreaPos].gameObject.SetActive(true);
        }
    }
    public int currentAreaPos;

    public UnityEngine.UI.Text currnetCoin;

    private int Currnetcoin;
    /// <summary>
    /// Adds 10000 to the saved money and to the session total shown in currnetCoin, and hides the
    /// animation after four seconds.
    /// </summary>
    public void ShowAddCoin()
    {
        Main.Sington().GetUserData().money += 10000;
        Currnetcoin += 10000;
        UITween.ShowTween("ShowCompleteAnim");
        MasterAudio.PlaySound("Buy", 1);
        currnetCoin.text = string.Empty + Currnetcoin;
        DOVirtual.DelayedCall(4, () => HideCompleteHit());
    }
    /// <summary>
    /// In free mode, a completion pays coins, builds a new random level and resets to the first
    /// camera. Otherwise iswin is set, which stops the countdown and blocks the time-out, and the
    /// win flow starts.
    /// </summary>
    void MissionComplete(NotificationCenter.Notification note)
    {
        ZallalinSDK.Instance().change_priority(1);
        ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        if (isFreeMode)
        {

            levelcomplete = true;
            ShowAddCoin();
            RandomCreateLevel();
            UITween.HideTween("OpenBackDoor");
            nowCameraIndex = 0;
            userCar.canControl = true;
            DOVirtual.DelayedCall(0.5f, () => ChangeCameraByName(cameraList[nowCameraIndex]));
        }
        else
        {
            iswin = true;
            MissionCompleteWithDelay();
        }


    }

    void HideCompleteHit()
    {
        UITween.HideTween("ShowCompleteAnim");
    }
    /// <summary>
    /// Sets TimeManager.scale to 0 and swaps the music for the completion sound, then opens the win
    /// UI 0.3 seconds later.
    /// </summary>
    void MissionCompleteWithDelay()
    {
        TimeManager.scale = 0;
        MasterAudio.StopAllPlaylists();
        MasterAudio.PlaySound("LevelComplete", 1);
        DOVirtual.DelayedCall(.3f, ShowWinUI);

    }

    /// <summary>
    /// The notification data holds a GoUpTriger under the key "RideCar". UnRideCar reads the same
    /// key and puts the player back at that trigger.
    /// </summary>
    void RideCar(NotificationCenter.Notification note)
    {
        player.SetActive(false);
        followCamera.ChangeCameraByName("Camera2", true);
        followCamera.target = ((GoUpTriger)note.data["RideCar"]).car.transform;
    }
    void UnRideCar(NotificationCenter.Notification note)
    {

        player.SetActive(true);
        player.transform.position = ((GoUpTriger)note.data["RideCar"]).transform.position;

        followCamera.ChangeCameraByName("Camera1", true);
        followCamera.target = player.transform;
    }

    #region WinUI
    /// <summary>
    /// Each threshold the remaining time beats adds a star and 0.3 seconds to showStar. For
    /// example, with g1st 30, g2st 50, g3st 70 and 60 seconds left, Star1 and Star2 show, stars is
    /// 2 and showStar is 1.6.
    /// </summary>
    void ShowWinUI()
    {
        uiCtrl.OpenWin();
        UITween.SetTweenHide("winOver");
        UITween.SetTweenHide("winOverButton");
        UITween.SetTweenHide("Star1");
        UITween.SetTweenHide("Star2");
        UITween.SetTweenHide("Star3");

        int stars = 0;
        float showStar = 1;
        if (time > Main.Sington().GetNowLevelData(level).g1st)
        {
            showStar += 0.3f;
            UITween.ShowTween("Star1");
            stars++;
        }
        if (time > Main.Sington().GetNowLevelData(level).g2st)
        {
            UITween.ShowTween("Star2");
            showStar += 0.3f; stars++;
        }
        if (time > Main.Sington().GetNowLevelData(level).g3st)
        {
            UITween.ShowTween("Star3");
            showStar += 0.3f; stars++;
        }

        int starsNumbersMoney = 0;

        int starsNumbers = 0;
        // Only stars above the saved best earn money. For example, best 1, now 3 and level money
        // 500 give 2 new stars and 1000, and the best becomes 3.
        if (stars > Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars)
        {
            starsNumbers = stars - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars;
            starsNumbersMoney = (stars - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars) * Main.Sington().GetNowLevelData(level).money;
            Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars = stars;
        }

        // FreeHitText shows when the total star count has reached the unlock count and the
        // free-mode flag pref is still 0.
        if (ModeInfo.GetSington().NowStarNumber() >= Main.Sington().GetUserData().unlockStarsNumber && PlayerPrefs.GetInt(ModeInfo.GetSington().HaveEnteredFreeMode) == 0)
        {
            UITween.SetTweenShow("FreeHitText");
        }
        else
        {
            UITween.SetTweenTarget("FreeHitText");
        }

        // The next level is unlocked if its data exists; after the last level the lookup returns
        // null.
        GameDataEditor.GDELevelDataData nextLevelData = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1);
        if (nextLevelData != null)
        {
            nextLevelData.isunlcok = true;
        }



        // The time row shows the whole seconds left and a tenth of them, e.g. 57.8 seconds gives
        // "x57s" and 5. The passenger row pays the number on board × goodRewardRation.
        uiCtrl.SetWinInfo("x" + starsNumbers, "x" + Main.Sington().GetNowLevelData(level).money, starsNumbersMoney, "x" + (int)time + "s", "x0.1", (int)(time * 0.1f), "x" + GetCurrentInCarDancePeople().ToString(), "x" + goodRewardRation, GetCurrentInCarDancePeople() * goodRewardRation);

        Main.Sington().GetUserData().money += starsNumbersMoney + GetCurrentInCarDancePeople() * goodRewardRation;

        DOVirtual.DelayedCall(showStar, ShowWinInfoMenu);

        // Shows the new-car prompt once, for the first locked car the money now covers, then stops
        // searching.
        List<string> tempKey = Main.Sington().GetKeysBySchema("Car");

        for (int i = 0; i < tempKey.Count; i++)
        {
            GameDataEditor.GDECarData temp;
            GDEDataManager.DataDictionary.TryGetCustom(tempKey[i], out temp);
            if (!temp.isunlcok && Main.Sington().GetUserData().money >= temp.money)
            {
                DOVirtual.DelayedCall(showStar, () => UITween.ShowTween("ToBuyNewCar"));
                break;
            }
        }
    }

    /// <summary>
    /// Shows winOver and, half a second later, passes the level to the rating handler, whose
    /// callback shows the buttons.
    /// </summary>
    public void ShowWinInfoMenu()
    {
        Debug.Log("ShowWinInfoMenu");
        UITween.ShowTween("winOver");
        DOVirtual.DelayedCall(0.5f, () =>
          {
              WelbeVel.Rateme.RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(), () => UITween.ShowTween("winOverButton"));
          });
    }
    #endregion


    void HitSomeThing(NotificationCenter.Notification note)
    {

    }


    /// <summary>
    /// Cycles through cameraList and wraps back to 0 after the last entry. It is ignored while the
    /// player has no control.
    /// </summary>
    public void CameraNextChange()
    {
        if (!userCar.canControl)
        {
            return;
        }
        nowCameraIndex++;
        if (nowCameraIndex == cameraList.Length)
        {
            nowCameraIndex = 0;
        }
        ChangeCameraByName(cameraList[nowCameraIndex]);
    }

    /// <summary>
    /// Pausing is ignored while the player has no control, e.g. during boarding.
    /// </summary>
    public void ShowPause()
    {
        if (!userCar.canControl)
        {
            return;
        }
        TimeManager.scale = 0;
        uiCtrl.OpenPause();
    }

    public void HidePause()
    {
        TimeManager.scale = 1;
        uiCtrl.ClosePause();
    }
    public void ChangeMusic()
    {
        MasterAudio.ChangePlaylistByName("InGame");
    }

    public void OnMenu()
    {
        TimeManager.scale = 1;
        Loading.LoadScene("Cover", "Loading");
    }
    public void OnLevelSelect()
    {
        TimeManager.scale = 1;
        Loading.LoadScene("Garage", "Loading");
    }
    public void OnReset()
    {
        TimeManager.scale = 1;
        Loading.LoadScene(Application.loadedLevelName, "Loading");
    }
    /// <summary>
    /// After the last level (no next level data) it returns to the Cover scene; otherwise it
    /// advances the saved level and opens the Garage.
    /// </summary>
    public void OnNextLevel()
    {
        TimeManager.scale = 1;
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) == null)
        {
            Loading.LoadScene("Cover", "Loading");
        }
        else
        {
            Main.Sington().GetUserData().nowlevel++;
            Loading.LoadScene("Garage", "Loading");
        }
    }

    [ContextMenu("MissionLeftCount")]
    public int MissionLeftCount()
    {
        int count = 0;

        for (int i = 0; i < levelCreator.motorGetOnAreaList.Count; i++)
        {
            if (levelCreator.motorGetOnAreaList[i] != null && levelCreator.motorGetOnAreaList[i] != currentParkingMission)
            {
                count++;
            }

        }

        return count;
    }

    public BusParkMission currentParkingMission;

    /// <summary>
    /// Camera4 calls Closebody and hides UIDashboard; every other camera calls CloseFirstbody and
    /// shows it. Camera2 follows CameraTarget2 and the others follow CameraTarget. With
    /// ignoreTimedeltaTime set, the follow camera updates at once, so the view snaps into place.
    /// </summary>
    public void ChangeCameraByName(string targetCameraName, bool ignoreTimedeltaTime = false)
    {

        
        Debug.Log("切换摄像机:" + targetCameraName);
        if (userCardrive != null&& targetCameraName!= "Camera4")
        {
            userCardrive.CloseFirstbody();
        }
        else if (userCardrive != null)
        {
            userCardrive.Closebody();
        }
        if (targetCameraName == "Camera2")
        {
            followCamera.target = userCar.transform.FindChild("CameraTarget2");
        }
        else
        {
            followCamera.target = userCar.transform.FindChild("CameraTarget");
        }
        followCamera.ChangeCameraByName(targetCameraName, true);
        if (ignoreTimedeltaTime)
        {
            followCamera.UpdateCamera(true);
        }

        if (targetCameraName=="Camera4")
        {
            UITween.HideTween("UIDashboard");
            Debug.Log("UITween.HideTween");
        }
        else
        {
            UITween.ShowTween("UIDashboard");
            Debug.Log("UITween.ShowTween");
        }


    }

    /// <summary>
    /// Counts the passengers of this level whose HasGetOn is true; the win bonus and the HUD count
    /// both use it.
    /// </summary>
    public int GetCurrentInCarDancePeople()
    {
        int count = 0;
        for (int i = 0; i < peopleList.Count; i++)
        {
            if (peopleList[i].HasGetOn())
            {
                count++;
            }
        }
        return count;
    }

    public int GetTotalPeople()
    {
        return peopleList.Count;
    }

    public void FreshGoodCount(NotificationCenter.Notification note)
    {
        uiCtrl.SetGoodInfo(GetCurrentInCarDancePeople(), GetTotalPeople());
    }

    /// <summary>
    /// Fades for 0.5 seconds and calls SkipGetIn on the current parking mission once the fade has
    /// run. The skip button is hidden in either case.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (currentParkingMission != null)
        {

            FadeEffect.DoFade(0.5f, null, string.Empty);
            DOVirtual.DelayedCall(0.5f, () =>
           {
               currentParkingMission.SkipGetIn();

           });
        }

        uiCtrl.ToggleSkipButton(false);

    }

    /// <summary>
    /// Static, so code outside a running round can load the gameplay scene.
    /// </summary>
    public static void LoadCurrentLevel()
    {
        Loading.LoadScene("ingameDay", "Loading");
    }
}
