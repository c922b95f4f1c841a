/*
 * Links two map nodes and animates movement between them. TraverseFrom picks the far node and
 * records the start time and callbacks. Update then reports positions from the subclass's
 * EvaluatePosition every frame until half a second has passed. At that point it clears all
 * traversal state and calls the completion callback with the target node. Complete passes a node's
 * completion to the far node, and Refresh lets the subclass redraw for whether both ends are
 * selectable.
 */
using System;
using UnityEngine;

public abstract class NodeConnector : MonoBehaviour
{

    /// <summary>
    /// Traversal duration in seconds, shared by every connector.
    /// </summary>
    private static float traversialTime = 0.5f;

    public NodeController nodeA;
    public NodeController nodeB;

    protected NodeController traversialTarget;
    protected NodeController traversialSource;
    Action<Vector3> traversialUpdateCallback;
    Action<NodeController> traversialCompleteCallback;
    /// <summary>
    /// Null while idle; a value means a traversal is running.
    /// </summary>
    float? traversialStartTime = null;
    float traversialNormal = 0f;


    private bool isTraversing
    {
        get { return this.traversialStartTime != null; }
    }

    public bool isTraversable
    {
        // A path is usable only when both end nodes can be selected.
        get { return this.nodeA.isSelectable && this.nodeB.isSelectable; }
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Refresh()
    {
        this.UpdateAvailability();
    }

    public void Update()
    {
        if (this.traversialStartTime != null)
        {
            // For example, 0.25 s after the start the normal is 0.5; the clamp stops it at exactly
            // 1, which the end check below relies on.
            this.traversialNormal = Mathf.Clamp01((Time.time - (float)this.traversialStartTime) / traversialTime);
            Vector3 pos = EvaluatePosition(this.traversialNormal);
            this.traversialUpdateCallback(pos);

            if (this.traversialNormal == 1f)
            {
                // The callback and target are copied and the fields cleared before the call, so
                // the callback can start a new traversal on this connector without it being wiped.
                var callback = this.traversialCompleteCallback;
                var target = this.traversialTarget;
                this.traversialCompleteCallback = null;
                this.traversialStartTime = null;
                this.traversialUpdateCallback = null;
                this.traversialTarget = null;
                this.traversialSource = null;

                callback(target);
            }
        }
    }


    public abstract void Place(NodeController a, NodeController.NodeDirection aDirection, NodeController b);

    protected abstract void UpdateAvailability();

    protected abstract Vector3 EvaluatePosition(float normal);

    public NodeController Target(NodeController source)
    {
        // Any node other than nodeA, even one not on this connector, gets nodeA.
        if (source == this.nodeA)
        {
            return this.nodeB;
        }
        else
        {
            return this.nodeA;
        }
    }

    public void TraverseFrom(NodeController source, Action<Vector3> updateCallback, Action<NodeController> completeCallback)
    {
        if (source == this.nodeA)
        {
            this.traversialTarget = nodeB;
        }
        else
        {
            this.traversialTarget = nodeA;
        }
        this.traversialSource = source;


        // A new call replaces any running traversal and its callbacks.
        this.traversialStartTime = Time.time;
        this.traversialUpdateCallback = updateCallback;
        this.traversialCompleteCallback = completeCallback;
    }


    public void Complete(NodeController source)
    {
        var target = Target(source);
        target.SiblingComplete();
    }


}
