using UnityEngine;
using System.Collections;

public class animatedTexture : MonoBehaviour {
	public Texture2D[] images;
	public float timeBetweenFrames = 0.3f;

	/// <summary>
	/// Loops through images while there are any, holding each for timeBetweenFrames seconds; started by name on
	/// each enable.
	/// </summary>
	IEnumerator play() {
		while(images.Length > 0){
			for(int i = 0; i < images.Length; i++){
				renderer.material.SetTexture("_MainTex", images[i]);
				yield return new WaitForSeconds(timeBetweenFrames);
			}
		}
	}

	void OnEnable() {
		StartCoroutine("play");
	}

	void Update() {
	
	}
}
