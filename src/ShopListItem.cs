/*
 * Shows one store product with its price, description and soft-currency amount, and buys it when
 * clicked. A wait dialog opens, and the purchase callback hands a coroutine to ServiceManager
 * that, after one second, swaps that dialog for a success or failure dialog.
 */
using UnityEngine;
using System.Collections;

public class ShopListItem : MonoBehaviour
{

    public UISprite icon;
    public UILabel description;
    public UIButton buyButton;
    public UILabel buyTitle;
    public UILabel value;

    StoreController.ProductEntry product;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(StoreController.ProductEntry p)
    {
        product = p;

        // Currency code and price are joined with no separator.
        buyTitle.text = p.iapProduct.currencyCode + p.iapProduct.price;
        description.text = p.iapProduct.description;
        value.text = ServiceManager.Settings.formatSoftCurrency(p.storeProduct.softCurrency);
    }

    IEnumerator DismissDialog(StoreController.ProductEntry product, bool success)
    {
        yield return new WaitForSeconds(1f);
        DialogManager.Dismiss(false);
        if (success)
        {
            Dialogs.PurchaseSuccessful(product);
        }
        else
        {
            Dialogs.PurchaseFailed();
        }
    }

    public void OnClick_Purchase()
    {
        Dialogs.PurchasingWait();

        StoreController.Instance.Purchase(product, (bool success, StoreProduct p) =>
        {
            ServiceManager.Dispatch(DismissDialog(product, success));
        });
    }
}
