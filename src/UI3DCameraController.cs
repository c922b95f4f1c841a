/*
 * Flies the title-screen 3D camera between menu anchors and lets it drift while it is idle. Start
 * snaps the camera to startPosition, collects every TitleCameraTarget in the scene and starts a
 * coroutine that picks a new drift point every floatUpdatePeriod seconds. MoveToMenu records the
 * current pose and a destination, optionally blocks UI input and raises onMoveStart. LateUpdate
 * then interpolates along moveCurve; at the end it snaps, parents the camera to the destination,
 * restores input and raises onMoveComplete. Between moves the camera eases its local position
 * toward the drift point.
 */
using UnityEngine;
using System.Collections;
using ZDK;
using System;
using System.Collections.Generic;

public class UI3DCameraController : MonoBehaviour
{
    public event Action onMoveComplete, onMoveStart;

    private List<TitleCameraTarget> targets;
    public Transform startPosition;
    public Transform targetTransform;

    public Transform targetPanel;
    public TitleMenuTarget target;

    public float transitionNormal;

    private Transform originalParent;

    public AnimationCurve moveCurve;
    public float moveDuration;

    public static UI3DCameraController Instance { get; private set; }

    public bool disableInputWhileMoving = true;

    /// <summary>
    /// A point in the parent's local XY plane at distance floatDistance from its origin, refreshed
    /// by DoFloat.
    /// </summary>
    private Vector3 floatTarget;

    public bool animateFloat = true;
    public float floatUpdatePeriod = 1.0f;
    public float floatDistance = 10.0f;
    public float floatSpeed = 1.0f;

    public UIFader fader;

    void Start()
    {
        transform.position = startPosition.position;
        transform.rotation = startPosition.rotation;

        originalParent = transform.parent;

        targets = new List<TitleCameraTarget>(GameObject.FindObjectsOfType<TitleCameraTarget>());
        targetTransform = startPosition;

        Instance = this;

        GlobalUI.FadeIn(null);
        StartCoroutine(DoFloat());
    }

    void OnDestroy()
    {
        Instance = null;
    }

    IEnumerator DoFloat()
    {
        while (true)
        {
            // insideUnitCircle gives a Vector2, so z becomes 0, and normalizing then scaling puts
            // the point on a circle of radius floatDistance.
            floatTarget = UnityEngine.Random.insideUnitCircle;
            floatTarget.Normalize();
            floatTarget *= floatDistance;

            yield return new WaitForSeconds(floatUpdatePeriod);
        }
    }

    void LateUpdate()
    {
        if (targetTransform != null)
        {
            if (isMoving)
            {
                float amount = Time.time - moveStart;
                // Example: moveDuration 2 with 0.5 s elapsed gives ratio 0.25. An instant move
                // uses 1, so it finishes on the first LateUpdate.
                float ratio = isInstant ? 1 : amount / moveDuration;
                transitionNormal = moveCurve.Evaluate(ratio);

                Vector3 newPos = Vector3.Lerp(moveStartPosition, targetTransform.position, transitionNormal);
                Quaternion newRot = Quaternion.Slerp(moveStartRotation, targetTransform.rotation, transitionNormal);

                transform.position = newPos;
                transform.rotation = newRot;

                if (ratio >= 1.0f)
                {
                    if (disableInputWhileMoving)
                        UIMenuRoot.EnableAllInput(true);

                    transform.position = targetTransform.position;
                    transform.rotation = targetTransform.rotation;

                    // Parenting makes the camera follow the destination and makes the float step
                    // below work in its local space.
                    transform.parent = targetTransform;

                    isMoving = false;

                    if (onMoveComplete != null)
                        onMoveComplete();
                }
            }
            else
            {
                // This only runs once a move has finished, so localPosition is relative to the
                // transform the camera was parented to.
                if (target.allowFloat)
                    transform.localPosition = Vector3.Slerp(transform.localPosition, floatTarget, Time.deltaTime * floatSpeed);
            }
        }
    }

    private float moveStart;
    private Vector3 moveStartPosition;
    private Quaternion moveStartRotation;
    private bool isMoving;
    private bool isInstant;
    public void MoveToMenu(MenuType menu, bool instant = false)
    {
        foreach (TitleCameraTarget target in targets)
        {
            if (target.menu == menu)
            {
                this.target = target.menuTarget;
                // Unparenting first means the start pose recorded next, and the interpolation,
                // happen under the original parent rather than the previous destination.
                transform.parent = originalParent;

                // The menu's own camera anchor is preferred; otherwise the marker's transform is
                // used.
                if (target.menuTarget.menuController.internalCameraTarget != null)
                    targetTransform = target.menuTarget.menuController.internalCameraTarget;
                else
                    targetTransform = target.transform;

                moveStart = Time.time;
                moveStartPosition = transform.position;
                moveStartRotation = transform.rotation;

                if (disableInputWhileMoving)
                    UIMenuRoot.EnableAllInput(false);

                isMoving = true;
                isInstant = instant;

                if (onMoveStart != null)
                    onMoveStart();

                return;
            }
        }

        Debug.LogWarning("3D Camera could not find target menu " + menu);
    }
}
