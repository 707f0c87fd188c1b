using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers a rewarded ad: accepting calls yesMethod and shows the ad; successMethod is called only
/// when the ad SDK reports the reward.
/// </summary>
public class WatchAdToUnlockItem : MonoBehaviour
{
    static WatchAdToUnlockItem instance;

    public GameObject window;
    public Text messageText;

    GameObject target;
    string yesMethod;
    string successMethod;

    void Awake()
    {
        instance = this;
    }

    public static void AddInfo(GameObject target, string message, string yesMethod, string successMethod)
    {
        instance.target = target;
        instance.yesMethod = yesMethod;
        instance.successMethod = successMethod;
        instance.messageText.text = message;
        instance.window.SetActive(true);
    }

    public void OnYes()
    {
        window.SetActive(false);
        target.SendMessage(yesMethod);
        ZallalinSDK.Instance().ShowRewardedAd(() => target.SendMessage(successMethod));
    }

    public void OnNo()
    {
        window.SetActive(false);
    }
}
