/*
 * On Start and from the context menu, hides every object in inHandObjects and shows one of them
 * chosen at random.
 */
using UnityEngine;

public class RandomObjectInHand : MonoBehaviour {

	public GameObject[] inHandObjects;
	public int pesent = 50;

	void Start () {
	
		ChangeObject ();
	}

	[ContextMenu("ChangeObject")]
	public void ChangeObject(){

		for (int i = 0; i < inHandObjects.Length; i++) {
			inHandObjects[i].SetActive(false);
		}
		// The upper bound is exclusive, so the index always falls within the array.
		inHandObjects [Random.Range (0, inHandObjects.Length)].SetActive(true);
	}
	
}
