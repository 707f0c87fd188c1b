using UnityEngine;
using System.Collections;

public class GoUpTriger : MonoBehaviour {
	public GameObject car;

	public bool havePeople;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// V and C work only while someone stands in this car's trigger.
		if(havePeople&&Input.GetKeyDown(KeyCode.V))
		{
			// The ride method runs by name after the fade, so renaming DoRide or DoUnRide breaks
			// this silently.
			FadeEffect.DoFade(1f,this.gameObject,"DoRide");
			MasterAudio.PlaySound("Ride");
		}
		if(havePeople&&Input.GetKeyDown(KeyCode.C))
		{
			FadeEffect.DoFade(1f,this.gameObject,"DoUnRide");
			MasterAudio.PlaySound("Ride");
		}
	}

	private void DoUnRide()
	{
		Hashtable param = new Hashtable();
		param.Add("RideCar", this);
		// The car is disabled before listeners hear UnRideCar.
		car.GetComponent<VehicleController>().isCanUse = false;
		NotificationCenter.DefaultCenter.PostNotification(this, "UnRideCar", param);
	}

	private void DoRide()
	{
		// The car is enabled before RideCar is posted, so listeners already see it usable.
		car.GetComponent<VehicleController>().isCanUse = true;
		Hashtable param = new Hashtable();
		param.Add("RideCar", this);
		NotificationCenter.DefaultCenter.PostNotification(this, "RideCar", param);
	}

	void OnTriggerEnter(Collider other)
	{
		havePeople = true;
	}

	void OnTriggerExit(Collider other)
	{
		havePeople = false;
	}
}
