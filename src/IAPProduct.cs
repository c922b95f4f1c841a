/*
 * Read-only product details with private setters, and the empty constructor leaves all five
 * strings null.
 */
using UnityEngine;

public class IAPProduct {
    public string productId { get; private set; }
    public string title { get; private set; }
    public string price { get; private set; }
    public string description { get; private set; }
    public string currencyCode { get; private set; }

    public IAPProduct() {
    }
}
