using UnityEngine;

/// <summary>
/// On the loading scene: loads the scene that LoadScene asked for.
/// </summary>
public class Loading : MonoBehaviour
{
    public static string loadName;

    public static void LoadScene(string sceneName, string loadingScene)
    {
        loadName = sceneName;
        Application.LoadLevel(loadingScene);
    }

    void Start()
    {
        Application.LoadLevel(loadName);
    }
}
