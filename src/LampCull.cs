/*
 * Keeps the projector off until this object's renderer becomes visible, and turns it off again
 * when unseen.
 */
using UnityEngine;

public class LampCull : MonoBehaviour {
	public Projector light;

	// Use this for initialization
	void Start () {
		light.enabled = false;
	}

	void OnBecameInvisible() {
		light.enabled = false;
	}
	
	void OnBecameVisible() {
		light.enabled = true;
	}
}
