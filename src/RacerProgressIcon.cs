/*
 * Moves one icon along a progress bar to show how far its racer has gone around the track. Init
 * fixes the bar's two end points as the midpoints of the background widget's opposite edges. Each
 * frame, the racer's track distance divided by the track length places the icon between those
 * points. The icon stays disabled until Init runs.
 */
using UnityEngine;

public class RacerProgressIcon : MonoBehaviour 
{
    private Racer racer;
    private UIWidget backgroundWidget;
    private Transform cachaedTransform;
    
    private Track track;

    private float targetDistance;
    private float currentDistance;

    private Vector3 v0;
    private Vector3 v1;

	private void Awake()
    {
        cachaedTransform = transform;
        enabled = false;
    }

    public void Init(Racer r, UIWidget bgWidget)
    {
        enabled = true;
        racer = r;
        backgroundWidget = bgWidget;
        track = Track.Instance;


        if (r.isPlayer)
        {
            GetComponent<UIWidget>().depth = 0;
        }

        Vector3[] corners = backgroundWidget.worldCorners;
        v0 = Vector3.Lerp(corners[0], corners[1], 0.5f);
        v1 = Vector3.Lerp(corners[2], corners[3], 0.5f);
        targetDistance = racer.trackPointInfo.distance / track.trackLength;
    }

    private void Update()
    {    
        if (racer != null && backgroundWidget != null)
        {
            //lines from racer to track point
            if (racer.isPlayer)
            {
                Debug.DrawLine(racer.transform.position, racer.trackPointInfo.position, Color.green);                
            }

            currentDistance = racer.trackPointInfo.distance / track.trackLength;

            // Forward movement is eased, so each frame the shown fraction moves part of the way
            // toward the real one, while any decrease is applied at once.
            if (currentDistance > targetDistance)
            {
                targetDistance = Mathf.SmoothStep(targetDistance, currentDistance, 0.1f);
            }
            else
            {
                targetDistance = currentDistance;
            }


            cachaedTransform.position = Vector3.Lerp(v0, v1, targetDistance);           

        }
    }
}
