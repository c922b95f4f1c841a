/*
 * Holds one menu's settings and turns open and close requests into OnMenuOpen and OnMenuClose
 * messages broadcast to the menu's whole hierarchy, this component included. Opening also
 * activates the menu and its externalObjects. Closing leaves them active, so hiding is left to the
 * root's Release.
 */
using UnityEngine;
using System.Collections.Generic;
using ZDK;

public class UIMenuController : MonoBehaviour
{
	public MenuType type;
	public MenuType defaultBackTarget;

	public UIMenuRoot root;
	public List<Transform> externalObjects;
	public Transform internalCameraTarget;

    public ControlGroup defaultControlGroup;

    public bool useInputBackplate = true;

	/// <summary>
	/// True when no root has attached this menu, which is the case when its scene runs on its own.
	/// </summary>
	public bool isStandAloneLoad
	{
		get { return root == null; }
	}

	public bool disableExternalObjectsOnHide = true;

	// Use this for initialization
	void Start ()
	{
		
	}

	void Awake()
	{
	}

	public void SendClose(bool immediate = false)
	{
		gameObject.BroadcastMessage("OnMenuClose", immediate, SendMessageOptions.DontRequireReceiver);
	}

	public void SendOpen(bool immediate = false)
	{        
		// Activation comes first because BroadcastMessage only reaches active objects.
		gameObject.SetActive(true);

		if (externalObjects != null)
		{
			foreach (Transform trans in externalObjects)
				trans.gameObject.SetActive(true);
        }

		gameObject.BroadcastMessage("OnMenuOpen", immediate, SendMessageOptions.DontRequireReceiver);
	}

    private void OnMenuOpen()
    {
        // Runs from the broadcast above, giving the menu's control group focus on open and
        // discarding it on close.
        if (defaultControlGroup != null)
            defaultControlGroup.Focus();
    }

    private void OnMenuClose()
    {
        if (defaultControlGroup != null)
            defaultControlGroup.Discard();
    }
}
