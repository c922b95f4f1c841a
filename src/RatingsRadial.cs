/*
 * Draws a stat rating as two radial sliders, with current for the value in effect and upgrade for
 * the value with the upgrade.
 */
using UnityEngine;

public class RatingsRadial : MonoBehaviour {

    public UIRadialSlider current;
    public UIRadialSlider upgrade;

    public void Refresh(Vehicle vehicle, StatType stat, bool showUpgrade)
    {
        if (vehicle.rating == null)
        {
            // A vehicle without a rating only logs a warning and leaves the sliders unchanged.
            Debug.LogWarning(vehicle.name + " has no configured rating");
            return;
        }

        // upgrades have been applied already.
        bool isOwned = ProfileManager.isUpgradeUnlocked(vehicle, stat);
        float withNoUpgrade = vehicle.rating.GetValue(stat, false);
        float withUpgrade = vehicle.rating.GetValue(stat, true);

        if (isOwned)
        {
            upgrade.value = withUpgrade;
            current.value = withUpgrade;
        }
        else
        {
            // Without showUpgrade both sliders show the base value, so no upgrade band appears; an
            // owned upgrade shows the upgraded value on both.
            withUpgrade = showUpgrade ? withUpgrade : withNoUpgrade;
            current.value = withNoUpgrade;
            upgrade.value = withUpgrade;
        }

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
