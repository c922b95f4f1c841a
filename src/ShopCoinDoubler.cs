/*
 * Sells the coin doubler product. A click shows a wait dialog and starts a store purchase, and the
 * callback runs a coroutine that replaces that dialog with a result dialog after one second.
 * SetData shows the price, or disables the button and shows ownedText once ProfileManager reports
 * the doubler unlocked.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ShopCoinDoubler : MonoBehaviour
{

    public UIButton buyButton;
    public UILabel buyText;
    public StoreController.ProductEntry product;

    public string ownedText = "owned";

    IEnumerator DismissDialog(StoreController.ProductEntry product, bool ok)
    {
        yield return new WaitForSeconds(1f);
        DialogManager.Dismiss(false);
        if (ok)
        {
            Dialogs.PurchaseSuccessful(product);
            // Re-reading ownership after a successful buy switches the button to its owned state.
            SetData(product);
        }
        else
        {
            Dialogs.PurchaseFailed();
        }
    }

    public void OnClick_Buy()
    {
        Dialogs.PurchasingWait();
        StoreController.Instance.Purchase(product, (ok, p) =>
        {
            this.StartCoroutine(DismissDialog(product, ok));
        });
    }

    public void SetData(StoreController.ProductEntry p)
    {
        product = p;

        if (ProfileManager.doubleUnlocked)
        {
            buyButton.isEnabled = false;
            buyText.text = ownedText;
        }
        else
        {
            buyButton.isEnabled = true;
            // Currency code and price are joined with no separator.
            buyText.text = p.iapProduct.currencyCode + p.iapProduct.price;
        }
    }

    // Use this for initialization
    void Start()
    {

    }
}
