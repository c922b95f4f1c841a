/*
 * A marker attached under a racer that shows that racer's place as an ordinal, such as "2nd", with
 * a background, but only while that racer is one or two places ahead of the player. Attach
 * reparents the marker and clears it. Lap completions redraw it at once. Position changes only set
 * a dirty flag that Update acts on, and they are ignored until the player has completed a lap.
 * LateUpdate keeps the text facing along the marker's forward with world up.
 */
using UnityEngine;

public class PlacementMarkerHUD : BaseHUD
{
    private Racer targetRacer; 
    
    public TextMesh text;
    public GameObject background;
    private bool playerHasStarted = false;
    /// <summary>
    /// Set by position changes and cleared by Update, so several changes within one frame cause a
    /// single redraw.
    /// </summary>
    private bool placementIsDirty = false;
    

    public Transform cachedTransform;
    public Transform textTransform; 

    private void Awake()
    {
        cachedTransform = transform;
        textTransform = text.transform;
        Racer.OnPositionChange += Racer_OnPositionChange;
        Racer.OnLapComplete += Racer_OnLapComplete;
    }

    private void OnDestroy()
    {
        Racer.OnPositionChange -= Racer_OnPositionChange;
        Racer.OnLapComplete -= Racer_OnLapComplete;
    }

    private void LateUpdate()
    {
        textTransform.rotation = Quaternion.LookRotation(cachedTransform.forward, Vector3.up);
    }

    public void Attach(Racer racer)
    {
        cachedTransform.parent = racer.cachedTransform;
        cachedTransform.localPosition = Vector3.zero;
        cachedTransform.localRotation = Quaternion.identity;
        cachedTransform.localScale = Vector3.one;
        targetRacer = racer;
        
        text.text = string.Empty;
        background.SetActive(false);
    }

    private void Racer_OnLapComplete(Racer racer, int nextLap)
    {
        if (racer.isPlayer)
        {
            playerHasStarted = true;
        }

        // The marker is redrawn on every racer's lap completion, including before the player has
        // started.
        UpdatePlaceText();
    }

    private void Racer_OnPositionChange(Racer racer, int oldPositiion, int newPosition)
    {
        if (!playerHasStarted)
        {
            return;
        }

        placementIsDirty = true;
    }

    private void UpdatePlaceText()
    {
        int targetPosition =  targetRacer.PositionInRace;
        int playerPsotion = RaceController.Instance.Player.PositionInRace;
        string placeText = string.Empty;

        // The player's own marker never shows text or a background.
        if (targetRacer.isPlayer == false)
        {
            // Only racers one or two places ahead of the player show their place; e.g. with the
            // player 5th, targets in 3rd and 4th show, while 2nd and 6th do not.
            if (targetPosition < playerPsotion && targetPosition >= playerPsotion - 2)
            {
                placeText = GetOrdinal(targetRacer.PositionInRace);
                background.SetActive(true);
            }
            else
            {
                background.SetActive(false);
            }
                   
        }
        else
        {
            background.SetActive(false);
        }

        text.text = placeText;
    }

	private void Update()
    {
        if (placementIsDirty)
        {
            UpdatePlaceText();
            placementIsDirty = false;
        }
    }

    public static string GetOrdinal(int number)
    {        
        string ext = "th";

        var ones = number % 10;
        // Numbers ending in 11 to 19 keep "th": 112 has tens 1 and gives 112th, while 122 gives
        // 122nd.
        var tens = number % 100 / 10;
        if (tens == 1)
        {
            ext = "th";
        }
        else
        {
            switch (ones) 
            {
                case 1:
                    ext = "st";
                    break;
                case 2:
                    ext = "nd";
                    break;
                case 3:
                    ext = "rd";
                    break;
                default:
                    ext = "th";
                    break;                    
            }        
        }
        return number + ext;
    }
}
