/*
 * Controls one node of the league map. It holds up to four neighbour nodes and connectors and
 * draws the node's rings, direction arrows, stars, cost and new marker. Type-specific rules go to
 * the NodeBehaviour on the same object. Selecting or activating a complete node calls Complete on
 * every connector, which calls SiblingComplete on each neighbour, whose behaviour updates stored
 * state before the neighbour refreshes. Refresh redraws the node, then asks each connector to
 * redraw its line. Each frame it also advances the floating offset the direction arrows read.
 */
using System;
using UnityEngine;

public class NodeController : MonoBehaviour
{


    /// <summary>
    /// Sprite references for one node, set in the inspector; the directional lookups let a
    /// connector take the line sprites on the side it attaches to.
    /// </summary>
    [Serializable]
    public class Graphics
    {
        public UISprite solidUp;
        public UISprite solidDown;
        public UISprite solidLeft;
        public UISprite solidRight;

        public UISprite dashedUp;
        public UISprite dashedDown;
        public UISprite dashedLeft;
        public UISprite dashedRight;

        public UISprite arrowUp;
        public UISprite arrowDown;
        public UISprite arrowLeft;
        public UISprite arrowRight;
        
        public UISprite circleLocked;
        public UISprite circleUnlocked;
        public UISprite circleSelected;

        public UISprite icon;
        
        public UISprite GetDash(NodeDirection direction)
        {
            switch (direction)
            {
                case NodeDirection.Up:
                    return this.dashedUp;
                case NodeDirection.Down:
                    return this.dashedDown;
                case NodeDirection.Left:
                    return this.dashedLeft;
                case NodeDirection.Right:
                    return this.dashedRight;
                default:
                    // Values outside the four directions give null rather than an exception.
                    return null;
            }
        }

        public UISprite GetSolid(NodeDirection direction)
        {
            switch (direction)
            {
                case NodeDirection.Up:
                    return this.solidUp;
                case NodeDirection.Down:
                    return this.solidDown;
                case NodeDirection.Left:
                    return this.solidLeft;
                case NodeDirection.Right:
                    return this.solidRight;
                default:
                    return null;
            }
        }

