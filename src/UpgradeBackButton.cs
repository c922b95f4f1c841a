/*
 * Clears the plane select previews whenever this back control becomes selected, using a
 * PlaneSelectController found among its ancestors in Awake.
 */
using UnityEngine;

public class UpgradeBackButton : MonoBehaviour {

    PlaneUpgradeMenu upgradeMenu;
    PlaneSelectController controller;

	// Use this for initialization
	void Start () {
	    
	}

    void Awake()
    {
        upgradeMenu = NGUITools.FindInParents<PlaneUpgradeMenu>(gameObject);
        controller = NGUITools.FindInParents<PlaneSelectController>(gameObject);
    }

    void OnControlSelect(bool isSelected)
    {
        if (isSelected)
        {
            controller.ClearPreviews();
        }
    }
}
