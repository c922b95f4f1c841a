/*
 * Runs navigation on a league map made of child NodeController objects. On enable it refreshes
 * each node and selects the node saved for the active league, or else the first default node. Move
 * crosses a traversable connector and switches the selection at once. The focus target is then
 * animated along the connector, and currentNode stays null until the traversal reports its target.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueMapController : MonoBehaviour
{
	/// <summary>
	/// Collected once in Awake, so nodes added later are not included.
	/// </summary>
	private List<NodeController> nodes;
	
	public int rows = 20;
	public int columns = 20;
		
	public static readonly float CellSize = 256f;
	
	public League league;
	
	public Transform connectors;

    public StraightNodeConnector straightNodePrefab;
	public CornerNodeConnector cornerNodePrefab;
	
	public FocusTargetController focusTargetPrefab;
	
	public bool FollowFocus;

    public NodeController activeNode
    {
        get; 
        private set; 
    }
    
    public NodeController currentNode;
    public FocusTargetController focusTarget;
    
    public event System.Action<NodeController> onNodeSelect;
    public event System.Action<NodeController> onNodeDeselect;

    public NodeController defaultNode
    {
        get
        {
            foreach(var node in nodes)
            {
                if(node.isDefaultNode)
                {
                    return node;
                }
            }
            return null;
        }
    }
    
    /// <summary>
    /// Deselects and announces the old node before moving the focus target, then selects and
    /// announces the new one. node must not be null.
    /// </summary>
    void SelectNode(NodeController node, bool immediate = false)
    {
	    if(currentNode != null)
	    {
	        currentNode.SetSelected(false, immediate);
		    if(onNodeDeselect != null)
		    {
		        onNodeDeselect(currentNode);
		    }
	    }
	    focusTarget.transform.position = node.transform.position;
	    currentNode = node;
	    node.SetSelected(true, immediate);
	    if(onNodeSelect != null)
	    {
		    onNodeSelect(currentNode);
        }
    }
	
	void Awake()
	{
		nodes = new List<NodeController>(GetComponentsInChildren<NodeController>());

    }

    void SetDefaultNode()
    {
        // A saved id that matches no node falls through to the default-node search; if neither
        // matches, nothing is selected.
        var selection = ProfileManager.GetDefaultMapSelection(PlayState.current.activeLeague);
        if(!string.IsNullOrEmpty(selection))
        {
            foreach (var node in nodes)
            {
                if (node.id == selection)
                {
                    SelectNode(node, true);
                    return;
                }
            }
        }

        foreach(var node in nodes)
        {
            if(node.isDefaultNode)
            {
                SelectNode(node, true);
                return;
            }
        }
    }
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnEnable()
	{
		foreach(var node in nodes)
		{
			node.Refresh();
		}
		
		SetDefaultNode();
	}
	
	void LateUpdate()
	{
		if(FollowFocus)
		{
			// Adds the map's offset from the focus target to the parent position. With the parent
			// at the origin, the map at (0,0) and the target at (256,0), the map moves to
			// (-256,0).
			transform.position = transform.parent.position + (transform.position - focusTarget.transform.position);
		}
	}
	
	public bool CanMove(NodeController.NodeDirection direction)
	{
		if(currentNode == null)
		{
			return false;
		}
		var connector = currentNode.GetConnector(direction);
		return connector != null && connector.isTraversable;
	}
	
	public void Move(NodeController.NodeDirection direction)
	{
		if(currentNode == null)
		{
			Debug.Log("We have no selected node");
	    
	    return;
		}
		

		var conn =  currentNode.GetConnector(direction);
	    if(conn != null && conn.isTraversable)
	    {
	        var source = currentNode;

	        currentNode.SetSelected(false);
		    if(onNodeDeselect != null)
		    {
		        onNodeDeselect(currentNode);
		    }
	        // currentNode stays null during traversal, so until the completion callback sets the
	        // target, CanMove returns false and Move only logs.
	        currentNode = null;
		    var nextNode = conn.Target(source);
		    nextNode.SetSelected(true);
		    
		    if(onNodeSelect != null)
		    {
			    onNodeSelect(nextNode);
	        }

	        conn.TraverseFrom(source, (position) => focusTarget.transform.position = position, (target) => { currentNode = target; });
	    }
	    else
	    {
		    currentNode.AnimateNotAllowed();
	    }
	}
}
