/*
 * Drives one stat upgrade button. The first click selects it, which focuses that stat on the
 * PlaneSelectController, and a second click on the selected, unowned button buys through the
 * parent PlaneUpgradeMenu. Refresh redraws the highlight, price, rating preview and buy marker
 * from ownership and focus.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour {

    public StatType stat;
    bool isOwned;

    /// <summary>
    /// Selection follows the controller's focused upgrade, not this button's ControlButton state.
    /// </summary>
    public bool isSelected { get { return controller.focusedUpgrade.HasValue && controller.focusedUpgrade.Value == stat;} }

    public UILabel price;

    PlaneSelectController controller;
    PlaneUpgradeMenu upgradeMenu;
    ControlButton controlButton;

    public UISprite highlight;
    public RatingsRadial rating;
    public Transform buy;

    // Use this for initialization
    void Awake()
    {
        controller = NGUITools.FindInParents<PlaneSelectController>(gameObject);
        upgradeMenu = NGUITools.FindInParents<PlaneUpgradeMenu>(gameObject);
        controlButton = GetComponent<ControlButton>();
    }

    void Start()
    {

    }

    public void Select()
    {
        OnClick();
    }

    void OnClick()
    {
        // Clicks are ignored while the controller blocks input.
        if (!controller.allowInput)
            return;

        if (!controlButton.isSelected)
        {
            controlButton.Select();
        }
        else if (!isOwned)
        {
            upgradeMenu.Buy(this);
        }
    }

    void OnEnable()
    {
        if (PlayState.current.activeVehicle != null)
        {
            Refresh();
        }
    }

    void OnControlSelect(bool isSelected)
    {
        if (isSelected)
        {
            controller.FocusUpgrade(stat);
        }
        Refresh();
    }

    public void Refresh()
    {
        isOwned = ProfileManager.isUpgradeUnlocked(PlayState.current.activeVehicle, stat);

        highlight.gameObject.SetActive(isSelected);

        price.text = isOwned ? "Owned" : ServiceManager.Settings.formatSoftCurrency(PlayState.current.activeVehicle.getUpgradePrice(stat));

        // Passing true previews the upgraded value when the upgrade is not yet owned.
        rating.Refresh(PlayState.current.activeVehicle, stat, true);

        // The buy marker appears only on the focused button whose upgrade is still locked.
        buy.gameObject.SetActive(isSelected && !isOwned);
    }
}
