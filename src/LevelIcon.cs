/*
 * Drives one level button in the level select list. It shows either a lock or the level number
 * with lit and dark stars, and on click starts the chosen level if it is unlocked.
 */
using UnityEngine.UI;
using UnityEngine;

public class LevelIcon : MonoBehaviour {

    public Text levelText;
    public Image lockimage;
    public Image lockimage2;
    public Image[] stars;
    public Image star;
    public Sprite lightStar;
    public Sprite darkStar;
    public int level;
    public int starCount;
    public bool islock;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update () {
		
	}
    public void SetLock()
    {
        islock = true;
        lockimage.enabled = true;
        lockimage2.enabled = true;

        levelText.enabled = false;
    }
    /// <summary>
    /// level and starCount must be set first. The first starCount stars are lit; with 3 stars and
    /// starCount 2, the sprites are light, light, dark.
    /// </summary>
    public void SetUnLock()
    {
        islock = false;
        lockimage.enabled = false;
        lockimage2.enabled = false;
        star.transform.localScale = Vector3.one;

        levelText.enabled = true;
        levelText.text = "" + level;

        for (int i = 0; i < stars.Length; i++)
        {
            if (i < starCount)
            {
                stars[i].sprite = lightStar;
            }
            else
            {
                stars[i].sprite = darkStar;
            }
        }
    }
    public void OnClick()
    {
        MasterAudio.PlaySound("Menu_Click01");

        // The click sound plays even when locked. Only unlocked levels store nowlevel, load the
        // Garage scene through Loading and log an analytics event.
        if (!islock)
        {
            Main.Sington().GetUserData().nowlevel = level;
            Loading.LoadScene("Garage", "Loading");

            GoogleAnalyticsV4.instance.LogEvent("PlayLevel", "Level" + level, "money", 0);
        }
    }
}
