/*
 * Turns a map node into a star gate that stays closed until the player activates it with a star
 * total of at least openCost. ProfileManager then records the gate as open for the active league.
 * Refresh swaps the lock icon for the open icon, and shows the cost badge only while the gate is
 * closed and not selected. A neighbour's completion unlocks the gate so it can be selected.
 * Opening it counts as completion, which lets NodeController pass completion on to further
 * neighbours.
 */
using UnityEngine;

public class GateNode : NodeBehaviour
{
    /// <summary>
    /// Key for this gate in ProfileManager, also returned as the node id.
    /// </summary>
    public string gateId;
    /// <summary>
    /// Star total needed to open; with openCost 20, a total of 20 opens the gate and 19 does not.
    /// </summary>
    public int openCost;

    private bool isOpen { get { return ProfileManager.isGateOpen(PlayState.current.activeLeague, this.gateId); } }
    private bool canOpen { get { return openCost >= ProfileManager.GetStarMax(); } }

    private static readonly string nodeClosedIcon = "lock-icon";
    private static readonly string nodeOpenIcon = "Speed";

    void Start()
    {

    }

    public override bool isSelectable { get { return ProfileManager.isGateUnlocked(PlayState.current.activeLeague, this.gateId); } }
    public override string id { get { return this.gateId; } }
    


    public override void Regenerate(NodeController controller)
    {
        return;
    }


    public override void Refresh()
    {
        if (ProfileManager.isGateOpen(PlayState.current.activeLeague, this.id))
        {
            this.controller.setIcon(nodeOpenIcon);
        }
        else
        {
            this.controller.setIcon(nodeClosedIcon);
        }

        this.controller.cost.SetCost(this.openCost);
        
        // The cost badge hides when the node is selected or the gate is already open.
        var hidden = this.controller.isSelected || isOpen;
        this.controller.cost.Show(!hidden, false);
    }
    

    public override void SiblingComplete()
    {
        if (!ProfileManager.isGateUnlocked(PlayState.current.activeLeague, this.gateId))
        {
            ProfileManager.UnlockGate(PlayState.current.activeLeague, this.gateId);
        }
    }

    public override void Activate()
    {
        int starTotal = ProfileManager.GetStarTotal();
        // Activating an open gate, or activating with too few stars, changes nothing.
        if(starTotal >= openCost && !this.isOpen)
        {
            ProfileManager.OpenGate(PlayState.current.activeLeague, this.gateId);
        }

    }

    public override void SetDetails(LeagueNodeDetailsController detailsController)
    {
        // An open gate shows no cost and a disabled Unlocked action; a closed gate shows its cost
        // and an enabled Unlock action.
        if (this.isOpen)
        {
            detailsController.SetTitle("Unlocked");
            detailsController.SetStarPaid();
            detailsController.SetActionText("Unlocked", false);
        }
        else
        {
            detailsController.SetTitle("Locked");
            detailsController.SetStarCost(this.openCost);
            detailsController.SetActionText("Unlock");
        }
    }

    public override bool useStars
    {
        get { return false; }
    }

    public override bool useStarCost
    {
        get { return true; }
    }

    public override bool isComplete
    {
        get { return ProfileManager.isGateOpen(PlayState.current.activeLeague, this.gateId); }
    }
}
