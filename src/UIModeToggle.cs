/*
 * Shows a highlight sprite as the selected state, hidden on Awake. A click sends targetMethod to
 * target with no argument, while setSelected only toggles the highlight.
 */
using UnityEngine;

public class UIModeToggle : MonoBehaviour
{
	public UISprite highlight;
	public GameObject target;
	public string targetMethod;

    public bool isSelected { get { return highlight.gameObject.activeSelf; } }

    public void setSelected(bool value)
    {
        highlight.gameObject.SetActive(value);
    }

	// Use this for initialization
	void Awake ()
	{
		highlight.gameObject.SetActive(false);
	}

	public void Select()
	{
		target.SendMessage(targetMethod);
	}

	void OnClick()
	{
		Select();
	}

	void Start ()
	{
	
	}
}
