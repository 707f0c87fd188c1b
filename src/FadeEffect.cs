using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the screen to black over the given time, calls the method on the target while covered,
/// and fades back in the same time. alpha is the cover's opacity.
/// </summary>
public class FadeEffect : MonoBehaviour
{
    static FadeEffect instance;
    public float alpha;
    int fades;

    public static void DoFade(float time, GameObject target, string method)
    {
        if (instance == null)
        {
            instance = new GameObject("FadeEffect").AddComponent<FadeEffect>();
            DontDestroyOnLoad(instance.gameObject);
        }
        instance.StartCoroutine(instance.Fade(time, target, method));
    }

    IEnumerator Fade(float time, GameObject target, string method)
    {
        int fade = ++fades;
        while (alpha < 1)
        {
            alpha = Mathf.MoveTowards(alpha, 1, Time.unscaledDeltaTime / time);
            yield return null;
        }
        if (target != null && !string.IsNullOrEmpty(method))
        {
            target.SendMessage(method);
        }
        // A newer fade takes over the cover.
        while (alpha > 0 && fade == fades)
        {
            alpha = Mathf.MoveTowards(alpha, 0, Time.unscaledDeltaTime / time);
            yield return null;
        }
    }
}
