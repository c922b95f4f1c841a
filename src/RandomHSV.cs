/*
 * At start, gives every child renderer's material one shared color from HSBColor(random 0–1, 1,
 * 1).
 */
using UnityEngine;

public class RandomHSV : MonoBehaviour {
	void Start() {
		HSBColor randColor = new HSBColor(Random.Range(0f, 1f), 1f, 1f);
		Color c = randColor.ToColor();
		foreach(Renderer r in transform.GetComponentsInChildren<Renderer>()){
			r.material.color = c;
		}
	}
}
