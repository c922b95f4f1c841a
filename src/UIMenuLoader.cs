/*
 * Runs in each menu scene. When the target root is registered, it hides the menu, hands it to the
 * root with Attach and destroys itself. Otherwise the scene was loaded alone, and the menu is
 * opened in place.
 */
using UnityEngine;

public class UIMenuLoader : MonoBehaviour
{
	public UIMenuController menu;
	public UIMenuRoot.UIMenuRootType targetUI;

	void Start()
	{
		if (UIMenuRoot.isLoaded(targetUI))
		{
            menu.gameObject.SetActive(false);
            if (menu.externalObjects != null)
            {
                foreach (Transform trans in menu.externalObjects)
                    trans.gameObject.SetActive(!menu.disableExternalObjectsOnHide);
            }

            UIMenuRoot.Get(targetUI).Attach(menu);
			Destroy(gameObject);

            foreach (MonoBehaviour comp in GetComponents<MonoBehaviour>())
                comp.gameObject.SetActive(false);
		}
		else
            menu.BroadcastMessage("OnMenuOpen", false, SendMessageOptions.DontRequireReceiver);

    }
}
