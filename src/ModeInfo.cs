/*
 * A plain-object singleton for free mode. Its flags live in PlayerPrefs under the key names held
 * in its fields, and the star total is summed over every LevelData record.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class ModeInfo
{
    static ModeInfo instance;

    public string IsFreeMode = "IsFreeMode";
    public string HaveEnteredFreeMode = "HaveEnteredFreeMode";
    public string FreeModeIsUnLock = "FreeModeIsUnLock";

    public static ModeInfo GetSington()
    {
        if (instance == null)
        {
            instance = new ModeInfo();
        }
        return instance;
    }

    public bool IsInFreeMode()
    {
        // A missing key counts as 0, so free mode is off until the flag is set to 1.
        return PlayerPrefs.GetInt(IsFreeMode, 0) == 1;
    }

    public int NowStarNumber()
    {
        int stars = 0;
        List<string> keys = Main.Sington().GetKeysBySchema("LevelData");
        for (int i = 0; i < keys.Count; i++)
        {
            GDELevelDataData data;
            Main.Sington().GetGameDate().TryGetCustom(keys[i], out data);
            stars += data.nowStars;
        }
        return stars;
    }

    /// <summary>
    /// Free mode opens when it was bought or when the stars reach unlockStarsNumber.
    /// </summary>
    public bool UnlockFreeMode()
    {
        // With unlockStarsNumber 5, levels holding 3 and 2 stars open free mode. When the bought
        // flag is set, the star count is never computed.
        return PlayerPrefs.GetInt(FreeModeIsUnLock, 0) == 1 || NowStarNumber() >= Main.Sington().GetUserData().unlockStarsNumber;
    }

    public void GameStartSet()
    {
        PlayerPrefs.SetInt(IsFreeMode, 0);
    }
}
