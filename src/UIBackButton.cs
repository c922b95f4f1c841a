/*
 * On click, sends a back action to the chosen menu root, but only while this button's menu is
 * open. For the Title root it does nothing while any Global menu is open, so the overlay has to
 * close first.
 */
using UnityEngine;
using ZDK;

public class UIBackButton : MonoBehaviour
{
	public UIMenuRoot.UIMenuRootType target;
    private bool sendBack;

	void Start()
    {
	}

    void OnMenuClose()
    {
        sendBack = false;
    }

    void OnMenuOpen()
    {
        sendBack = true;
    }

    void OnClick()
    {        
        if (!sendBack)
            return;

		switch (target)
		{
		case UIMenuRoot.UIMenuRootType.Global:
			UIMenuRoot.Global.CloseActive();
			break;
		
		case UIMenuRoot.UIMenuRootType.Title:
			if (!UIMenuRoot.Global.isOpen)
				TitleUI.Back();
			else
				Debug.Log("Global is open, ignoring");
			break;
			
		}
	}
}
