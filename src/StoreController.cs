/*
 * Singleton MonoBehaviour that wraps an IBillingService for in-app purchases. Awake creates the
 * billing service and subscribes to its fetch and purchase events, and Start requests the device
 * product ids listed in ServiceManager.Settings. A successful fetch matches each billing product
 * to a configured StoreProduct and stores it in two dictionaries, one keyed by device id for
 * purchase results and one keyed by store id for lookups. A coroutine timeout reports failure if
 * the service has no data in time. Purchases and restores are forwarded to the service, with
 * analytics around purchases and the bought product applied through ServiceManager on success.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;


public class StoreController : MonoBehaviour
{
    public static readonly string ERROR_TIMEOUT = "ERROR_TIMEOUT";

    public class ProductEntry
    {
        public IAPProduct iapProduct;
        public StoreProduct storeProduct;

        public bool hasValue
        {
            get { return iapProduct != null; }
        }
    }

    /// <summary>
    /// Static, so the service created by the first instance's Awake is shared.
    /// </summary>
    private static IBillingService billingService;


    /// <summary>
    /// Seconds StartFetchTimeout waits before treating a fetch as failed.
    /// </summary>
    public int fetchTimeout = 5;
    public bool debugMode;


    /// <summary>
    /// Keyed by device product id; purchase results are mapped back to their StoreProduct through
    /// this map.
    /// </summary>
    private Dictionary<string, ProductEntry> productBillingCache;
    /// <summary>
    /// Keyed by StoreProduct.productId. It stays null until a fetch succeeds, and hasProductData
    /// and Clear depend on that.
    /// </summary>
    private Dictionary<string, ProductEntry> productCache;


    public event Action<bool> onFetchComplete;

    public bool hasProductData
    {
        get { return !(productCache == null); }
    }

    /// <summary>
    /// This needs a successful fetch first: with productCache still null, LINQ's Select throws
    /// ArgumentNullException.
    /// </summary>
    public List<ProductEntry> GetProducts()
    {
        return productCache.Select(p =>p.Value).ToList();
    }

    /// <summary>
    /// Incremented by each Fetch, so a timeout coroutine can tell whether its attempt is still the
    /// latest.
    /// </summary>
    private int fetchAttempt;

    public bool fetchFailed { get; private set; }

    public bool isFetching { get; private set; }


    public static StoreController Instance { get; private set; }




    private void Awake()
    {
        // A second instance does not destroy itself; it simply never registers, and OnDestroy
        // clears Instance only for the owner.
        if (Instance != null)
            return;


        Instance = this;
		billingService = new EditorBillingService();
        billingService.Init();
        billingService.onFetchComplete += billingService_fetchComplete;
        billingService.onPurchaseComplete += billingService_purchaseComplete;


    }


    void Start()
    {
        Fetch();
    }

    void billingService_purchaseComplete(bool success, IAPProduct product)
    {

        if (success)
        {
            Debug.LogError("Purchase success for product " + product.productId);
            // The product must be in the last fetch's billing cache, otherwise this lookup throws.
            ServiceManager.Apply(productBillingCache[product.productId].storeProduct);
			ProfileManager.Commit();
        }
        else
        {
            Debug.LogError("Purchase Failed for product " + (product == null ? string.Empty : product.productId));

        }
    }

    void billingService_fetchComplete(bool success, List<IAPProduct> productList)
    {
        // Cleared on both outcomes so that a later Fetch may run.
        isFetching = false;
        if (success)
        {

            // Each successful fetch replaces both maps rather than merging into them.
            productCache = new Dictionary<string, ProductEntry>();
            productBillingCache = new Dictionary<string, ProductEntry>();


            foreach (IAPProduct p in productList)
            {

                 
                // SingleOrDefault gives null when no configured item has this deviceProductId, and
                // throws InvalidOperationException if two do.
                var entry = new ProductEntry { iapProduct = p, storeProduct = ServiceManager.Settings.storeItems.SingleOrDefault(sp => sp.deviceProductId == p.productId) };
                // Every billing product is recorded here, whether or not it has a configured
                // match.
                productBillingCache[p.productId] = entry;


                if (entry.hasValue)
                {
                    productCache[entry.storeProduct.productId] = entry;
                }
            }
        }
        else
        {
            Debug.Log("Failed!");
            fetchFailed = true;
        }

        // The timeout coroutine can also raise this event with false.
        if (onFetchComplete != null)
            onFetchComplete(success);


    }

    void OnDestroy()
    {
        if (Instance != this)
            return;

        Instance = null;
    }

    /// <summary>
    /// A fetch starts only when no product data is held and none is running. Otherwise the callback
    /// gets false at once, even when data is already loaded.
    /// </summary>
    public void Fetch(Action<bool> callback = null)
    {
        if (!hasProductData && !isFetching)
        {

            fetchFailed = false;
            isFetching = true;
            StartCoroutine(StartFetchTimeout(++fetchAttempt));
            // The product list is ignored in this callback; the caches are built in
            // billingService_fetchComplete.
            billingService.Fetch(ServiceManager.Settings.GetDeviceStoreItemIds(), (bool success, List<IAPProduct> data) =>

            {
                isFetching = false;
                if (callback != null)
                    callback(success);
            });


        }
        else
        {
            if (callback != null)
                callback(false);
        }
    }

    /// <summary>
    /// After fetchTimeout seconds, a stale attempt is ignored. For example, if attempt 1 times out
    /// after Fetch has already made fetchAttempt 2, nothing happens. Checking fetchFailed first
    /// stops a second false report when the fetch has already failed.
    /// </summary>
    IEnumerator StartFetchTimeout(int currentAttempt)
    {
        yield return new WaitForSeconds(fetchTimeout);
        if (fetchAttempt == currentAttempt && !billingService.hasData)
        {
            isFetching = false;
            if (!fetchFailed)
            {
                fetchFailed = true;
                if (onFetchComplete != null)
                    onFetchComplete(false);
            }
        }
    }

    /// <summary>
    /// Nulling productCache makes hasProductData false, so the next Fetch can run again.
    /// </summary>
    public void Clear()
    {
        productCache = null;
        productBillingCache = null;

    }

    /// <summary>
    /// p.storeProduct must not be null. The completion handler is called on both outcomes, and
    /// crediting the product is left to billingService_purchaseComplete.
    /// </summary>
    public void Purchase(ProductEntry p, Action<bool, StoreProduct> completionHandler)
    {
        AnalyticsController.Instance.StartIAP(p);
        billingService.Purchase(p.iapProduct, p.storeProduct.isConsumable, (success, iapProduct) =>
        {
            if (success)
            {
                AnalyticsController.Instance.CompleteIAP(p);
            }
            else
            {
                AnalyticsController.Instance.FailIAP(p);
            }
            completionHandler(success, p.storeProduct);
        });
    }



    public void RestorePurchases(Action<bool> callback = null)
    {
        StartCoroutine(doRestore(callback));
    }

    /// <summary>
    /// Waits one second, then restores directly if the service has data. Otherwise it fetches
    /// first, and since Fetch answers false while another fetch is running, the restore is skipped
    /// in that case.
    /// </summary>
    IEnumerator doRestore(Action<bool> callback = null)
    {


        yield return new WaitForSeconds(1);
        if (!billingService.hasData)
        {
            Fetch(success =>
            {
                if (success)
                {
                    billingService.RestorePurchases(callback);
                }
                else if (callback != null)
                {
                    callback(false);
                }
            });
        }
        else
        {
            billingService.RestorePurchases(callback);
        }
    }

    public ProductEntry GetProduct(string productId)
    {
        // Returns null both before any fetch and for unknown ids.
        if (productCache == null || !productCache.ContainsKey(productId))
            return null;
        return productCache[productId];

    }

}
