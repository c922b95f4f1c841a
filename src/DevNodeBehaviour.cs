/*
 * A node behaviour with no generation, refresh or activation logic. Its selectable and complete
 * state come straight from the two inspector flags, and it reports no star use and no star cost.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class DevNodeBehaviour : NodeBehaviour
{
	public bool selectable;
	public bool complete;

	void Start()
	{

	}
	
	void Update()
	{
	}
	
	public override bool isSelectable
	{
		get
		{
			return selectable;
		}
	}
	
	public override void Regenerate(NodeController controller)
	{
	}
	
	public override string id
	{
		get
		{
			return "DevNodeBehaviour";
		}
	}

	public override void Refresh()
	{
	}

	public override void SiblingComplete()
	{
	}

	public override void Activate()
	{
	}

	public override void SetDetails(LeagueNodeDetailsController detailsController)
	{
	}

	public override bool useStars
	{
		get
		{
			return false;
		}
	}
	
	public override bool useStarCost
	{
		get
		{
			return false;
		}
	}

	public override bool isComplete
	{
		get
		{
			return complete;
		}
	}
}
