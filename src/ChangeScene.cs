using UnityEngine;
using DG.Tweening;

public class ChangeScene
{
    public static string lastSceneName;

    /// <summary>
    /// Loads the scene once the fade has covered the screen.
    /// </summary>
    public static void StartChange(string sceneName, float time = 1f)
    {
        lastSceneName = Application.loadedLevelName;
        FadeEffect.DoFade(time, null, string.Empty);
        DOVirtual.DelayedCall(time, () => Application.LoadLevel(sceneName));
    }
}
