/*
 * Single-instance component that looks up remote coin amounts for store products through an
 * RpsData component on the same object.
 */
using UnityEngine;

public class RemoteConfigController : MonoBehaviour
{
    RpsData rpsData;

    public static RemoteConfigController Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// The first instance claims Instance and later ones leave it alone; OnDestroy clears it only
    /// for its owner.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            return;
        }
        
        Instance = this;
    }
    
    void OnDestroy()
    {
        if (Instance != this)
        {
            return;
        }
        
        Instance = null;
    }

    void Start () {
        rpsData = GetComponent<RpsData> ();
    }

    public static int GetSoftCurrency(StoreProduct product) {
        // Any exception, including a missing Instance or an rpsData not yet set by Start, falls
        // back to the product's default amount.
        try {
            string key = "PRODUCT_SOFT_CURRENCY_" + product.productId;
            return (int)Instance.rpsData.GetUpdatedVariable(key, product.defaultSoftCurrency);
        } catch(System.Exception ex) {
            Debug.LogError("Failed to read data from Aftertouch: " + ex);
            return product.defaultSoftCurrency;
        }
    }
}
