/*
 * Turns a held hand gesture into a press of the ControlButton on the same object. While the chosen
 * hand is not lowered, the button is pressed and selected, and progress climbs from 0 to 1 over
 * holdTime. When progress reaches 1, the button is clicked once for that hold. Lowering the hand
 * ends the press and resets progress and the click flag for the next hold.
 */
using UnityEngine;

[RequireComponent(typeof(ControlButton))]
public class KinectButtonBinding : MonoBehaviour {
    public enum GestureType {
        LeftHand = (1 << 0),
        RightHand = (1 << 1)
    }

    private static readonly float holdTime = 1f;
    private static readonly bool enableTestMode = false;

    private ControlButton button;

    /// <summary>
    /// In test mode the U key stands in for the left hand and O for the other gesture; otherwise a
    /// gesture value outside the two enum cases reads as inactive.
    /// </summary>
    private bool gestureIsActive {
        get
        {
            if (enableTestMode)
            {
                if (gesture == GestureType.LeftHand) return Input.GetKey(KeyCode.U);
                else return Input.GetKey(KeyCode.O);
            }
            else
            {
                switch (gesture)
                {
                    case GestureType.LeftHand: return TaildriftKinectController.LefHand != TaildriftKinectController.HandState.Lowered;
                    case GestureType.RightHand: return TaildriftKinectController.RightHand != TaildriftKinectController.HandState.Lowered;
                    default: return false;
                }
            }
        }
    }

    private bool sentClick = false;

    private float? gestureStartTime;

    [HideInInspector]
    public float progress = 0;

    public GestureType gesture = GestureType.LeftHand;

    void Awake() {
        button = GetComponent<ControlButton>();
    }

    void Start() {

    }

    void Update() {
 	    if( gestureIsActive ) {
            // A null start time marks a new hold, so BeginPress runs once per hold rather than
            // every frame.
            if (!gestureStartTime.HasValue) {
                gestureStartTime = Time.time;
                sentClick = false;
                button.BeginPress();
            }

	        var diff = Time.time - gestureStartTime.Value;
            // Fraction of holdTime held so far; for example, 0.5 s held with the 1 s hold gives
            // 0.5, and the clamp keeps it at 1 after that.
            progress = Mathf.Clamp01(diff / holdTime);
            
	        if( !button.isSelected ) {
		        button.Select();
	        }

	        // sentClick limits each hold to one click, so a second click needs the hand lowered
	        // and raised again.
	        if( progress >= 1 && !sentClick ) {
                sentClick = true;
		        button.Click();
	        }
        } else if(gestureStartTime.HasValue) {
	        button.EndPress();
	        progress = 0f;
	        gestureStartTime = null;
	        sentClick = false;
        }
    }
}
