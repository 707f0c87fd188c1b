/*
 * Builds the level select screen with one icon per LevelData entry, each given its level number,
 * earned stars and lock state. It also shows a star progress label and offers a day/night toggle,
 * whose state is stored in user data and shown through the DayTime tween.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class LevelSelect : MonoBehaviour {
    public LevelListMaker maker;
    public List<GDELevelDataData> levelDataList = new List<GDELevelDataData>();
    public SelectType1 pageSelect;
    public Text ShowNeedNum;

    /// <summary>
    /// Plays the success animation when the star total reaches the unlock target, and hides it
    /// after two seconds.
    /// </summary>
    public void ShowFerr()
    {
        if(ModeInfo.GetSington().NowStarNumber() >= Main.Sington().GetUserData().unlockStarsNumber)
        {
            UITween.ShowTween("CanHitAnim");
            // Invoke calls the hide method by its string name, so renaming HideAnimGood or
            // HideAnimBad breaks the delayed hide without a compile error.
            Invoke("HideAnimGood", 2);
        }
        else
        {
            UITween.ShowTween("DotHitAnim");
            Invoke("HideAnimBad", 2);
        }
    }

    void HideAnimGood()
    {
        UITween.HideTween("CanHitAnim");
    }

    void HideAnimBad()
    {
        UITween.HideTween("DotHitAnim");
    }

    // Use this for initialization
    void Start () {
        List<string> keys = Main.Sington().GetKeysBySchema("LevelData");
        ShowNeedNum.text = ModeInfo.GetSington().NowStarNumber() + "/" + Main.Sington().GetUserData().unlockStarsNumber;
        // One icon is made per schema key, and the loop below indexes keys by icon index, so both
        // counts must match.
        List<GameObject> tempList = maker.MakeList(keys.Count);

        for (int i = 0; i < tempList.Count; i++)
        {
            GDELevelDataData tempData;
            Main.Sington().GetGameDate().TryGetCustom(keys[i], out tempData);
            levelDataList.Add(tempData);
            // The level number is the key with its first five characters removed; a key such as
            // Level12 yields 12.
            tempList[i].GetComponent<LevelIcon>().level = int.Parse(tempData.Key.Remove(0, 5));
            tempList[i].GetComponent<LevelIcon>().starCount = tempData.nowStars;

            if (tempData.isunlcok == false)
            {
                tempList[i].GetComponent<LevelIcon>().SetLock();
            }
            else
            {
                tempList[i].GetComponent<LevelIcon>().SetUnLock();
            }
        }
        // true snaps the day/night panel to its stored state on entry, without animating.
        FreshTime(true);
    }

    public void Back()
    {
        ChangeScene.StartChange("Cover", 2.0f);
    }

    public void ToggleDayAndNight()
    {
        // Toggles are ignored while the DayTime tween is still running.
        if (!UITween.GetIsTweening("DayTime"))
        {
            Main.Sington().GetUserData().isDayTime =  !Main.Sington().GetUserData().isDayTime;
            FreshTime();
        }
    }

    void FreshTime(bool withoutTween=false)
    {
        if (Main.Sington().GetUserData().isDayTime)
        {
            if (withoutTween)
            {
                UITween.SetTweenTarget("DayTime");
            }
            else
            {
                UITween.ShowTween("DayTime");
            }
                
        }
        else
        {
            if (withoutTween)
            {
                UITween.SetTweenHide("DayTime");
            }

            else
            {
                UITween.HideTween("DayTime");
            }
        }
    }
}
