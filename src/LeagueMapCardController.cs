/*
 * Gives parameterless methods that each move the active map of the linked LeagueUIController one
 * step. The straight directions call Move directly. The diagonal ones try the vertical direction
 * first and fall back to the horizontal one when CanMove rejects the vertical step. A single input
 * can therefore follow a path that bends.
 */
using UnityEngine;

public class LeagueMapCardController : MonoBehaviour
{

    public LeagueUIController leagueController;
    
    public void MoveMapUp()
    {
        // No CanMove check here; how a blocked direction is handled is left to the map's Move.
        this.leagueController.activeMap.Move(NodeController.NodeDirection.Up);
    }

    public void MoveMapUpLeft()
    {
        // At a node without a usable upward step this moves left instead, and the fallback move is
        // not checked with CanMove.
        if (this.leagueController.activeMap.CanMove(NodeController.NodeDirection.Up))
        {
            this.leagueController.activeMap.Move(NodeController.NodeDirection.Up);
        }
        else
        {
            this.leagueController.activeMap.Move(NodeController.NodeDirection.Left);
        }
    }

    public void MoveMapUpRight()
    {
        if (this.leagueController.activeMap.CanMove(NodeController.NodeDirection.Up))
        {
            this.leagueController.activeMap.Move(NodeController.NodeDirection.Up);
        }
        else
        {
            this.leagueController.activeMap.Move(NodeController.NodeDirection.Right);
        }
    }

    public void MoveMapDown()
    {
        this.leagueController.activeMap.Move(NodeController.NodeDirection.Down);
    }

    public void MoveMapDownLeft()
    {
        // Same vertical-first rule for the downward diagonals.
        if (this.leagueController.activeMap.CanMove(NodeController.NodeDirection.Down))
        {
            this.leagueController.activeMap.Move(NodeController.NodeDirection.Down);
        }
        else
        {
            this.leagueController.activeMap.Move(NodeController.NodeDirection.Left);
        }
    }

    public void MoveMapDownRight()
    {
        if (this.leagueController.activeMap.CanMove(NodeController.NodeDirection.Down))
        {
            this.leagueController.activeMap.Move(NodeController.NodeDirection.Down);
        }
        else
        {
            this.leagueController.activeMap.Move(NodeController.NodeDirection.Right);
        }
    }

    public void MoveMapLeft()
    {
        this.leagueController.activeMap.Move(NodeController.NodeDirection.Left);
    }

    public void MoveMapRight()
    {
        this.leagueController.activeMap.Move(NodeController.NodeDirection.Right);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
