/*
 * Turns a map node into a link to another league. Completing a neighbour unlocks that league, and
 * the node counts as complete once the league is unlocked. Activating it makes the league current
 * and leaves the map through TitleUI.Back.
 */
using UnityEngine;

public class LeagueNode : NodeBehaviour
{
    public League league;

    private static readonly string icon = "tick";

    void Start()
    {

    }

    public override bool isSelectable
    {
        get
        {
            return ProfileManager.isLeagueUnlocked(this.league);
        }
    }

    public override bool useStars
    {
        get { return false; }
    }

    public override bool useStarCost
    {
        get { return false; }
    }

    public override string id
    {
        get { return this.league.id; }
    }

    public override void Regenerate(NodeController controller)
    {
        return;
    }




    public override bool isComplete
    {
        // Completion equals being unlocked, so once a neighbour unlocks it, the next SetSelected
        // or Activate on this node passes completion onward.
        get { return ProfileManager.isLeagueUnlocked(this.league); }
    }

    public override void Refresh()
    {
    }

    public override void Activate()
    {
        ProfileManager.SetCurrentLeague(this.league);
        TitleUI.Back();
    }

    public override void SiblingComplete()
    {
        // Unlocks without first checking whether the league is already unlocked.
        ProfileManager.UnlockLeague(this.league);
    }

    public override void SetDetails(LeagueNodeDetailsController detailsController)
    {
        detailsController.SetTitle(LanguageKeys.LeagueUnlocked);
        detailsController.SetActionText(LanguageKeys.NextLeague);
    }
}
