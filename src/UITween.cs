using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UI element's state by name: progress goes from 0 (hidden) to 1 (shown) over showTime on
/// unscaled time, so it also runs while the game clock is frozen.
/// </summary>
public class UITween : MonoBehaviour
{
    static List<UITween> tweens = new List<UITween>();

    public string tweenName;
    public float showTime = 0.5f;
    public bool isShow;
    public float progress;

    void Awake()
    {
        tweens.Add(this);
        progress = isShow ? 1 : 0;
    }

    void Update()
    {
        progress = Mathf.MoveTowards(progress, isShow ? 1 : 0, Time.unscaledDeltaTime / showTime);
    }

    public bool isTweening { get { return progress != (isShow ? 1 : 0); } }

    public void Show()
    {
        isShow = true;
    }

    static void ForEach(string name, Action<UITween> action)
    {
        tweens.RemoveAll(t => t == null);
        foreach (UITween tween in tweens.ToArray())
        {
            if (tween.tweenName == name)
            {
                action(tween);
            }
        }
    }

    public static void ShowTween(string name)
    {
        ForEach(name, t => t.Show());
    }

    public static void HideTween(string name)
    {
        ForEach(name, t => t.isShow = false);
    }

    public static void SetTweenShow(string name)
    {
        ForEach(name, t => { t.isShow = true; t.progress = 1; });
    }

    public static void SetTweenHide(string name)
    {
        ForEach(name, t => { t.isShow = false; t.progress = 0; });
    }

    /// <summary>
    /// Ends the tween at once where it is heading.
    /// </summary>
    public static void SetTweenTarget(string name)
    {
        ForEach(name, t => t.progress = t.isShow ? 1 : 0);
    }

    public static bool GetIsTweening(string name)
    {
        bool tweening = false;
        ForEach(name, t => tweening |= t.isTweening);
        return tweening;
    }
}
