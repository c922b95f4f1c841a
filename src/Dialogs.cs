/*
 * Wraps DialogManager.Open for the game's fixed dialogs: wait messages with no button, one-button
 * notices that close the dialog, and two-button confirmations that run actions supplied by the
 * caller. Several confirmations close with DialogManager.Dismiss(false) before or after the
 * caller's action. PauseMenuRestart and PauseMenuQuit only invoke the action. CheckInternet gates
 * store access and shows the unavailable notice when the device reports no reachability.
 */
using UnityEngine;
using System.Linq;
using Prime31;
using ZDK;

public static class Dialogs 
{
    /// <summary>
    /// ExtraCoinWait and LargeAdWait show identical text and have no button, so they stay open
    /// until code dismisses them.
    /// </summary>
    public static void ExtraCoinWait()
    {
        DialogManager.Open("A word from our sponsors...", "Please wait");
    }
    
    public static void LargeAdWait()
    {
        DialogManager.Open("A word from our sponsors...", "Please wait");
    }
    
    public static void ExtraCoinsComplete(Reward reward)
    {
        // A null reward is only logged, and no dialog opens.
        if(reward == null)
        {
            Debug.LogError("Null reward from Everyplay");
        }
        else
        {
            DialogManager.Open("Free coins!", "You've earned " + reward.softCurrency + " free coins!", "Awesome!", DialogManager.Dismiss, false);
        }
    }
    
    public static void ExtraCoinsUnavailable()
    {
        DialogManager.Open("Extra Coins", "No extra coins are available at the moment. Try again later!", "Ok", DialogManager.Dismiss, false);        
    }

    public static void VideoAdsUnavailable()
    {
        DialogManager.Open("Video Ads", "No videos are available at the moment. Try again later!", "Ok", DialogManager.Dismiss, false);        
    }
    
    public static void PurchasingWait()
    {
        DialogManager.Open("Purchasing", "Please wait");
    }
    
    public static void PurchaseFailed()
    {
        DialogManager.Open("Oops", "We couldn't complete your purchase.", "Ok", DialogManager.Dismiss, false);
    }
    
    /// <summary>
    /// Reads title and description from product.iapProduct, so both product and iapProduct must be
    /// non-null.
    /// </summary>
    public static void PurchaseSuccessful(StoreController.ProductEntry product)
    {
        DialogManager.Open("Success", "Purchase successful: " + product.iapProduct.title + " - " + product.iapProduct.description, "Ok", DialogManager.Dismiss, false);
    }
    
    /// <summary>
    /// PleaseWait and FetchingProductData open with an empty title and no button.
    /// </summary>
    public static void PleaseWait()
    {
        DialogManager.Open(string.Empty, "Please Wait");
    }
    
    public static void FetchingProductData()
    {
        DialogManager.Open(string.Empty, "Loading Shop");
    }
    
    /// <summary>
    /// The OK handler dismisses first and then invokes callback, so the callback can open the next
    /// dialog. callback must not be null because Invoke is called on it directly.
    /// </summary>
    internal static void FetchProductDataFailed(System.Action callback)
    {
        DialogManager.Open(string.Empty, "Could not load shop", "OK", delegate
        {
            DialogManager.Dismiss(false);
            callback.Invoke();
        });
    }

    internal static void VideoAdForBoost(System.Action showVideo, System.Action cancel)
    {
        // Sure dismisses before showVideo runs, while No thanks runs cancel before dismissing.
        DialogManager.Open("Earn Free Coin Magnet", "Would you like to watch a video for a free coin magnet?", "Sure", delegate { DialogManager.Dismiss(false); showVideo(); }, "No thanks", delegate { cancel(); DialogManager.Dismiss(false); });
    }
    
    internal static void VideoAdForFreeCoins(System.Action showVideo, System.Action cancel, int coins)
    {
        DialogManager.Open("Earn Free Coins", string.Format("Would you like to watch a video for a {0} free coins?", coins), "Sure", delegate { DialogManager.Dismiss(false); showVideo(); }, "No thanks", delegate { cancel(); DialogManager.Dismiss(false); });
    }
    
    public static void FacebookReward(int coins)
    {
        // FacebookReward and TwitterReward pass DialogManager.Dismiss itself rather than the
        // Dismiss(false) used by the confirmation buttons.
        DialogManager.Open("Facebook", string.Format("You've received {0} coins", coins), "Ok", DialogManager.Dismiss);
    }
    
    public static void TwitterReward(int coins)
    {
        DialogManager.Open("Twitter", string.Format("You've received {0} coins", coins), "Ok", DialogManager.Dismiss);
    }
    
    public static void RestoringPurchases()
    {
        DialogManager.Open("Restoring Purchases", "Please Wait");
    }
    
    public static void RestoringPurchasesSuccessful()
    {
        DialogManager.Open("Restoring Purchases", "Your purchases have been restored", "Ok", DialogManager.Dismiss);
    }
    
    public static void RestoringPurchasesFailed()
    {
        DialogManager.Open("Restoring Purchases", "Could not restore purchases at this time", "Ok", DialogManager.Dismiss);
    }
    
    public static void ConfirmQuit(System.Action quit)
    {
        DialogManager.Open("Confirm Quit", "Are you sure you want to quit?", "Yes", delegate { DialogManager.Dismiss(false); quit(); }, "No", DialogManager.Dismiss);
    }
    
    public static void PauseMenuRestart(System.Action restart)
    {
        // These lambdas only invoke the action, and unlike ConfirmQuit neither Yes button
        // dismisses the dialog here.
        DialogManager.Open("Restart Race", "Are you sure you want to restart?", "Sure do!", () => restart(), "Nah", DialogManager.Dismiss);
    }
    
    public static void PauseMenuQuit(System.Action quit)
    {
        DialogManager.Open("Quit Race", "Are you sure you want to quit?", "Sure do!", () => quit(), "Nah", DialogManager.Dismiss);
    }

    public static void InternetUnavailable()
    {
        DialogManager.Open("Internet Not Available", "Cannot connect to the internet", "Ok", DialogManager.Dismiss);
    }

    public static void IAPNotification()
    {
        DialogManager.Open("Free To Play", "Tail Drift is a free game, but some optional items can be purchased and will charge your iTunes account. You can disable these In-App Purchases in your device’s settings.", "Ok", DialogManager.Dismiss);
    }

    /// <summary>
    /// Returns true unless reachability is NotReachable, and only a false result shows the Internet
    /// Not Available notice.
    /// </summary>
    public static bool CheckInternet()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            InternetUnavailable();
            return false;
        }
        return true;
    }
}
