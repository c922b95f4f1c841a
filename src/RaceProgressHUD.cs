/*
 * A progress bar with one icon per racer. Show only subscribes to lap completions. The first
 * completion by the player tweens the bar in and starts Init, which waits a frame and then creates
 * an icon for each racer in the race controller. Each icon uses the player prefab for the player,
 * is parented under this object and is initialised against the background widget. OnRaceEnd hides
 * the bar and destroys the icons once the hide tween completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TweenToggle))]
public class RaceProgressHUD : BaseHUD
{
    public UIWidget raceProgressBackground;
    public RacerProgressIcon opponentIconPrefab;
    public RacerProgressIcon playerIconPrefab;
    
    private List<RacerProgressIcon> icons;
    private TweenToggle toggle;
    /// <summary>
    /// Makes the bar appear only once; later player laps leave it alone.
    /// </summary>
    private bool isVisible = false;

    public override void Show()
    {
        // Show only subscribes to lap events; the bar appears on the player's first lap
        // completion. Repeated Show calls keep one handler; OnDestroy unsubscribes it.
        Racer.OnLapComplete -= OnLapComplete;
        Racer.OnLapComplete += OnLapComplete;
    }

    private void OnDestroy()
    {
        Racer.OnLapComplete -= OnLapComplete;
    }

    private void OnLapComplete(Racer racer, int nextLap)
    {
        if (!isVisible && racer.isPlayer)
        {
            isVisible = true;
            toggle = GetComponent<TweenToggle>();
            if (toggle == null)
            {
                Debug.LogError("Null Toggle");
            }
            toggle.Show(false);
            StartCoroutine(Init());
        }
    }

    private IEnumerator Init()
    {
        var rc = RaceController.Instance;

        if (rc == null)
        {
            Debug.LogError("Null RaceController");
        }

        yield return null;  //wait until the UI is setup so the normal calcualtions will work

        icons = new List<RacerProgressIcon>();

        foreach (var racer in rc.racers)
        {
            var prefab = (racer.isPlayer) ? playerIconPrefab : opponentIconPrefab;
            var icon = Instantiate(prefab) as RacerProgressIcon;
            // The transform is reset after parenting, so each icon starts at this object's origin
            // with unit scale before Init places it along the bar.
            icon.transform.parent = transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one;
            icon.transform.localRotation = Quaternion.identity;
            icon.Init(racer, raceProgressBackground);            
            icons.Add(icon);
        }
    }

    public override void Hide()
    {
        toggle = GetComponent<TweenToggle>();
        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        toggle.Hide(false);
    }

    private void OnRaceEnd(RaceController raceController)
    {
        toggle = GetComponent<TweenToggle>();
        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        toggle.Hide(false);
        // The handler is subscribed after Hide and removes itself when it runs, so the icons are
        // destroyed once per race end.
        toggle.OnHideComplete += OnHideComplete;
    }

    private void OnHideComplete(TweenToggle sender)
    {
        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        toggle.OnHideComplete -= OnHideComplete;

        foreach (RacerProgressIcon icon in icons)
        {
            Destroy(icon.gameObject);
        }
    }
}
