/*
 * Holds the stat upgrade buttons for the active vehicle, refreshing them on enable and after each
 * purchase. It leaves by clearing previews and going back through the PlaneSelectController found
 * among its ancestors.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneUpgradeMenu : MonoBehaviour
{

    public List<UpgradeButton> buttons;

    PlaneSelectController controller;

    // Use this for initialization
    void Awake()
    {
        controller = NGUITools.FindInParents<PlaneSelectController>(gameObject);
    }

    void OnEnable()
    {
        if (PlayState.current.activeVehicle != null)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        foreach (var button in buttons)
        {
            button.Refresh();
        }
    }

    void OnPressAction2()
    {
        OnClick_Back();
    }

    public void OnClick_Back()
    {
        controller.ClearPreviews();
        controller.Back();
    }

    void Start()
    {
    }

    public void Buy(UpgradeButton upgradeButton)
    {
        ShopService.PurchaseStatUpgrade(PlayState.current.activeVehicle, upgradeButton.stat);
        // Refreshing afterwards lets every button re-read ownership and price.
        Refresh();
    }
}
