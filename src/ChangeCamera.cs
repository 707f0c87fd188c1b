/*
 * Runs a timed three-step camera sequence on the SmoothFollow aimed at SquareOusideTarget. It
 * makes a faded switch to the first named camera, an instant switch to the second after DelayTime1
 * seconds, then the third after DelayTime2 more seconds. Start must run first, since it fetches
 * smoothFollow.
 */
using UnityEngine;

public class ChangeCamera : MonoBehaviour {

	public SmoothFollow smoothFollow;
	public Transform SquareOusideTarget;
	public string SquareOusideTargetCamera0 = "Camera_SquareOutsidePoint0";
	public float DelayTime1= 1;
	public string SquareOusideTargetCamera1 = "Camera_SquareOutsidePoint1";
	public float DelayTime2 = 1;
	public string SquareOusideTargetCamera2 = "Camera_SquareOutsidePoint2";


	void Start () {
	
		// Replaces any value assigned in the Inspector with the SmoothFollow on this same
		// GameObject.
		smoothFollow = GetComponent<SmoothFollow> ();

	}
	
	[ContextMenu("SmoothChangeToSquareOusideTargetCamera")]
	public void SmoothChangeToSquareOusideTargetCamera(){

		smoothFollow.target = SquareOusideTarget;

		smoothFollow.ChangeCameraByNameWithFade(SquareOusideTargetCamera0,0.5f,0);

		// Invoke looks the method up by its name string, so renaming a step method breaks the
		// chain without a compile error.
		Invoke("DelayChangetoStartCamera1",DelayTime1);
	}

	public void DelayChangetoStartCamera1(){

		smoothFollow.target = SquareOusideTarget;

		smoothFollow.ChangeCameraByName(SquareOusideTargetCamera1,true);
		
		Invoke("DelayChangetoStartCamera2",DelayTime2);
		
	}

	public void DelayChangetoStartCamera2(){
		
		smoothFollow.target = SquareOusideTarget;

		smoothFollow.ChangeCameraByName(SquareOusideTargetCamera2,true);

	}

}