        public UISprite GetArrow(NodeDirection direction)
        {
            switch (direction)
            {
                case NodeDirection.Up:
                    return this.arrowUp;
                case NodeDirection.Down:
                    return this.arrowDown;
                case NodeDirection.Left:
                    return this.arrowLeft;
                case NodeDirection.Right:
                    return this.arrowRight;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Hides every line and arrow and leaves only the unlocked ring showing.
        /// </summary>
        public void Reset()
        {
            this.solidDown.gameObject.SetActive(false);
            this.solidUp.gameObject.SetActive(false);
            this.solidLeft.gameObject.SetActive(false);
            this.solidRight.gameObject.SetActive(false);

            this.dashedDown.gameObject.SetActive(false);
            this.dashedUp.gameObject.SetActive(false);
            this.dashedLeft.gameObject.SetActive(false);
            this.dashedRight.gameObject.SetActive(false);

            this.arrowDown.gameObject.SetActive(false);
            this.arrowUp.gameObject.SetActive(false);
            this.arrowLeft.gameObject.SetActive(false);
            this.arrowRight.gameObject.SetActive(false);

            this.circleUnlocked.gameObject.SetActive(true);
            this.circleLocked.gameObject.SetActive(false);
            this.circleSelected.gameObject.SetActive(false);
        }


    }

    
    public enum NodeDirection
    {
        Up
        , Down
        , Left
        , Right
    }

    private NodeBehaviour nodeBehaviour;

    /// <summary>
    /// Distance from the node centre to a connector anchor, in local units before TransformPoint.
    /// </summary>
    private static readonly float connectorRadius = 35f;

    public TweenToggle notAllowedTween;

    public bool isSelected
    {
        get;
        private set;
    }

    public bool isSelectable
    {
        get
        {
            // A node with no NodeBehaviour is never selectable.
            if (this.nodeBehaviour == null) return false;

            return this.nodeBehaviour.isSelectable;
        }
    }

    public GameObject newBreadcrumb;
    /// <summary>
    /// Set by MarkAsNew; nothing in this class clears it.
    /// </summary>
    private bool isNew = false;

    /// <summary>
    /// Rewritten every frame by UpdateArrowDistance and read by the direction arrows, so an
    /// inspector value would be overwritten.
    /// </summary>
    [HideInInspector]
    public float arrowOffset;

    float arrowFloatProgression;
    public float arrowFloatMaxDistance;
    public AnimationCurve arrowFloatCurve;
    public float arrowFloatSpeed;

    public LeagueNodeStars stars;
    public LeagueStarCost cost;

    public NodeController nodeUp;
    public NodeController nodeDown;
    public NodeController nodeLeft;
    public NodeController nodeRight;

    public NodeConnector connectorUp;
    public NodeConnector connectorDown;
    public NodeConnector connectorLeft;
    public NodeConnector connectorRight;

    public Graphics graphics;

    public int col;
    public int row;

    public UISprite ringSprite;

    public bool isDefaultNode = false;

    // Use this for initialization
    void Awake()
    {
        // Links the behaviour back to this controller in Awake, before any Start or Refresh, so
        // the behaviours' Refresh and SiblingComplete can use controller.
        this.nodeBehaviour = GetComponent<NodeBehaviour>();
        this.nodeBehaviour.controller = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        this.UpdateArrowDistance();
    }

    public string id
    {
        get { return this.nodeBehaviour.id; }
    }

    public void SetDetails(LeagueNodeDetailsController detailsController)
    {
        this.nodeBehaviour.SetDetails(detailsController);
    }
    
    private void UpdateArrowDistance()
    {
        // Progression runs from 0 up to 2 and wraps: 0 to 1 rises and 1 to 2 falls, so with speed
        // 0.5 one rise and fall takes 2 seconds.
        this.arrowFloatProgression += Time.deltaTime * this.arrowFloatSpeed * 2f;
        this.arrowFloatProgression %= 2f;

        float distance;

        if (this.arrowFloatProgression < 1f)
        {
            distance = this.arrowFloatProgression;
        }
        else
        {
            // For example, 1.25 gives 0.75.
            distance = 1f - (this.arrowFloatProgression - 1f);
        }

        // The curve shapes the 0 to 1 triangle value, and the result is scaled by
        // arrowFloatMaxDistance, so a curve value of 1 gives the full distance.
        float evaluated = this.arrowFloatCurve.Evaluate(distance);
        this.arrowOffset = this.arrowFloatMaxDistance * evaluated;
    }

    public static Vector3 getDirectionVector(NodeDirection direction)
    {
        switch (direction)
        {
            case NodeDirection.Up:
                return (Vector3.up);
            case NodeDirection.Down:
                return (Vector3.down);
            case NodeDirection.Left:
                return (Vector3.left);
            case NodeDirection.Right:
                return (Vector3.right);
            default:
                // Thrown only for values outside the enum.
                throw (new NotSupportedException());
        }
    }

    public void SetSelected(bool selected, bool immediate = false)
    {
        // Stored as the default map selection even when selected is false.
        ProfileManager.SetDefaultMapSelection(PlayState.current.activeLeague, this);

        this.isSelected = selected;

        // Every selection of a completed node sends completion to its neighbours again; the gate,
        // event and reward handlers check state before unlocking, while LeagueNode unlocks each
        // time.
        if(nodeBehaviour.isComplete)
        {
            NodeComplete();
        }

        this.Refresh();
    }

    private void RefreshMarkAsNew()
    {
        // Every redraw hides the not-allowed tween immediately.
        this.notAllowedTween.Hide(true);
        // The marker shows only when the node is both new and selectable.
        this.newBreadcrumb.gameObject.SetActive(this.isNew && this.isSelectable);
    }

    public void Refresh()
    {
        // Stars and cost are hidden at once for behaviours that do not use them; behaviours that
        // do use them set visibility in their own Refresh, which runs after this.
        if (this.nodeBehaviour.useStars == false)
        {
            this.stars.Show(false, true);
        }

        if (this.nodeBehaviour.useStarCost == false)
        {
            this.cost.Show(false, true);
        }

        this.nodeBehaviour.Refresh();

        // An arrow shows only on the selected node, and only toward an existing connector whose
        // two ends are both selectable.
        this.graphics.arrowDown.gameObject.SetActive(this.isSelected && this.connectorDown != null && this.connectorDown.isTraversable);
        this.graphics.arrowUp.gameObject.SetActive(this.isSelected && this.connectorUp != null && this.connectorUp.isTraversable);
        this.graphics.arrowLeft.gameObject.SetActive(this.isSelected && this.connectorLeft != null && this.connectorLeft.isTraversable);
        this.graphics.arrowRight.gameObject.SetActive(this.isSelected && this.connectorRight != null && this.connectorRight.isTraversable);
        
        this.graphics.circleSelected.gameObject.SetActive(this.isSelected);
        // The locked ring shows only when the node is neither selected nor selectable, while the
        // unlocked ring follows selectability alone, so a selected, selectable node shows both the
        // selected and unlocked rings.
        this.graphics.circleLocked.gameObject.SetActive(!this.isSelected && !this.isSelectable);
        this.graphics.circleUnlocked.gameObject.SetActive(this.isSelectable);

        this.RefreshMarkAsNew();
        
        // Connectors redraw last, after this node's state is updated.
        if (this.connectorUp != null)
        {
            this.connectorUp.Refresh();
        }
        if (this.connectorDown != null)
        {
            this.connectorDown.Refresh();
        }
        if (this.connectorLeft != null)
        {
            this.connectorLeft.Refresh();
        }
        if (this.connectorRight != null)
        {
            this.connectorRight.Refresh();
        }
    }

    public Vector3 getAnchorPosition(NodeDirection direction)
    {
        // For example, Right gives local (35, 0, 0), turned into world space by this node's
        // transform.
        return this.transform.TransformPoint(NodeController.getDirectionVector(direction) * NodeController.connectorRadius);
    }

    public void AnimateNotAllowed()
    {
        // Hiding immediately first makes each call replay the tween from its hidden state.
        this.notAllowedTween.Hide(true);
        this.notAllowedTween.Show();
    }

    public static NodeDirection GetInverse(NodeDirection direction)
    {
        switch (direction)
        {
            case NodeDirection.Up:
                return NodeDirection.Down;
            case NodeDirection.Down:
                return NodeDirection.Up;
            case NodeDirection.Left:
                return NodeDirection.Right;
            case NodeDirection.Right:
                return NodeDirection.Left;
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Checks up, down, left, right in that order and returns the first side linked to other, or
    /// null when none matches.
    /// </summary>
    public NodeDirection? getNodeConnectionPoint(NodeController other)
    {
        if (other == this.nodeUp)
        {
            return (NodeDirection.Up);
        }
        else if (other == this.nodeDown)
        {
            return (NodeDirection.Down);
        }
        else if (other == this.nodeLeft)
        {
            return (NodeDirection.Left);
        }
        else if (other == this.nodeRight)
        {
            return (NodeDirection.Right);
        }
        else
        {
            return null;
        }
    }

    LeagueMapController _leagueMap;
    public LeagueMapController leagueMap
    {
        get
        {
            // Found in the parents once and cached; Unity's null check treats a destroyed map as
            // null, so the lookup then runs again.
            if(_leagueMap == null)
            {
                _leagueMap = NGUITools.FindInParents<LeagueMapController>(gameObject);
            }
            return _leagueMap;
        }
    }


    public NodeConnector GetConnector(NodeDirection direction)
    {
        switch (direction)
        {
            case NodeDirection.Up:
                return this.connectorUp;
            case NodeDirection.Down:
                return this.connectorDown;
            case NodeDirection.Left:
                return this.connectorLeft;
            case NodeDirection.Right:
                return this.connectorRight;
            default:
                return null;
        }
    }

    public void setIcon(string icon)
    {
        this.graphics.icon.spriteName = icon;
    }


    /// <summary>
    /// Notifies the far node of each existing connector in the order left, right, up, down, then
    /// redraws this node.
    /// </summary>
    private void NodeComplete()
    {
        if (this.connectorLeft != null)
        {
            this.connectorLeft.Complete(this);
        }
        if (this.connectorRight != null)
        {
            this.connectorRight.Complete(this);
        }
        if (this.connectorUp != null)
        {
            this.connectorUp.Complete(this);
        }
        if (this.connectorDown != null)
        {
            this.connectorDown.Complete(this);
        }


        this.Refresh();
    }



    public void Activate()
    {
        this.nodeBehaviour.Activate();

        // Completion is checked after the behaviour acts, so an activation that opens a gate or
        // claims a reward passes completion to neighbours at once.
        if(this.nodeBehaviour.isComplete)
        {
            this.NodeComplete();
        }

    }

    public void MarkAsNew()
    {
        // Only sets the flag; the marker stays hidden while the node is not selectable.
        this.isNew = true;
        this.RefreshMarkAsNew();
    }


    public void SiblingComplete()
    {
        // The behaviour updates stored state before the redraw reads it.
        this.nodeBehaviour.SiblingComplete();
        this.Refresh();
    }
}
