/*
 * Every waitTime seconds, sets the material's main texture to textures[0] or textures[1] with even
 * odds, and never stops.
 */
using UnityEngine;
using System.Collections;

public class FoodSpuareMatChange : MonoBehaviour {

	public Material FootBallSpuareMat;
	public Texture[] textures;

	public float waitTime = 0.5f;

	void Start () {
		StartCoroutine (change ());

	}

	IEnumerator change(){
		while (true) {
			// The integer overload excludes 100, so 0 to 49 is exactly half of the 100 possible
			// values.
			float tempNumber = Random.Range (0, 100);

			if (tempNumber < 50) {

				if (textures [0] != null) {
					FootBallSpuareMat.SetTexture ("_MainTex", textures [0]);
				}
			} else {
				if (textures [1] != null) {
					FootBallSpuareMat.SetTexture ("_MainTex", textures [1]);
				}
			}

			yield return new WaitForSeconds (waitTime);
		}
	}
	
}
