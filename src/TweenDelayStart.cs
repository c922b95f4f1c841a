/*
 * Holds every UITweener on this object back for delay plus up to randomVariance seconds, then
 * plays them all forward once.
 */
using UnityEngine;

public class TweenDelayStart : MonoBehaviour {

    public float delay;
    float delayRemaining;

    public float randomVariance;

    void Start()
    {
        delayRemaining = delay;
        // With delay 0.5 and variance 0.2, the wait falls between 0.5 and 0.7 seconds.
        delayRemaining += Random.Range(0f, randomVariance);
        
        foreach(UITweener tween in GetComponents<UITweener>())
        {
            tween.enabled = false;
        }
    }

    void Update()
    {
        delayRemaining -= Time.deltaTime;

        if(delayRemaining < 0)
        {
            // Disabling this component stops Update, so the tweens are started only once.
            this.enabled = false;
            foreach(UITweener tween in GetComponents<UITweener>())
            {
                tween.PlayForward();
            }
        }
    }

}
