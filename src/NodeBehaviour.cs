/*
 * Defines the type-specific rules a NodeController delegates to. NodeController writes itself into
 * controller at Awake. Subclasses use that link to reach the stars, cost badge, icon and new
 * marker.
 */
using UnityEngine;

[RequireComponent(typeof(NodeController))]
public abstract class NodeBehaviour : MonoBehaviour
{

    public NodeController controller;

    public abstract bool isSelectable { get; }

    public abstract bool useStars { get; }
    public abstract bool useStarCost { get; }

    public abstract string id {get;}
    public abstract void Regenerate(NodeController controller);


    public abstract bool isComplete { get; }


    public abstract void Refresh();


    public abstract void Activate();


    public abstract void SiblingComplete();


    public abstract void SetDetails(LeagueNodeDetailsController detailsController);
}
