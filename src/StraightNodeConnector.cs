/*
 * Draws a straight link between two neighbouring nodes using line sprites that belong to the
 * nodes. Place takes the sprites on the facing side of each node. Lines are dashed while either
 * end is not selectable and solid once both are. A traversal moves linearly from the source node's
 * position to the target's.
 */
using UnityEngine;

public class StraightNodeConnector : NodeConnector
{

    public UISprite solidLineA;
    public UISprite solidLineB;

    public UISprite dashedLineA;
    public UISprite dashedLineB;

    public override void Place(NodeController a, NodeController.NodeDirection aDirection, NodeController b)
    {
        this.nodeA = a;
        this.nodeB = b;

        // The far node's line faces back, e.g. Up from a is Down on b.
        NodeController.NodeDirection bDirection = NodeController.GetInverse(aDirection);

        this.dashedLineA = this.nodeA.graphics.GetDash(aDirection);
        this.dashedLineB = this.nodeB.graphics.GetDash(bDirection);

        this.solidLineA = this.nodeA.graphics.GetSolid(aDirection);
        this.solidLineB = this.nodeB.graphics.GetSolid(bDirection);
        

        // Starts dashed; the solid sprites keep their current state until UpdateAvailability runs.
        this.dashedLineA.gameObject.SetActive(true);
        this.dashedLineB.gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {

    }


    protected override void UpdateAvailability()
    {
        // Dashed and solid sprites always take opposite states.
        this.dashedLineA.gameObject.SetActive(!this.isTraversable);
        this.dashedLineB.gameObject.SetActive(!this.isTraversable);

        this.solidLineA.gameObject.SetActive(this.isTraversable);
        this.solidLineB.gameObject.SetActive(this.isTraversable);
    }

    protected override Vector3 EvaluatePosition(float normal)
    {
        // Positions are read every frame, so nodes that move during a traversal are followed.
        return Vector3.Lerp(this.traversialSource.transform.position, this.traversialTarget.transform.position, normal);
    }
}
