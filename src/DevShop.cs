/*
 * Developer page for the store, driven by StoreController.Instance. While a fetch runs it shows a
 * label; with no product data it offers a fetch button; once data exists it lists each product
 * that has a value as a buy button, followed by a restore-purchases button. Each purchase logs its
 * success or failure together with the product id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DevShop : BaseDevMenu
{
    public override DevManager.MenuType menuType { get { return DevManager.MenuType.Shop; } }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
    }

    public override void OnGUI()
    {
        List<StoreController.ProductEntry> products;

        // The three states are checked in this order, so a running fetch shows the label even when
        // earlier product data is present.
        if (StoreController.Instance.isFetching)
        {
            GUILayout.Label("Fetching Data");
        }
        else if (!StoreController.Instance.hasProductData)
        {
            if (DevManager.MenuButton("Fetch Product Data"))
            {
                // No callback is passed; the new data shows up once hasProductData becomes true on
                // a later GUI pass.
                StoreController.Instance.Fetch(null);
            }
        }
        else
        {
            GUILayout.BeginVertical();

            products = StoreController.Instance.GetProducts();

            foreach (StoreController.ProductEntry product in products)
            {
                // Entries whose hasValue is false are skipped, not drawn.
                if (product.hasValue)
                {
                    DisplayProduct(product);
                }
            }
            
            GUILayout.BeginHorizontal();

            if (DevManager.MenuButton("Restore Purchase"))
            {
                StoreController.Instance.RestorePurchases(null);
            }

            GUILayout.EndHorizontal();
            GUILayout.EndVertical();

        }
    }

    static Action<bool, StoreProduct> dx;

    void DisplayProduct(StoreController.ProductEntry p)
    {
        GUILayout.BeginHorizontal();

        // The label is the currency code directly followed by the price, e.g. a code of USD and a
        // price of 0.99 give USD0.99; discounted products add SALE! on a second line.
        if (DevManager.MenuButton(p.iapProduct.currencyCode + p.iapProduct.price + (p.storeProduct.isDiscount ? "\r\nSALE!" : string.Empty)))
        {
            // The callback receives the store product, so each log line names the product the
            // result belongs to.
            StoreController.Instance.Purchase(p, delegate(bool success, StoreProduct product)
            {
                if (success)
                {
                    Debug.Log("Purchase " + product.productId + " successful");
                }
                else
                {
                    Debug.LogError("Purchase " + product.productId + " failed");
                }
            });
        }

        GUILayout.Label(p.storeProduct.productId);
        GUILayout.EndHorizontal();
    }
}
