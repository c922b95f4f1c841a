/*
 * Ties a map node to one league event and reads its unlock, play, completion and star-result state
 * from ProfileManager for the active league of PlayState.current. NodeController calls Refresh to
 * draw the earned stars and the new marker. It calls SiblingComplete when a neighbouring node
 * completes, which unlocks this event. Activate opens plane selection for the event, and
 * SetDetails fills the details panel.
 */
using UnityEngine;

public class EventNode : NodeBehaviour
{
    
    public AbstractEvent leagueEvent;

    void Start()
    {

    }

    /// <summary>
    /// Only an unlocked event can be selected; locked events stay drawn on the map but cannot be
    /// chosen.
    /// </summary>
    public override bool isSelectable
    {
        get { return ProfileManager.isEventUnlocked(PlayState.current.activeLeague, this.leagueEvent); }
    }
    
    public override void Regenerate(NodeController controller)
    {
        return;
    }

    public override string id
    {
        get { return this.leagueEvent.id; }
    }

    public override bool isComplete
    {
        get { return ProfileManager.isEventComplete(PlayState.current.activeLeague, this.leagueEvent); }
    }

    public override void Refresh()
    {
        // Stars show on the node only while it is not selected; for the selected node the same
        // result reaches the details panel through SetDetails.
        this.controller.stars.SetStarValue(ProfileManager.GetEventResult(PlayState.current.activeLeague, this.leagueEvent));
        this.controller.stars.Show(!this.controller.isSelected, false);

        // An unplayed event gets the new marker again on every refresh.
        if (!ProfileManager.isEventPlayed(PlayState.current.activeLeague, this.leagueEvent))
        {
            this.controller.MarkAsNew();
        }
    }

    public override void SiblingComplete()
    {
        // An event first reached by a completed neighbour is unlocked and flagged new; one already
        // unlocked but never played is flagged new again.
        if (!ProfileManager.isEventUnlocked(PlayState.current.activeLeague, this.leagueEvent))
        {
            ProfileManager.UnlockEvent(PlayState.current.activeLeague, this.leagueEvent);
            this.controller.MarkAsNew();
        }
        else if(!ProfileManager.isEventPlayed(PlayState.current.activeLeague, this.leagueEvent))
        {
            this.controller.MarkAsNew();
        }
    }

    public override void Activate()
    {
        TitleUI.PlaneSelect(this.leagueEvent, false);
    }

    public override void SetDetails(LeagueNodeDetailsController detailsController)
    {
        // A null result counts as None, so an event with no stored result offers Race and any
        // stored result offers Replay.
        EventResultType result = ProfileManager.GetEventResult(PlayState.current.activeLeague, this.leagueEvent) ?? EventResultType.None;
        detailsController.SetTitle(this.leagueEvent.title, this.leagueEvent.EventType.ToString());
        detailsController.SetActionText(result != EventResultType.None ? LanguageKeys.Replay : LanguageKeys.Race );
        // Passes the raw nullable result, so SetStarResult receives null when nothing is stored.
        detailsController.SetStarResult(ProfileManager.GetEventResult(PlayState.current.activeLeague, this.leagueEvent));
    }


    public override bool useStars
    {
        get { return true; }
    }

    public override bool useStarCost
    {
        get { return false; }
    }

}
