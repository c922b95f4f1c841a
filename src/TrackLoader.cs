/*
 * Loading-screen flow. It shows either the UI camera or the OVR rig depending on
 * TailDriftOVRManager.IsVR, and waits for the GlobalUI fade-in. It then starts loading
 * PlayState.current.activeEvent.scene asynchronously and waits for the fade-out. Each wait polls a
 * flag that the fade callback clears.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class TrackLoader : MonoBehaviour
{
    private UISlider progressBar;

    [SerializeField]
    private OVRCameraController ovrCameraController;
    [SerializeField]
    private Camera uiCamera;

    IEnumerator Start()
    {
        uiCamera.enabled = !TailDriftOVRManager.IsVR;
        ovrCameraController.gameObject.SetActive(TailDriftOVRManager.IsVR);

        bool block = true;
        GlobalUI.FadeIn(() => {
            block = false;
        });

        while (block) {
            yield return null;
        }

        progressBar = GetComponent<UISlider>();

        if (PlayState.current == null) Debug.Log("Null playstate");
        if (PlayState.current.activeEvent == null) Debug.Log("Null active event");

        Application.LoadLevelAsync(PlayState.current.activeEvent.scene);

        block = true;
        GlobalUI.FadeOut(() => {
                block = false;
            });

        while (block) {
            yield return null;
        }

        yield return null;
    }

    void Update()
    {
    }
}
