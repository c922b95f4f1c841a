/*
 * Shows the player's speed, coloured by the engine's boost stage, and a flashing engine indicator
 * while thrust is off. The player is taken from the race controller on enable, or from the spawn
 * event if there is none yet. Update rewrites the label every frame and toggles the indicator, and
 * race end hides the panel.
 */
using UnityEngine;

public class SpeedHUD : BaseHUD 
{
    public UILabel speedLabel;
    public TweenAlpha engineTween;

    private TweenToggle toggle;
    private Racer player;
    
    public string defaultSpeedColor = "[FFFFFF]";
    public string overSpeedColor = "[FF9999]";

    private void OnEnable()
    {        
        RaceController.OnRaceEnd += OnRaceEnd;
        player = RaceController.Instance.Player;

        if (player == null)
        {
            RaceController.OnPlayerSpawned += OnPlayerSpawned;
        }

        engineTween.gameObject.SetActive(false);
    }
    private void OnDisable()
    {        
        RaceController.OnRaceEnd -= OnRaceEnd;
        RaceController.OnPlayerSpawned -= OnPlayerSpawned;
    }

    private void OnPlayerSpawned(Racer racer)
    {        
        player = racer;
    }

    public override void Show()
    {
        toggle = GetComponent<TweenToggle>();

        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        toggle.Show(false);

        //reset
        speedLabel.text = FormatSpeed(player.CurrentSpeed, player.engine.maxSpeed);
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

    private void Update()
    {
        if (player != null)
        {
            speedLabel.text = FormatSpeed(player.CurrentSpeed, player.engine.maxSpeed);
        }

        // With no player yet, the indicator stays off.
        if (player == null || player.engine.thrustEnabled)
        {
            engineTween.gameObject.SetActive(false);
        }
        else
        {
            engineTween.gameObject.SetActive(true);
            engineTween.PlayForward();
        }
    }

    private void OnRaceEnd(RaceController raceController)
    {
        Hide();
    }

    public string FormatSpeed(float speed, float maxSpeed)
    {
        int boostStage = player.engine.boostStage;
        // With a boost active, the colour is the boost's effect colour mixed 60% toward white;
        // otherwise it is plain white.
        string color = (boostStage > 0) ? NGUIText.EncodeColor(Color.Lerp(player.engine.GetBoost(boostStage).fxColor, Color.white, 0.6f)) : NGUIText.EncodeColor(Color.white);
        var speedLabelColor = "[" + color + "]";

        // The speed is multiplied by 5 and rounded, e.g. a speed of 12.25 shows 61. The text is an
        // NGUI colour tag, the number, the closing [-] tag and a superscript unit.
        return speedLabelColor + Mathf.RoundToInt(speed * 5) + "[-] [sup]mph[/sup]";
    }
}
