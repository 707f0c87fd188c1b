/*
 * Drives the gameplay HUD and menus for CarParkGameRule. Each frame it shows the remaining time
 * (except in free mode) and the speed. It opens the pause, win and fail panels when the game rule
 * asks, formats the win bonus rows and the passenger count, and activates the control layout
 * chosen by the CtrlType pref. It reaches the rule through both the gameRule field and
 * CarParkGameRule.instanse.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class CarParkUICtrl : MonoBehaviour
{

    public CarParkGameRule gameRule;
    public Text gameTimeText;
    public Text bestTime;
    public Text infoText;
    public Text speedText;

    public GameObject pause;
    public GameObject win;
    public GameObject fail;

    public Text goodText;

    public Text starCountText;

    public Text starRatioText;

    public Text starBonusText;

    public Text timeCountText;

    public Text timeRatioText;

    public Text timeBonusText;

    public Text goodCountText;

    public Text goodRatioText;

    public Text goodBonusText;

    public Text totalBonus;

    public Button skipButton;

    public Transform controlButtonsRoot;
    public GameObject blackmask;
    public bool isShowFail;

    public GameObject[] ctrls;

    public float speedScale = 1;


    void Start()
    {
        // The black mask is destroyed half a second after the scene starts.
        Destroy(blackmask,0.5f);
        FreashCtrl();
        if (CarParkGameRule.instanse.isFreeMode)
        {
            FreeHideUI();
        }

    }

    void FreeHideUI()
    {
        UITween.SetTweenTarget("FreeUIanim");
    }

    public void OpenPause()
    {
        pause.SetActive(true);
        UITween.ShowTween("Pause");
        // ClosePause tags its delayed deactivation with the id "ClosePause". Killing it here stops
        // a pending close from hiding a pause panel reopened within one second.
        DOTween.Kill("ClosePause");
    }

    public void ClosePause()
    {
        FreashCtrl();
        UITween.HideTween("Pause");
        DOVirtual.DelayedCall(1, () =>
        {
            pause.SetActive(false);
        }).SetId("ClosePause");
    }

    public void OpenFail()
    {
        if (!isShowFail)
        {
            MasterAudio.PlaySound("Fail", 1);
            fail.SetActive(true);
            UITween.ShowTween("Fail");
        }
    }

    public void OpenWin()
    {
        win.SetActive(true);
        UITween.ShowTween("win");
    }

    /// <summary>
    /// Hides every control layout, then shows the one indexed by CtrlType (default 0), so the pref
    /// must be a valid index into ctrls.
    /// </summary>
    public void FreashCtrl()
    {
        for (int i = 0; i < ctrls.Length; i++)
        {
            ctrls[i].SetActive(false);
        }

        ctrls[PlayerPrefs.GetInt("CtrlType", 0)].SetActive(true);
    }

    public void SetWinInfo(string starCount, string starsRatio, int starsTotalBouns, string timeCount, string timeRatio, int timeTotalBouns, string goodsCount, string goodsRatio, int goodsTotalBouns)
    {
        starCountText.text = starCount;
        starRatioText.text = starsRatio;
        starBonusText.text = starsTotalBouns + string.Empty;

        timeCountText.text = timeCount;
        timeRatioText.text = timeRatio;
        timeBonusText.text = timeTotalBouns + string.Empty;

        goodCountText.text = goodsCount;
        goodRatioText.text = goodsRatio;
        goodBonusText.text = goodsTotalBouns + string.Empty;

        // The total is the star bonus plus the passenger bonus, the same sum CarParkGameRule adds
        // to money.
        totalBonus.text = starsTotalBouns + goodsTotalBouns + string.Empty;
    }
    void Update()
    {
        if (CarParkGameRule.instanse.isFreeMode == false) {
            FreashTime();
        }
        FreshSpeed();
        
    }

    public void ShowInfo(string info)
    {
        infoText.text = info;
        UITween.ShowTween("ShowInfo");
    }

    void FreashTime()
    {
        // Splits seconds into minutes and seconds, e.g. 125.7 gives "02:05".
        int minutes = (int)(gameRule.time/60);
        int seconds = (int)(gameRule.time - minutes* 60);
        gameTimeText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
    }


    public void FreshSpeed()
    {
        // Velocity in metres per second × 3.6 gives km/h, then speedScale applies and it is shown
        // with no decimals, e.g. 10 m/s gives "36".
        speedText.text = (gameRule.userCar.Rigidbody.velocity.magnitude * 3.6f * speedScale).ToString("f0");
    }

    public void SetGoodInfo(int current, int total)
    {
        goodText.text = current.ToString() + "/" + total.ToString();
    }

    public string GetTimeString(float mtime)
    {

        int minutes = (int)(mtime / 60);
        int seconds = (int)(mtime - minutes * 60);
        return minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    /// <summary>
    /// While the skip button is shown, the control buttons are scaled to zero, and they are
    /// restored when it hides. Returns whether a skip button exists.
    /// </summary>
    public bool ToggleSkipButton(bool targetFlg)
    {
        bool hasUI = false;
        if (skipButton != null)
        {
            skipButton.gameObject.SetActive(targetFlg);
            if (controlButtonsRoot != null)
            {
                controlButtonsRoot.localScale = (targetFlg ? Vector3.zero : Vector3.one);
            }
            hasUI = true;
        }
        return hasUI;
    }
}
