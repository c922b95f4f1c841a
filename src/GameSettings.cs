/*
 * Asset that holds game-wide tuning: leagues and defaults, scoring values, vehicle classes,
 * starting currency and store products. It also has two helpers, one that formats a soft-currency
 * amount and one that lists the store item ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSettings : ScriptableObject
{
    [Range(0, 1)] public float fun;

    /// <summary>
    /// Used with string.Format, with the amount as argument 0; the default turns 1000 into $1000.
    /// </summary>
    public string softCurrencyFormatString = @"${0}";

    public int dataVersion = 1;

    public List<League> leagues;
    public League defaultLeague;
    public AbstractEvent defaultEvent;
    public Vehicle defaultVehicle;
    public RaceBoost videoBoost;

    public Material upgradeHighlight;


    public string facebookLikeUrl;
    public string twitterFollowUrl;

    //Rewards

	public Reward facebookLikeReward;
    public Reward twitterFollowReward;

    //Score

    public int scorePerCoin = 5;

    //Level complete scoring.
    public int scoreLapEndPosiion1 = 1000;
    public int scoreLapEndPosiion2 = 500;
    public int scoreLapEndPosiion3 = 250;

    public int scoreOvertake = 100;

    public int scorePerGate = 100;

    public float scorePerMeter = 0.5f;

    public List<VehicleClass> vehicleClasses;

    public float contrailHangarOpacity = 0.3f;

    public int startingHardCurrency = 100;
    public int startingSoftCurrency = 1000;

    public List<StoreProduct> storeItems;

    /// <summary>
    /// Formatting is driven entirely by softCurrencyFormatString, so changing that field changes
    /// every amount shown through this method.
    /// </summary>
    public string formatSoftCurrency(int value)
    {
        return string.Format(softCurrencyFormatString, value);
    }

    public List<string> GetDeviceStoreItemIds()
    {
        List<string> deviceProducts = new List<string>();
        // The result keeps the order of storeItems; an empty list gives an empty result.
        foreach(StoreProduct storeProduct in storeItems)
        {
            // deviceProductId returns productId, so the result is the plain product ids.
            deviceProducts.Add(storeProduct.deviceProductId);
        }

        return deviceProducts;
    }
}
