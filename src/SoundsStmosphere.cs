using UnityEngine;

/// <summary>
/// The bus's boarding sounds. The play calls come every frame while a passenger is in range, so a
/// sound is not started again before soundLength has passed.
/// </summary>
public class SoundsStmosphere : MonoBehaviour
{
    public static SoundsStmosphere Instance;

    public float getOnDistanceOffset = 0.5f;
    public float getOffDistanceOffset = 0.5f;
    public string[] getOnSounds = { "GetOn1", "GetOn2" };
    public string[] getOffSounds = { "GetOff1", "GetOff2" };
    public float soundLength = 1f;

    float getOnEnd;
    float getOffEnd;

    void Awake()
    {
        Instance = this;
    }

    public void PlayRandomGetOnSounds()
    {
        getOnEnd = PlayRandom(getOnSounds, getOnEnd);
    }

    public void PlayRandomGetOffSounds()
    {
        getOffEnd = PlayRandom(getOffSounds, getOffEnd);
    }

    float PlayRandom(string[] sounds, float end)
    {
        if (Time.time < end)
        {
            return end;
        }
        MasterAudio.PlaySound(sounds[Random.Range(0, sounds.Length)]);
        return Time.time + soundLength;
    }

    public void CloseBusDoor()
    {
        MasterAudio.PlaySound("doorclose");
    }
}
