/*
 * Half a second after Start, compares the previous scene name with each entry of loadAdSceneNames,
 * and checks for a load from LevelSelect into an in-game scene.
 */
using UnityEngine;

public class LoadAD : MonoBehaviour
{
    public string[] loadAdSceneNames;
    // Use this for initialization
    void Start()
    {
        Invoke("LoadAd", 0.5f);
    }


    void LoadAd()
    {
        for (int i = 0; i < loadAdSceneNames.Length; i++)
        {
            if (ChangeScene.lastSceneName == loadAdSceneNames[i])
            {
            }
        }

        if (ChangeScene.lastSceneName == "LevelSelect" && Loading.loadName.Contains("ingame"))
        {
        }

    }
}
