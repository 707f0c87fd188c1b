/*
 * Plays the Help tween when enabled; its buttons change scenes, and both level and play open level
 * select.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		UITween.ShowTween("Help");
	}

	public void OnBack()
	{
		ChangeScene.StartChange("Cover");
	}

	public void OnLevel()
	{
		ChangeScene.StartChange("LevelSelect");
	}

	public void OnPlay()
	{
		ChangeScene.StartChange("LevelSelect");
	}
}
