/*
 * Rebuilds a grid of shop items. It destroys every existing child, then instantiates one
 * itemPrefab per store product in ascending order, skipping products in ignoreList. Finally it
 * repositions the grid and resets the enclosing scroll view. Without a StoreController it does
 * nothing, and without product data it leaves the grid empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(UIGrid))]
public class ShopList : MonoBehaviour
{

    public ShopListItem itemPrefab;
    public int itemCount = 10;
    public List<StoreProduct> ignoreList = new List<StoreProduct>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Refresh()
    {
        if (StoreController.Instance == null)
        {
            return;
        }

        // despawn all the children.
        var children = new List<GameObject>();
        // Children are gathered first because destroying them inside this loop would shift the
        // child indices.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            children.Add(this.transform.GetChild(i).gameObject);
        }

        foreach (GameObject g in children)
        {
            g.transform.parent = null;
            GameObject.DestroyImmediate(g);
        }

        if (StoreController.Instance.hasProductData)
        {
            foreach (StoreController.ProductEntry product in StoreController.Instance.GetProducts().OrderBy(p => p.storeProduct.order))
            {
                if (ignoreList.Contains(product.storeProduct))
                    continue;

                ShopListItem item = GameObject.Instantiate(itemPrefab) as ShopListItem;

                item.transform.parent = this.transform;
                // Reset to unit scale after reparenting under the grid.
                item.transform.localScale = Vector3.one;
                item.SetData(product);
            }
        }

        GetComponent<UIGrid>().Reposition();
        NGUITools.FindInParents<UIScrollView>(gameObject).ResetPosition();
    }
}
