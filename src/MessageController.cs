/*
 * Shows one text message and plays it out through two animation curves. One curve offsets the
 * widget vertically from its starting local position, and the other drives its alpha.
 * DisplayMessage activates the object, restyles the label and restarts the animation coroutine, so
 * a new message cuts off the one in progress. The object deactivates itself when the longer curve
 * ends.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class MessageController : MonoBehaviour
{
    public UILabel label;

    private UIWidget widget;
    private Vector3 positionOffset; 
    private Transform cachedTransform;

    [System.Serializable]
    public class MessageAnimationData
    {
        public AnimationCurve position;
        public AnimationCurve alpha;        
        public Color color;
    }

    private void Awake()
    {
        widget = GetComponent<UIWidget>();

        cachedTransform = transform;
        // The rest position is captured once here, and every frame of Animate sets the position
        // relative to it rather than to the current position.
        positionOffset = cachedTransform.localPosition;
    }
    public void DisplayMessage(string text, int fontSize, MessageAnimationData animationData)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();

        label.text = text;
        label.fontSize = fontSize;
        label.color = animationData.color;
                
        StopAllCoroutines();
        StartCoroutine(Animate(animationData));
    }

    private IEnumerator Animate(MessageAnimationData animationData)
    {
        // The duration is the larger of the two last-key times GetLast returns; e.g. a position
        // curve ending at 1.5 s and an alpha curve ending at 2 s give 2 s.
        float duration = Mathf.Max(animationData.position.keys.GetLast().time, animationData.alpha.keys.GetLast().time);
        float endTime = Time.time + duration;

        while (Time.time < endTime)
        {
            // t is the time elapsed since the start, counting up from 0 toward duration, so both
            // curves are sampled on their own time axis.
            float t = (duration - (endTime - Time.time));

            cachedTransform.localPosition = new Vector3(positionOffset.x, positionOffset.y + animationData.position.Evaluate(t), positionOffset.z);
            widget.alpha = animationData.alpha.Evaluate(t);
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
