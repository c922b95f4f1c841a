using UnityEngine;

public class LeagueDirectionArrow : MonoBehaviour
{
    public NodeController.NodeDirection direction;
    public NodeController controller;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Floats the arrow outward from its node by the node's current arrow offset.
        this.transform.localPosition = NodeController.getDirectionVector(this.direction) * this.controller.arrowOffset;
    }
}
