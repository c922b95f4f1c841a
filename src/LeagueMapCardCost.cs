/*
 * Shows a star cost on the details card by passing the value to a ValueTicker.
 */
using UnityEngine;

public class LeagueMapCardCost : MonoBehaviour
{

    public ValueTicker ticker;

    // Use this for initialization
    void Start()
    {

    }

    public void UpdateValue(int value)
    {
        ticker.SetData(value, 0, true);
    }
}
