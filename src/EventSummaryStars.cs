/*
 * Lights the three summary stars from an earlier result using EventResultType ordering: TwoStar
 * turns on the first two stars and leaves the third off.
 */
using UnityEngine;

public class EventSummaryStars : MonoBehaviour
{
    public EventSummaryStar oneStar;
    public EventSummaryStar twoStars;
    public EventSummaryStar threeStars;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(EventResultType previousResult)
    {
        oneStar.SetCollected(previousResult >= EventResultType.OneStar);
        twoStars.SetCollected(previousResult >= EventResultType.TwoStar);
        threeStars.SetCollected(previousResult >= EventResultType.ThreeStar);
    }

}
