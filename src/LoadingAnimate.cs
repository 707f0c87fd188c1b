using UnityEngine;
using DG.Tweening;

public class LoadingAnimate : MonoBehaviour {
    /// <summary>
    /// Holds the Loading reference and the car image used on the loading screen.
    /// </summary>
    public Loading loading;
    public RectTransform car;

    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
