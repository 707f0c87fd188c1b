/*
 * Drives the menu scenes through their button handlers: the cover with its stars, settings, audio
 * switches and free-mode purchase; help; level select with its icons and day/night toggle; and the
 * garage's items, bought with cash or unlocked by a watched ad. Scene changes are checked with
 * Reaches and panels through the recorded tweens by name. Item choice is checked with a Chosen
 * observer registered for the ChangeColor and ChangeWheel notifications. Purchases succeed only
 * for keys in the SDK's paidKeys, and ad unlocks only when rewardWatched is set.
 */
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static Cover Cover()
    {
        // Runs a tenth of a second so the newly loaded cover scene has started before its Cover is
        // looked up.
        Scenes.Run(0.1f);
        return Scenes.Find<Cover>();
    }

    static LevelIcon Icon(int level)
    {
        return Object.FindObjectsOfType<LevelIcon>().First(i => i.level == level);
    }

    [Fact]
    public void MainMenuShowsStarsAndKeepsTheAudioSwitches()
    {
        Scenes.Boot();
        Cover cover = Cover();
        Assert.Equal("0", cover.nowStar.text);
        Assert.Equal("/60", cover.destStar.text);
        Assert.Equal("$3.99", cover.freeModeFriceText.text);
        cover.OnSetting();
        Assert.True(Scenes.tweens["Setting"].isShow);
        cover.OnSetting();
        Assert.False(Scenes.tweens["Setting"].isShow);

        // Switching sound and music off and then reloading Cover shows that both settings persist:
        // the mixer volume is 0 and both toggles read off.
        cover.OnSound(false);
        cover.OnMusic(false);
        Load("Cover");
        cover = Cover();
        Assert.Equal(0f, PersistentAudioSettings.MixerVolume);
        Assert.False(cover.sound.isOn);
        Assert.False(cover.music.isOn);
    }

    [Fact]
    public void PlayLeadsToHelpTheFirstTimeAndToLevelSelectLater()
    {
        Scenes.Boot();
        // On a fresh save Play goes to Help first, while the pro-mode path goes to LevelSelect and
        // leaves free mode off.
        Cover().OnPlayer();
        Assert.True(Reaches("Help"));
        Load("Cover");
        Cover().OnProMode();
        Assert.True(Reaches("LevelSelect"));
        Assert.False(ModeInfo.GetSington().IsInFreeMode());
    }

    [Fact]
    public void FreeModeStaysLockedUnpaidAndOpensAfterThePurchase()
    {
        Scenes.Boot();
        Cover cover = Cover();
        cover.CheckFreeModeIsUnlock();
        Assert.True(cover.LockFreemodeImage.activeSelf);
        cover.OnFreeMode();
        Assert.True(Scenes.tweens["FreeModePanel"].isShow);
        // Without the paid key, buying does nothing and free mode stays locked.
        cover.OnRealMoneyBuy();
        Assert.False(ModeInfo.GetSington().UnlockFreeMode());

        // Once the cover's key is in paidKeys, the next buy closes the panel, the normal image
        // shows, and entering free mode loads Garage.
        ZallalinSDK.Instance().paidKeys.Add(cover.freeModeKey);
        cover.OnRealMoneyBuy();
        Assert.False(Scenes.tweens["FreeModePanel"].isShow);
        cover.CheckFreeModeIsUnlock();
        Assert.True(cover.nomalFreemodeImage.activeSelf);
        cover.OnFreeMode();
        Assert.True(Reaches("Garage"));
        Assert.True(ModeInfo.GetSington().IsInFreeMode());
    }

    [Fact]
    public void FreeModeUnlocksWhenTheStarsSummedOverTheLevelsReachTheTarget()
    {
        Scenes.Boot();
        // Levels 1 to 20 at three stars each sum to 60, which unlocks free mode. Dropping level 20
        // to two stars gives 59 and locks it again, so the threshold is exactly 60.
        for (int level = 1; level <= 20; level++)
        {
            Data.GetNowLevelData(level).nowStars = 3;
        }
        Assert.Equal(60, ModeInfo.GetSington().NowStarNumber());
        Assert.True(ModeInfo.GetSington().UnlockFreeMode());
        Data.GetNowLevelData(20).nowStars = 2;
        Assert.False(ModeInfo.GetSington().UnlockFreeMode());
    }

    [Fact]
    public void HelpGoesBackToCoverOrOnToLevelSelect()
    {
        Scenes.Boot("Help");
        Assert.True(Scenes.tweens["Help"].isShow);
        Scenes.Find<HelpUI>().OnLevel();
        Assert.True(Reaches("LevelSelect"));
        Load("Help");
        Scenes.Find<HelpUI>().OnBack();
        Assert.True(Reaches("Cover"));
    }

    [Fact]
    public void LevelSelectShowsEachLevelWithItsStarsAndLock()
    {
        Scenes.Boot();
        Data.GetNowLevelData(1).nowStars = 2;
        Load("LevelSelect");
        Assert.Equal(39, Object.FindObjectsOfType<LevelIcon>().Length);
        LevelIcon first = Icon(1);
        Assert.Equal("1", first.levelText.text);
        // With 2 stars on level 1, the second star sprite is lit and the third is dark.
        Assert.Equal(first.lightStar, first.stars[1].sprite);
        Assert.Equal(first.darkStar, first.stars[2].sprite);
        Assert.True(Icon(2).islock && Icon(2).lockimage.enabled);
        LevelSelect select = Scenes.Find<LevelSelect>();
        // Level 1's 2 stars make the whole star total, shown as 2/60.
        Assert.Equal("2/60", select.ShowNeedNum.text);

        // DotHitAnim shows at once and hides itself within about two seconds.
        select.ShowFerr();
        Assert.True(Scenes.tweens["DotHitAnim"].isShow);
        Scenes.Run(2.1f);
        Assert.False(Scenes.tweens["DotHitAnim"].isShow);

        Assert.Equal(1f, Scenes.tweens["DayTime"].progress);
        // Two toggles in a row leave isDayTime false while the DayTime tween is still running.
        select.ToggleDayAndNight();
        select.ToggleDayAndNight();
        Assert.False(Data.GetUserData().isDayTime);
        Assert.True(UITween.GetIsTweening("DayTime"));
        select.Back();
        Assert.True(Reaches("Cover"));
    }

    [Fact]
    public void AnUnlockedLevelIsPickedAndALockedOneRefuses()
    {
        Scenes.Boot("LevelSelect");
        Scenes.Run(0.1f);
        // Level 2 is locked, so clicking it still leaves LevelSelect loaded a second later.
        Icon(2).OnClick();
        Scenes.Run(1);
        Assert.Equal("LevelSelect", Application.loadedLevelName);

        // An unlocked level sets nowlevel and logs an analytics event with the level and the
        // money, then goes through Loading to Garage.
        Icon(1).OnClick();
        Assert.Equal(1, Data.GetUserData().nowlevel);
        Assert.Equal("PlayLevel/Level1/money/0", GoogleAnalyticsV4.instance.events.Last());
        Assert.True(Reaches("Loading"));
        Assert.True(Reaches("Garage"));
    }

    static ItemBuyButton Item(string key)
    {
        // First throws when no button has this key, which fails the test.
        return Object.FindObjectsOfType<ItemBuyButton>().First(i => i.data.Key == key);
    }

    /// <summary>
    /// NotificationCenter calls these methods by the notification's name. last records which one
    /// arrived most recently.
    /// </summary>
    class Chosen : MonoBehaviour
    {
        public string last;
        void ChangeColor(NotificationCenter.Notification note) { last = "ChangeColor"; }
        void ChangeWheel(NotificationCenter.Notification note) { last = "ChangeWheel"; }
    }

    static Chosen Watch()
    {
        Chosen chosen = new GameObject("Car").AddComponent<Chosen>();
        NotificationCenter.DefaultCenter.AddObserver(chosen, "ChangeColor");
        NotificationCenter.DefaultCenter.AddObserver(chosen, "ChangeWheel");
        return chosen;
    }

    [Fact]
    public void GarageItemsAreChosenOrBoughtWithCash()
    {
        Scenes.Boot("Garage");
        Chosen chosen = Watch();
        // Paint1 is open from the start, so clicking it only posts ChangeColor.
        Assert.False(Item("Paint1").carlock.gameObject.activeSelf);
        Item("Paint1").OnClick();
        Assert.Equal("ChangeColor", chosen.last);

        ItemBuyButton paint = Item("Paint2");
        Assert.True(paint.carlock.gameObject.activeSelf);
        Assert.Equal(new Color(0.5f, 0.2f, 0.1f, 1), paint.paintColor.color);
        // Paint2 is locked. Clicking it opens the buy window priced 3000, and confirming with
        // exactly 3000 cash leaves 0 and unlocks it.
        paint.OnClick();
        InfoWindowsCtrl window = Scenes.Find<InfoWindowsCtrl>();
        Assert.Equal("3000", window.priceText.text);
        Data.GetUserData().money = 3000;
        window.OnYes();
        Assert.Equal(0, Data.GetUserData().money);
        Assert.True(paint.data.isunlcok);
        Assert.False(paint.carlock.gameObject.activeSelf);
    }

    [Fact]
    public void TooLittleCashKeepsTheItemLockedAndOffersTheShop()
    {
        Scenes.Boot("Garage");
        Data.GetUserData().money = 4999;
        // With 4999 cash, confirming leaves the money and the lock unchanged and shows the
        // not-enough-cash message. Confirming that message goes to Shop.
        Item("Paint3").OnClick();
        InfoWindowsCtrl window = Scenes.Find<InfoWindowsCtrl>();
        window.OnYes();
        Assert.Equal(4999, Data.GetUserData().money);
        Assert.False(Item("Paint3").data.isunlcok);
        Assert.StartsWith("Not enough cash!", window.messageText.text);
        window.OnYes();
        Assert.True(Reaches("Shop"));
    }

    [Fact]
    public void TheAdRouteUnlocksOnlyOnAReward()
    {
        Scenes.Boot("Garage");
        Chosen chosen = Watch();
        ItemBuyButton tyre = Item("Tyre2");
        WatchAdToUnlockItem window = Scenes.Find<WatchAdToUnlockItem>();
        // Tyre2 opens the watch-ad window, and confirming without a reward leaves it locked. With
        // rewardWatched set, confirming unlocks it, shows its own sprite in white and posts
        // ChangeWheel.
        tyre.OnClick();
        Assert.True(window.window.activeSelf);
        window.OnYes();
        Assert.False(tyre.data.isunlcok);

        tyre.OnClick();
        ZallalinSDK.Instance().rewardWatched = true;
        window.OnYes();
        Assert.True(tyre.data.isunlcok);
        Assert.Equal(Color.white, tyre.paintColor.color);
        Assert.Equal("Tyre2", tyre.paintColor.sprite.name);
        Assert.Equal("ChangeWheel", chosen.last);
    }

    [Fact]
    public void NotificationsSkipObserversThatAreGone()
    {
        Scenes.Boot("Garage");
        Chosen gone = Watch();
        // The destroyed observer stays registered, so posting must pass over it; its last stays
        // empty while the live one is called.
        Object.DestroyImmediate(gone.gameObject);
        Chosen chosen = Watch();
        Item("Paint1").OnClick();
        Assert.Equal("ChangeColor", chosen.last);
        Assert.Empty(gone.last);
    }
}
