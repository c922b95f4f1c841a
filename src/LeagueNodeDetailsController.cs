/*
 * Runs the details panel for the selected map node. SetNode stores the node and asks it to fill
 * the panel, and the node's behaviour calls back SetTitle, SetActionText and one of the star
 * setters. The action button runs the node's Activate, then redraws the panel so it shows the new
 * state.
 */
using UnityEngine;

public class LeagueNodeDetailsController : MonoBehaviour
{
    NodeController currentNode;

    public UILabel title;
    public ControlButton actionButton;

    public UILabel subtitle;

    public LeagueNodeStars stars;
    public LeagueMapCardCost cost;

    public UILabel actionButtonText;

    /// <summary>
    /// Needs SetNode first, since currentNode starts null.
    /// </summary>
    public void Refresh(bool immediate = false)
    {
        currentNode.SetDetails(this);
    }

    public void OnAction()
    {
        currentNode.Activate();
        currentNode.SetDetails(this);
    }

    // Use this for initialization
    void Start()
    {

    }

    public void SetNode(NodeController node)
    {
        this.currentNode = node;
        this.Refresh(false);
    }

    public void SetTitle(string titleText, string subtitleText = null)
    {
        this.title.text = titleText;
        // A null subtitle clears the label.
        this.subtitle.text = subtitleText ?? string.Empty;
    }

    public void SetActionText(string text, bool enabled = true)
    {
        this.actionButtonText.text = text;
        this.actionButton.isEnabled = enabled;
    }

    /// <summary>
    /// Hides both the star result and the cost, as for a gate or reward already paid for.
    /// </summary>
    public void SetStarPaid()
    {
        this.stars.gameObject.SetActive(false);
        this.cost.gameObject.SetActive(false);
    }

    public void SetStarCost(int openCost)
    {
        this.stars.gameObject.SetActive(false);
        this.cost.gameObject.SetActive(true);

        cost.UpdateValue(openCost);
    }

    /// <summary>
    /// Shows stars and hides the cost, the reverse of SetStarCost.
    /// </summary>
    public void SetStarResult(EventResultType? result)
    {
        cost.gameObject.SetActive(false);
        stars.gameObject.SetActive(true);
        stars.SetStarValue(result);
        stars.Animate();
    }
}
