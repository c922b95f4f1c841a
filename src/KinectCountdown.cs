/*
 * Shows the hold-to-activate state of a Kinect button binding. Waiting elements appear while a
 * sensor is present and progress is zero. Activating elements, with a fill that matches progress,
 * appear once progress rises, and neither set shows without a sensor. Update compares the wanted
 * state with what is active and calls Refresh only on a mismatch, so the objects are not toggled
 * every frame.
 */
using UnityEngine;

public class KinectCountdown : MonoBehaviour
{
    public KinectButtonBinding binding;
    public UISprite fill;
	
	public GameObject activatingElements;
	public GameObject waitingElements;
	
	public UISprite leftHandIcon;
	public UISprite rightHandIcon;

    void Start()
    {
    }
	
	void Refresh()
	{
		var hasProgress = TaildriftKinectController.HasKinect && binding.progress > 0;
		activatingElements.SetActive(hasProgress);
		waitingElements.SetActive(TaildriftKinectController.HasKinect && binding.progress == 0);
		
		leftHandIcon.gameObject.SetActive(binding.gesture == KinectButtonBinding.GestureType.LeftHand);
		rightHandIcon.gameObject.SetActive(binding.gesture == KinectButtonBinding.GestureType.RightHand);
	}
	
	bool showingWaiting
	{
		get
		{
			return waitingElements.activeSelf;
		}
	}
	
	bool showingActivating
	{
		get
		{
			return activatingElements.activeSelf;
		}
	}
	
    void Update()
    {
		if(!TaildriftKinectController.HasKinect)
		{
			if(showingWaiting || showingActivating)
			{
				Refresh();
			}
		}
		else if(binding.progress == 0)
		{
			if(!showingWaiting || showingActivating)
			{
			    Refresh();
			}
		}
		else
		{
			if(showingWaiting || !showingActivating)
			{
			    Refresh();
			}
			
			fill.fillAmount = binding.progress;
		}
    }
}
