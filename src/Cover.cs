/*
 * Controls the main menu scene. Awake runs the ModeInfo start setup, and Start then shows the
 * "Cover" tween, matches the sound and music toggles to the saved volumes, fills the star counters
 * and resets the free-mode flag in PlayerPrefs to 0. Button handlers change scene through
 * ChangeScene or Loading and open or close the setting and free-mode panels. Free mode can only be
 * entered once ModeInfo reports it unlocked; otherwise the purchase panel opens. A purchase goes
 * through ZallalinSDK, which calls BuySucceeded to store the unlock flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主菜单情景界面文件，设置主菜单的显示和隐藏，静音和音乐开关，以及跳转帮助界面。
/// </summary>
public class Cover : ZallalinComponent {
    public Toggle music;
    public Toggle sound;
    /// <summary>
    /// Tracks whether the setting panel is shown, so OnSetting works as a toggle; OnCloseSetting
    /// clears it so the next OnSetting opens the panel again.
    /// </summary>
    private bool isSettingOpen;

    public Text destStar;
    public Text nowStar;

    public Text destStar2;
    public Text nowStar2;
    public Text destStar3;

    public Text freeModeFriceText;
    public string freeModePrice = "$3.99";

    public string freeModeKey = "FreeModeKey_6";

    public GameObject LockFreemodeImage;
    public GameObject nomalFreemodeImage;

    void Awake()
    {
        // Awake runs before Start, so this setup is done before Start reads star counts and writes
        // the mode flag.
        ModeInfo.GetSington().GameStartSet();

    }

    public void CheckFreeModeIsUnlock()
    {
        // Exactly one of the two images is active: the lock image while free mode is locked, the
        // normal image once it is unlocked.
        if(!ModeInfo.GetSington().UnlockFreeMode())
        {
            LockFreemodeImage.SetActive(true);
            nomalFreemodeImage.SetActive(false);
        }
        else
        {
            LockFreemodeImage.SetActive(false);
            nomalFreemodeImage.SetActive(true);
        }
    }

    void Start () {
		Main.Sington ();

		UITween.ShowTween("Cover");
		// Toggles are only switched off here, and only for a saved volume of exactly 0; any other
		// volume keeps the toggle's scene default.
		if (PersistentAudioSettings.MixerVolume == 0f) {
			sound.isOn = false;
		}
		if (PersistentAudioSettings.MusicVolume == 0f) {
			music.isOn = false;
		}
       
		FreshStarNumber();

        // 进入游戏就设置模式状态标志为普通模式
        PlayerPrefs.SetInt(ModeInfo.GetSington().IsFreeMode, 0);

        Debug.Log("当前自由模式状态:" + PlayerPrefs.GetInt(ModeInfo.GetSington().IsFreeMode)
         );
    }

    /// <summary>
    /// Maps the toggle to full or zero volume, the same 0 that Start checks on the next visit.
    /// </summary>
    public void OnSound(bool ison) {
        if (ison) {
            PersistentAudioSettings.MixerVolume = 1f;
        } else {
            PersistentAudioSettings.MixerVolume = 0f;
        }
    }

    public void OnMusic(bool ison) {
        if (ison) {
            PersistentAudioSettings.MusicVolume = 1f;
        } else {
            PersistentAudioSettings.MusicVolume = 0f;
        }
    }

    public void OnSetting() {
        if (!isSettingOpen) {
            isSettingOpen = true;
            UITween.ShowTween("Setting");
        } else {
            isSettingOpen = false;
            UITween.HideTween("Setting");

        }
    }

    public void OnCloseSetting() {
        isSettingOpen = false;
        UITween.HideTween("Setting");
    }

    public void OnHelp() {        
        ChangeScene.StartChange("Help", 2f);
    }


    /// <summary>
    ///  玩家点击进入普通模式关卡选择界面
    /// </summary>
    public void OnPlayer()
    {
        // The "FristTime" key reads 0 when absent, so the first press goes to Help and stores 1;
        // every later press goes to LevelSelect.
        if (PlayerPrefs.GetInt("FristTime", 0) == 0)
        {
            ChangeScene.StartChange("Help", 2f);
            PlayerPrefs.SetInt("FristTime", 1);
        }
        else
        {
            ChangeScene.StartChange("LevelSelect", 2f);
        }
    }

    /// <summary>
    ///  玩家点击进入高级模式关卡选择界面
    /// </summary>
    public void OnProMode()
    {
        // Same first-time routing as OnPlayer, but the free-mode flag is also cleared on both
        // paths.
        if (PlayerPrefs.GetInt("FristTime", 0) == 0)
        {
            ChangeScene.StartChange("Help", 2f);
            PlayerPrefs.SetInt("FristTime", 1);
            PlayerPrefs.SetInt(ModeInfo.GetSington().IsFreeMode, 0); 
        }
        else
        {
            ChangeScene.StartChange("LevelSelect", 2f);
            PlayerPrefs.SetInt(ModeInfo.GetSington().IsFreeMode, 0);
        }
        
    }

    /// <summary>
    ///  玩家点击进入自由模式界面
    /// </summary>
    public void OnFreeMode()
    {
        if (ModeInfo.GetSington().UnlockFreeMode())
        {
            // The mode flags are written after the load is requested; HaveEnteredFreeMode records
            // that free mode was entered at least once.
            Loading.LoadScene("Garage","Loading");
            PlayerPrefs.SetInt(ModeInfo.GetSington().IsFreeMode, 1);
            PlayerPrefs.SetInt(ModeInfo.GetSington().HaveEnteredFreeMode, 1);
        }
        else
        {
            UITween.ShowTween("FreeModePanel");
        }
    }

    public void HideFreePanel()
    {
       
        UITween.HideTween("FreeModePanel");
       
    }

  
    public void FreshStarNumber()
    {
       
        // Shows progress as two texts, for example nowStar "12" next to destStar "/30".
        destStar.text = "/" + Main.Sington().GetUserData().unlockStarsNumber;
        nowStar.text = ModeInfo.GetSington().NowStarNumber().ToString();

        destStar2.text = "/" + Main.Sington().GetUserData().unlockStarsNumber;
        nowStar2.text = nowStar.text;

        freeModeFriceText.text = freeModePrice;
    }

    #region 购买付费内容

    public void OnRealMoneyBuy()
    {
        Debug.Log("点击购买");
        // Passes this component so the SDK can call BuySucceeded on it.
        ZallalinSDK.Instance().BillItem(this, freeModeKey);
    }

    // 购买成功
    public override void BuySucceeded()
    {
        Debug.Log("购买成功");

         // Stores the unlock under the FreeModeIsUnLock key and hides the panel; the lock images
         // change only when CheckFreeModeIsUnlock runs.
         PlayerPrefs.SetInt(ModeInfo.GetSington().FreeModeIsUnLock, 1);
         HideFreePanel();
    }

    public void OnTestBuy()
    {
        // Writes the same unlock flag as BuySucceeded without going through the SDK.
        PlayerPrefs.SetInt(ModeInfo.GetSington().FreeModeIsUnLock,1);
        
        HideFreePanel();
    }
    #endregion
}
