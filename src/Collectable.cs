/*
 * Base pickup logic. A racer entering the trigger is accepted only while the race controller's
 * state is in raceStateMask and the racer's kind, player or AI, is in collectionMask. An accepted
 * pickup either calls Collect at once or, when magnetic, first flies to the racer in FollowRacer
 * and calls Collect at its end. Collect plays the optional sound for the player only and hands the
 * pickup to the racer; subclasses override it and call the base first.
 */
using UnityEngine;
using System.Collections;

public class Collectable : MonoBehaviour
{
    /// <summary>
    /// Player is 1 and AI is 2, so a mask of 3 lets both kinds collect.
    /// </summary>
    [System.Flags]
    protected enum CollectionMask
    {
        Player = 1,
        AI = 1 << 1
    }

    [SerializeField]
    [EnumFlagsAttribute]
    protected CollectionMask collectionMask = CollectionMask.Player;

    [EnumFlagsAttribute]
    [SerializeField]
    protected RaceControllerState raceStateMask = RaceControllerState.Racing;
    public bool isMagnetic;
    public string collectSoundGroup;

    public float collectionRadius = 1f;
    public float magnetSpeed = 1f;

    public AnimationCurve magScaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);

    protected virtual void Awake()
    {
        // Makes the collider a trigger so racers pass through and OnTriggerEnter fires instead of
        // a physical collision.
        if (collider != null)
            collider.isTrigger = true;
    }


    void OnTriggerEnter(Collider other)
    {
        Racer racer = other.FindComponentInParents<Racer>();

        // A hit with no Racer in the parents, or outside the allowed race states, is ignored.
        if (raceStateMask.HasFlag(RaceController.Instance.state) && racer)
        {
            if (racer.isPlayer && collectionMask.HasFlag(CollectionMask.Player))
            {
                if(isMagnetic)
                    StartCoroutine(FollowRacer(racer));
                else
                    Collect(racer);   
            }

            if (!racer.isPlayer && collectionMask.HasFlag(CollectionMask.AI))
            {
                if(isMagnetic)
                    StartCoroutine(FollowRacer(racer));
                else
                    Collect(racer);
            }
        }
    }

    protected virtual void Collect(Racer racer)
    {
        if (!string.IsNullOrEmpty(collectSoundGroup) && racer.isPlayer)
            AudioManager.Instance.PlaySoundGroup(collectSoundGroup);
        racer.Collect(this);
    }

    protected IEnumerator FollowRacer(Racer racer)
    {
        // Switching the collider off stops further trigger hits from starting a second flight or
        // collection.
        collider.enabled = false;

        Transform targetTransform = racer.transform;
        Transform localTransform = transform;

        float elapsedTime = 0f;

        // magnetSpeed acts as the flight length in seconds of smoothed delta time.
        while (elapsedTime < magnetSpeed)
        {
            elapsedTime += Time.smoothDeltaTime;
            float t = elapsedTime.PercentageOf(magnetSpeed);
            localTransform.localScale = Vector3.one * magScaleCurve.Evaluate(t);
            // Each frame lerps from the current position, so the remaining gap shrinks faster as t
            // grows; at t of 0.5 the pickup covers half of what is left that frame.
            localTransform.position = Vector3.Lerp(localTransform.position, targetTransform.position, t);
            yield return null;

        }

        Collect(racer);

    }
}
