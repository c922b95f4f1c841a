/*
 * Runs the shop screen. Opening it fills the list and reward labels, then either refreshes at once
 * or shows a fetching indicator until the store's fetch-complete event arrives; OnEnable and
 * OnDisable add and remove that handler. A successful fetch hides the indicator and refreshes the
 * list, extra coins, social buttons and coin doubler. A failed fetch the shop was waiting on shows
 * a dialog that backs out. The social buttons grant their reward, mark it pending and open a link,
 * and the next application pause refreshes and shows the reward dialog.
 */
using UnityEngine;
using System.Collections;

public class ShopUIController : MonoBehaviour
{

    public TweenToggle fetchingProductDataTween;
    public ShopList shopList;
    public ShopCoinDoubler coinDoubler;
    public ShopExtraCoins extraCoins;
    public StoreProduct doublerProduct;

    public UIButton facebookButton;
    public UILabel facebookRewardLabel;


    public UIButton twitterButton;
    public UILabel twitterRewardLabel;

    /// <summary>
    /// True while this opening of the shop is waiting on a store fetch.
    /// </summary>
    bool triggeredFetch;

    void OnMenuOpen()
    {
        // Set again below if this opening starts or waits on a fetch, so only that fetch's
        // failure shows a dialog.
        triggeredFetch = false;
        shopList.Refresh();

        facebookRewardLabel.text = "+" + ServiceManager.Settings.formatSoftCurrency(ServiceManager.Settings.facebookLikeReward.softCurrency);
        twitterRewardLabel.text = "+" + ServiceManager.Settings.formatSoftCurrency(ServiceManager.Settings.twitterFollowReward.softCurrency);

        // With no store the indicator is hidden; Refresh also returns at once in this case.
        if (StoreController.Instance == null)
        {
            fetchingProductDataTween.gameObject.SetActive(false);
            Refresh();
            return;
        }


        // A fetch that is already running is waited on rather than started again.
        if (StoreController.Instance.isFetching)
        {
            fetchingProductDataTween.Show(false);
            triggeredFetch = true;
        }
        else if (!StoreController.Instance.hasProductData)
        {
            fetchingProductDataTween.Show(false);
            triggeredFetch = true;
            StoreController.Instance.Fetch(null);
        }
        else
        {
            fetchingProductDataTween.Hide(false);
            Refresh();
        }
    }

    void OnEnable()
    {
        if (StoreController.Instance != null)
            StoreController.Instance.onFetchComplete += Instance_onFetchComplete;
    }

    void OnDisable()
    {
        if (StoreController.Instance != null)
            StoreController.Instance.onFetchComplete -= Instance_onFetchComplete;
    }

    void Instance_onFetchComplete(bool success)
    {
        Debug.Log("Shop UI Controller fetch complete: " + success);
        if (success)
        {
            fetchingProductDataTween.Hide(false);
            Refresh();
        }
        else
        {
            // Failures of fetches the shop did not wait on are ignored here.
            if (triggeredFetch)
            {
                triggeredFetch = false;
                // No failure dialog is shown over one that is already open.
                if (!DialogManager.isOpen)
                {
                    Dialogs.FetchProductDataFailed(() =>
                    {
                        GlobalUI.Back(false);
                    });
                }
            }
        }
    }

    void Refresh()
    {
        if (StoreController.Instance == null)
            return;

        shopList.Refresh();
        extraCoins.Refresh();

        // Each social button stays enabled only until its reward is unlocked.
        facebookButton.isEnabled = !ProfileManager.isRewardUnlocked(ServiceManager.Settings.facebookLikeReward);
        twitterButton.isEnabled = !ProfileManager.isRewardUnlocked(ServiceManager.Settings.twitterFollowReward);

        if (StoreController.Instance.hasProductData)
        {
            foreach (StoreController.ProductEntry product in StoreController.Instance.GetProducts())
            {
                // Matches by reference to the configured doublerProduct; if no product matches,
                // the doubler is left as it was.
                if (product.storeProduct == doublerProduct)
                {
                    coinDoubler.SetData(product);
                }
            }
        }
    }

    void OnBack()
    {
        if (!DialogManager.isOpen)
        {
            GlobalUI.Back(false);
        }
    }

    public void OnClick_Facebook()
    {
        if (!ProfileManager.isRewardUnlocked(ServiceManager.Instance.settings.facebookLikeReward))
        {
            StartCoroutine(doFacebookReward());
        }
    }

    public void OnClick_Twitter()
    {
        if (!ProfileManager.isRewardUnlocked(ServiceManager.Instance.settings.twitterFollowReward))
        {
            StartCoroutine(doTwitterReward());
        }
    }

    /// <summary>
    /// Set once a reward is granted and its link opened, and consumed by the next
    /// OnApplicationPause.
    /// </summary>
    bool pendingTwitterReward;
    bool pendingFacebookReward;

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // Facebook is checked first, so if both are pending, one pause handles only Facebook
            // and the Twitter reward waits for a later pause.
            if (pendingFacebookReward)
            {
                pendingFacebookReward = false;
                Refresh();
                StartCoroutine(showFacebookReward());
            }
            else if (pendingTwitterReward)
            {
                pendingTwitterReward = false;
                Refresh();
                StartCoroutine(showTwitterReward());
            }
        }
    }

    IEnumerator showTwitterReward()
    {
        // After two seconds the wait dialog opened by the click is dismissed and replaced with the
        // reward amount.
        yield return new WaitForSeconds(2f);
        DialogManager.Dismiss(false);
        Dialogs.TwitterReward(ServiceManager.Instance.settings.twitterFollowReward.softCurrency);
    }

    IEnumerator showFacebookReward()
    {
        yield return new WaitForSeconds(2f);
        DialogManager.Dismiss(false);
        Dialogs.FacebookReward(ServiceManager.Instance.settings.facebookLikeReward.softCurrency);
    }

    IEnumerator doTwitterReward()
    {
        Dialogs.PleaseWait();
        yield return new WaitForSeconds(1f);
        // The reward is applied before the link opens, so it does not depend on what happens on
        // the linked page.
        ServiceManager.Apply(ServiceManager.Instance.settings.twitterFollowReward);
        pendingTwitterReward = true;
        Application.OpenURL(ServiceManager.Settings.twitterFollowUrl);
    }

    IEnumerator doFacebookReward()
    {
        Dialogs.PleaseWait();
        yield return new WaitForSeconds(1f);
        ServiceManager.Apply(ServiceManager.Instance.settings.facebookLikeReward);
        pendingFacebookReward = true;
        Application.OpenURL(ServiceManager.Settings.facebookLikeUrl);
    }

}
