/*
 * Keeps a single window through a static instance that Awake sets, so AddInfo works only after
 * that component has woken. AddInfo stores the target and method names and fills the texts; each
 * button hides the window and sends the stored name to the target.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A confirm window. Its buttons call the named methods on the target; an empty name calls nothing.
/// </summary>
public class InfoWindowsCtrl : MonoBehaviour
{
    static InfoWindowsCtrl instance;

    public GameObject window;
    public Text messageText;
    public Text priceText;
    public GameObject noButton;
    public GameObject adButton;

    GameObject target;
    string yesMethod;
    string noMethod;
    string adMethod;

    void Awake()
    {
        instance = this;
    }

    public static void AddInfo(GameObject target, string message, string yesMethod, bool onlyYes, string noMethod)
    {
        // The short form shows no price, and with an empty ad method it shows no ad button.
        AddInfo(target, message, yesMethod, onlyYes, noMethod, false, 0, string.Empty);
    }

    public static void AddInfo(GameObject target, string message, string yesMethod, bool onlyYes, string noMethod, bool showPrice, int price, string adMethod)
    {
        instance.target = target;
        instance.yesMethod = yesMethod;
        instance.noMethod = noMethod;
        instance.adMethod = adMethod;
        instance.messageText.text = message;
        instance.priceText.text = showPrice ? price.ToString() : string.Empty;
        instance.noButton.SetActive(!onlyYes);
        instance.adButton.SetActive(!string.IsNullOrEmpty(adMethod));
        instance.window.SetActive(true);
    }

    void Call(string method)
    {
        // The window is hidden first, so a method that reopens it through AddInfo leaves it open.
        window.SetActive(false);
        if (!string.IsNullOrEmpty(method))
        {
            target.SendMessage(method);
        }
    }

    public void OnYes()
    {
        Call(yesMethod);
    }

    public void OnNo()
    {
        Call(noMethod);
    }

    public void OnWatchAd()
    {
        window.SetActive(false);
        // The ad method is sent only when the rewarded callback runs; by then the window is
        // already hidden.
        ZallalinSDK.Instance().ShowRewardedAd(() => Call(adMethod));
    }
}
