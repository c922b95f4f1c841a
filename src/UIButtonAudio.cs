/*
 * Plays the "Click" sound group through AudioManager whenever this object receives OnClick.
 */
using UnityEngine;

public class UIButtonAudio : MonoBehaviour
{
	void Start ()
    {
	}

    public void OnClick()
    {
        AudioManager.Instance.PlaySoundGroup("Click");
    }
}
