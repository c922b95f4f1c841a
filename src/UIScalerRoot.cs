/*
 * Each frame, sets the UI root's manualHeight to the pixel height computed by the UIScaler on
 * ServiceManager.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class UIScalerRoot : MonoBehaviour
{
    UIRoot root;
    UIScaler scaler;

	// Use this for initialization
	void Start ()
    {
        root = GetComponent<UIRoot>();
        scaler = ServiceManager.Instance.GetComponent<UIScaler>();
    }

    void Update()
    {
        root.manualHeight = scaler.pixelHeight;
    }
}
