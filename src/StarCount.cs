/*
 * Shows the player's star total in a ValueTicker, with the overall maximum appended when showMax
 * is set. Update watches showMax and calls Refresh when it changes; otherwise Refresh must be
 * called from outside.
 */
using UnityEngine;

public class StarCount : MonoBehaviour
{

    public ValueTicker count;
    public bool showMax;

    bool _showMax;

    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        // Copies the inspector value so Update only reacts to later changes.
        this._showMax = this.showMax;
    }

    void Update()
    {
        if (this._showMax != this.showMax)
        {
            this._showMax = this.showMax;
            this.Refresh();
        }
    }

    public void Refresh()
    {
        if (this.showMax)
        {
            this.count.format = "0/";
            // The format becomes "0/" followed by the maximum from GetStarMax.
            this.count.format += ProfileManager.GetStarMax();
        }
        else
        {
            this.count.format = "0";
        }

        // Passes the ticker's own startValue as the second argument.
        this.count.SetData(ProfileManager.GetStarTotal(), this.count.startValue, false);

    }

}
