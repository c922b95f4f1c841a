/*
 * Drives one entry in a league list. On enable it fills the title, vehicle class, lock or play
 * button, bonus state and star tally from ProfileManager. Clicking passes the button to the parent
 * LeagueList found at Awake. Focus makes its league current and then simulates a click.
 */
using UnityEngine;

public class LeagueButton : MonoBehaviour
{
    public UILabel leagueTitle;
    public UILabel leagueClass;

    public UISprite bonusClaimed;
    public UISprite bonusUnclaimed;

    public UILabel starTally;

    public UIWidget playButton;
    public UIWidget lockButton;

    public League league;

    LeagueList list;

    void Awake()
    {
        // Looked up once here; OnClick depends on it.
        list = NGUITools.FindInParents<LeagueList>(this.gameObject);
    }

    void OnEnable()
    {
        Refresh();
    }


    void Update()
    {

    }

    public void Focus()
    {
        ProfileManager.SetCurrentLeague(this.league);
        // SendMessage reaches this component's own OnClick, so Focus ends in the same list
        // selection as a tap.
        base.gameObject.SendMessage("OnClick");
    }

    public void Refresh()
    {
        leagueTitle.text = this.league.title;
        leagueClass.text = this.league.vehicleClass.title;

        // Exactly one of the lock and play buttons is active.
        lockButton.gameObject.SetActive(!ProfileManager.isLeagueUnlocked(this.league));
        playButton.gameObject.SetActive(ProfileManager.isLeagueUnlocked(this.league));

        bool isClaimed;

        // A league without a reward counts as unclaimed, so the unclaimed sprite shows.
        if (league.reward != null &&  ProfileManager.isLeagueRewardClaimed(this.league, this.league.reward))
        {
            isClaimed = true;
        }
        else
        {
            isClaimed = false;
        }

        bonusClaimed.gameObject.SetActive(isClaimed);
        bonusUnclaimed.gameObject.SetActive(!isClaimed);

        // For example, "12/30" for 12 stars earned out of 30 possible in this league.
        starTally.text = string.Format("{0}/{1}", ProfileManager.GetStarTotal(league), ProfileManager.GetStarMax(league));
    }

    public void OnClick()
    {
        this.list.Select(this);
    }
}
