/*
 * Turns a map node into a reward for the active league. A neighbour's completion unlocks it.
 * Activating it with a star total of at least claimCost marks it claimed in ProfileManager and
 * applies it through ServiceManager, and claiming is what completes the node. Refresh shows a
 * claimed or unclaimed icon and the cost badge. SetDetails shows the reward's soft currency with
 * either its cost and an Open action or a Claimed action.
 */
using UnityEngine;

public class RewardNode : NodeBehaviour
{
    public Reward reward;
    /// <summary>
    /// Star total needed to claim; with claimCost 15, a total of 15 claims and 14 does not.
    /// </summary>
    public int claimCost;

    private static readonly string nodeClaimedIcon = "Star Outline";
    private static readonly string nodeUnclaimedIcon = "Coin";

    private bool isUnlocked { get { return ProfileManager.isLeagueRewardUnlocked(PlayState.current.activeLeague, this.reward); } }
    private bool isClaimed { get { return ProfileManager.isLeagueRewardClaimed(PlayState.current.activeLeague, this.reward); } }

    void Start()
    {

    }

    public override void Regenerate(NodeController controller)
    {
        return;
    }


    public override void Refresh()
    {
        if (this.isClaimed)
        {
            this.controller.setIcon(nodeClaimedIcon);
        }
        else
        {
            this.controller.setIcon(nodeUnclaimedIcon);
        }

        this.controller.cost.SetCost(this.claimCost);
        
        // The cost badge hides while the node is selected and after claiming.
        var hidden = this.controller.isSelected || isClaimed;
        this.controller.cost.Show(!hidden, false);
    }

    public override void Activate()
    {
        int starTotal = ProfileManager.GetStarTotal();

        // The claim is stored before the reward is applied, and later activations fail the
        // isClaimed check, so the reward is applied only once per stored claim.
        if(starTotal >= claimCost && !this.isClaimed)
        {
            ProfileManager.ClaimLeagueReward(PlayState.current.activeLeague, reward);

            ServiceManager.Apply(this.reward);
        }
        else
        {
            // Reached when stars are short or the reward is already claimed; only a log line
            // results.
            Debug.Log("Calm failed");
        }

    }

    public override void SiblingComplete()
    {
        if (!this.isUnlocked)
        {
            ProfileManager.UnlockLeagueReward(PlayState.current.activeLeague, this.reward);
        }
    }

    public override void SetDetails(LeagueNodeDetailsController detailsController)
    {
        if (this.isClaimed)
        {
            detailsController.SetTitle( LanguageKeys.Bonus, ServiceManager.Settings.formatSoftCurrency(this.reward.softCurrency));
            detailsController.SetStarPaid();
            // SetActionText keeps the Claimed button enabled by default, so it can still be
            // pressed, which only reaches the log branch.
            detailsController.SetActionText(LanguageKeys.Claimed);
        }
        else
        {
            detailsController.SetTitle( LanguageKeys.Bonus, ServiceManager.Settings.formatSoftCurrency(this.reward.softCurrency));
            detailsController.SetStarCost(this.claimCost);
            detailsController.SetActionText(LanguageKeys.Open);
        }
    }

    public override bool isSelectable
    {
        // Stays selectable after claiming, since only the unlock is checked.
        get { return this.isUnlocked; }
    }

    public override bool useStars
    {
        get { return false; }
    }

    public override bool useStarCost
    {
        get { return true; }
    }

    public override string id
    {
        get { return this.reward.rewardId; }
    }

    public override bool isComplete
    {
        get { return this.isClaimed; }
    }
}
