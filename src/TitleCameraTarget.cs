/*
 * Tags a camera target with a menu type; menuTarget searches its ancestors for a TitleMenuTarget
 * on every read.
 */
using UnityEngine;

public class TitleCameraTarget : MonoBehaviour
{

    public MenuType menu;

    public TitleMenuTarget menuTarget
    {
        get
        {
            return transform.FindComponentInParents<TitleMenuTarget>();
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
