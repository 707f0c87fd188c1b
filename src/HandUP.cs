/*
 * When a Player-tagged collider enters, raises hands on the first one or more child DancePeople,
 * then waits for an exit before doing it again.
 */
using UnityEngine;

public class HandUP : MonoBehaviour {

	public DancePeople[] person;
	public int handUpCount;
	public bool HandUpFlag = true;

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player"  && HandUpFlag) {
			person = GetComponentsInChildren<DancePeople> ();

			// The upper bound is exclusive, so the count runs from 1 to person.Length.
			handUpCount = Random.Range (1, person.Length+1);
			for(int i=0;i<handUpCount;i++){

				person [i].HandUp ();
			}

			HandUpFlag = false;
		}

	}

	void OnTriggerExit(Collider other) {
		if (other.tag == "Player") {
			HandUpFlag = true;
		} 
	}
}
