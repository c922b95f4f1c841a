/*
 * Exposes the sibling UILabel's text as a property; the label is cached in Awake, so text works
 * only after that.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ControlLabel : MonoBehaviour {
	private UILabel label;

	// Use this for initialization
	void Awake () {
		label = GetComponent<UILabel>();
	}

	public string text { 
		get {
			return label.text;
		}
		set {
			label.text = value;
		}
	}

	void Start () {
	
	}
}
