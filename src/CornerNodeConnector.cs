/*
 * Places and draws an L-shaped connector between two map nodes that meet at right angles. Place
 * finds which side of node B faces node A, moves the corner pivot to a point that shares one
 * coordinate with each anchor, rotates it by the Up/Down and Left/Right pairing, and takes the
 * line sprites from each node's graphics. UpdateAvailability swaps dashed and solid sprites on
 * isTraversable, and EvaluatePosition moves a traveller along both legs through the corner.
 */
using UnityEngine;

public class CornerNodeConnector : NodeConnector
{
	public UISprite cornerSolid;
	public UISprite cornerDashed;
	public UISprite solidLineA;
	public UISprite solidLineB;
	public UISprite dashedLineA;
	public UISprite dashedLineB;
	
	void Start()
	{
	}
	
	public override void Place(NodeController a, NodeController.NodeDirection aDirection, NodeController b)
	{
		nodeA = a;
		nodeB = b;

	    var posA = a.getAnchorPosition(aDirection);
	    // posBDirection is nullable; null means node B has no connection back to node A, so
	    // placement stops and the line sprites stay unassigned.
	    var posBDirection = b.getNodeConnectionPoint(a);
		if(posBDirection == null)
		{
			Debug.LogError("Could not find connection to " + a.name);
			return;
		}
	    var posB = b.getAnchorPosition(posBDirection.Value);
		
	    transform.position = new Vector3(posA.y, posB.x, posA.z);

		var rotation = 0;
		
		
		// Each branch accepts the pair in either order. The corner takes x from whichever anchor
		// faces vertically and y from the other: A at (0,0) facing Up and B at (256,256) facing
		// Left gives a corner at (0,256). Pairs that match no branch, such as Up with Down, keep
		// rotation 0 and the earlier position.
		if((aDirection == NodeController.NodeDirection.Up && posBDirection.Value == NodeController.NodeDirection.Left) || (posBDirection == NodeController.NodeDirection.Up && aDirection == NodeController.NodeDirection.Left))
		{
			if(aDirection == NodeController.NodeDirection.Up)
			{
			    transform.position = new Vector3(posA.x, posB.y, posA.z);
			}
			else
			{
			    transform.position = new Vector3(posB.x, posA.y, posA.z);
			}
			rotation = 0;
		}
		else if((aDirection == NodeController.NodeDirection.Up && posBDirection.Value == NodeController.NodeDirection.Right) || (posBDirection == NodeController.NodeDirection.Up && aDirection == NodeController.NodeDirection.Right))
		{
			if(aDirection == NodeController.NodeDirection.Up)
			{
			    transform.position = new Vector3(posA.x, posB.y, posA.z);
			}
			else
			{
			    transform.position = new Vector3(posB.x, posA.y, posA.z);
			}
			rotation = (-90+360);
		}
		else if((aDirection == NodeController.NodeDirection.Down && posBDirection.Value == NodeController.NodeDirection.Left) || (posBDirection == NodeController.NodeDirection.Down && aDirection == NodeController.NodeDirection.Left))
		{
			if(aDirection == NodeController.NodeDirection.Down)
			{
			    transform.position = new Vector3(posA.x, posB.y, posA.z);
			}
			else
			{
			    transform.position = new Vector3(posB.x, posA.y, posA.z);
			}
			rotation = 90;
		}
		else if((aDirection == NodeController.NodeDirection.Down && posBDirection.Value == NodeController.NodeDirection.Right) || (posBDirection == NodeController.NodeDirection.Down && aDirection == NodeController.NodeDirection.Right))
		{
			if(aDirection == NodeController.NodeDirection.Down)
			{
			    transform.position = new Vector3(posA.x, posB.y, posA.z);
			}
			else
			{
			    transform.position = new Vector3(posB.x, posA.y, posA.z);
			}
			rotation = 180;
		}
		
		transform.eulerAngles = new Vector3(0, 0, rotation);
		
		dashedLineA = nodeA.graphics.GetDash(aDirection);
		dashedLineB = nodeB.graphics.GetDash(posBDirection.Value);
		
		solidLineA = nodeA.graphics.GetSolid(aDirection);
		solidLineB = nodeB.graphics.GetSolid(posBDirection.Value);
		
		dashedLineA.gameObject.SetActive(true);
		dashedLineB.gameObject.SetActive(true);
		cornerDashed.gameObject.SetActive(true);
	}
	
	protected override void UpdateAvailability()
	{
		dashedLineA.gameObject.SetActive(!isTraversable);
		dashedLineB.gameObject.SetActive(!isTraversable);
		cornerDashed.gameObject.SetActive(!isTraversable);

        solidLineA.gameObject.SetActive(isTraversable);
        solidLineB.gameObject.SetActive(isTraversable);
        cornerSolid.gameObject.SetActive(isTraversable);
    }
    
    /// <summary>
    /// normal runs from 0 to 1: the first half lerps from the source to the corner and the second
    /// half from the corner to the target, so 0.75 lands halfway along the second leg.
    /// </summary>
    protected override Vector3 EvaluatePosition(float normal)
    {
	    var corner = transform.TransformPoint(Vector3.zero);
	    
	    if(normal < 0.5)
	    {
		    return Vector3.Lerp(traversialSource.transform.position, corner, normal * 2);
	    }
	    else
	    {
		    return Vector3.Lerp(corner, traversialTarget.transform.position, (normal - 0.5f) * 2);
	    }
    }
}
