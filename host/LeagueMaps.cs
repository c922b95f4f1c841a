// The league map scenes (League.scene: "LeagueMap1", "LeagueMap2"), which LeagueUIController loads
// additively when the League menu opens. Each holds a LeagueMapLoader that hands its map to the League
// menu (TitleUI.AssignLeagueMap), and the map: a LeagueMapController over NodeControllers joined by
// connectors, each node with one NodeBehaviour. The map is made from the league's data, on a grid of
// LeagueMapController.CellSize (column right, row down):
//
//   row 0:  event 1 - event 2 - ... (the league's events in a row; the first is the default node)
//             |
//   row 1:  gate   -  reward
//                       '------.          (a corner connector)
//   row 2:                   league node (the next league, or the first from the last league)
//
// The gate opens for its scene's star cost; the reward (the league's own reward) is claimed for the same
// cost; the league node unlocks its league once the reward is claimed, and its action goes back to
// league select with that league chosen. The editor placed the connectors (NodeConnector.Place)
// when the scene was saved; the builder does the same. Art is blank; each node has a label with its
// name, and its locked/selected circles and new marker carry a label, so that the host's screen
// shows the map.
using UnityEngine;

namespace Host
{
	public static class LeagueMaps
	{
		const NodeController.NodeDirection Up = NodeController.NodeDirection.Up;
		const NodeController.NodeDirection Down = NodeController.NodeDirection.Down;
		const NodeController.NodeDirection Left = NodeController.NodeDirection.Left;
		const NodeController.NodeDirection Right = NodeController.NodeDirection.Right;

		// Each map scene with its gate's (and reward's) star cost: more than one event can give (3 stars), on top of
		// the 9 stars of the first league's three events, as stars are counted over all leagues.
		public static void Register()
		{
			Scenes.Add("LeagueMap1", () => Map("LeagueMap1", 4));
			Scenes.Add("LeagueMap2", () => Map("LeagueMap2", 13));
		}

		static void Map(string scene, int gateCost)
		{
			var leagues = ServiceManager.Settings.leagues;
			int index = leagues.FindIndex(l => l.scene == scene);
			if (index < 0)
			{
				Debug.LogError("No league has the map scene " + scene);
				return;
			}
			League league = leagues[index];
			League next = leagues[(index + 1) % leagues.Count];

			var root = Kit.Make(scene);
			var map = root.AddComponent<LeagueMapController>();
			map.league = league;
			map.connectors = Kit.Make("Connectors", root).transform;
			map.focusTarget = Kit.Make<FocusTargetController>("Focus Target", root);

			NodeController first = null, previous = null;
			for (int i = 0; i < league.events.Count; i++)
			{
				AbstractEvent leagueEvent = league.events[i];
				var node = Node(root, leagueEvent.title, i, 0);
				node.gameObject.AddComponent<EventNode>().leagueEvent = leagueEvent;
				if (previous == null)
				{
					first = node;
					node.isDefaultNode = true;
				}
				else
					Straight(map, previous, Right, node);
				previous = node;
			}

			var gate = Node(root, "Gate", 0, 1);
			var gateNode = gate.gameObject.AddComponent<GateNode>();
			gateNode.gateId = league.id + "_gate";
			gateNode.openCost = gateCost;
			Straight(map, first, Down, gate);

			var reward = Node(root, "Bonus", 1, 1);
			var rewardNode = reward.gameObject.AddComponent<RewardNode>();
			rewardNode.reward = league.reward;
			rewardNode.claimCost = gateCost;
			Straight(map, gate, Right, reward);

			var back = Node(root, next.title, 2, 2);
			back.gameObject.AddComponent<LeagueNode>().league = next;
			Corner(map, reward, Right, back, Up);

			Kit.Make<LeagueMapLoader>("Map Loader").source = map;
		}

		// A node at (column, row) with the parts NodeController and the behaviours draw on: the lines,
		// arrows and circles of each side, the icon, the stars, the star cost, the new marker and the
		// not-allowed flash.
		static NodeController Node(GameObject map, string title, int column, int row)
		{
			var go = Kit.Make("Node " + title, map);
			go.transform.localPosition = new Vector3(column, -row, 0f) * LeagueMapController.CellSize;
			var node = go.AddComponent<NodeController>();
			node.col = column;
			node.row = row;
			node.arrowFloatCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			node.arrowFloatMaxDistance = 10f;
			node.arrowFloatSpeed = 1f;
			Kit.Label(go, "Title", title);

			var g = new NodeController.Graphics();
			g.circleLocked = Kit.Sprite(go, "Circle Locked");
			Kit.Label(g.circleLocked.gameObject, "Label", "(locked)");
			g.circleUnlocked = Kit.Sprite(go, "Circle Unlocked");
			g.circleSelected = Kit.Sprite(go, "Circle Selected");
			Kit.Label(g.circleSelected.gameObject, "Label", "(selected)");
			g.icon = Kit.Sprite(go, "Icon");
			g.solidUp = Line(go, "Solid Up");
			g.solidDown = Line(go, "Solid Down");
			g.solidLeft = Line(go, "Solid Left");
			g.solidRight = Line(go, "Solid Right");
			g.dashedUp = Line(go, "Dashed Up");
			g.dashedDown = Line(go, "Dashed Down");
			g.dashedLeft = Line(go, "Dashed Left");
			g.dashedRight = Line(go, "Dashed Right");
			g.arrowUp = Arrow(node, Up);
			g.arrowDown = Arrow(node, Down);
			g.arrowLeft = Arrow(node, Left);
			g.arrowRight = Arrow(node, Right);
			node.graphics = g;
			node.ringSprite = Kit.Sprite(go, "Ring");

			var stars = Kit.Make("Stars", go);
			Kit.FadeToggle(stars);
			node.stars = stars.AddComponent<LeagueNodeStars>();
			node.stars.activeColour = Color.yellow;
			node.stars.inactiveColour = new Color(0.5f, 0.5f, 0.5f, 1f);
			node.stars.oneStar = Kit.Sprite(stars, "Star 1");
			node.stars.twoStar = Kit.Sprite(stars, "Star 2");
			node.stars.threeStar = Kit.Sprite(stars, "Star 3");
			node.stars.stars = new[] { node.stars.oneStar, node.stars.twoStar, node.stars.threeStar };

			var cost = Kit.Make("Cost", go);
			Kit.FadeToggle(cost);
			node.cost = cost.AddComponent<LeagueStarCost>();
			Kit.Label(cost, "Caption", "Star cost");
			node.cost.value = Kit.Label(cost, "Value", "");

			node.newBreadcrumb = Kit.Make("New", go, false);
			node.newBreadcrumb.AddComponent<UISprite>();
			Kit.Label(node.newBreadcrumb, "Label", "(new)");
			var notAllowed = Kit.Make("Not Allowed", go);
			notAllowed.AddComponent<UISprite>();
			node.notAllowedTween = Kit.FadeToggle(notAllowed);
			return node;
		}

		static UISprite Line(GameObject node, string name)
		{
			var line = Kit.Sprite(node, name);
			line.gameObject.SetActive(false);
			return line;
		}

		// The arrow toward a side, floating out from the node.
		static UISprite Arrow(NodeController node, NodeController.NodeDirection direction)
		{
			var arrow = Line(node.gameObject, "Arrow " + direction);
			var floating = arrow.gameObject.AddComponent<LeagueDirectionArrow>();
			floating.direction = direction;
			floating.controller = node;
			return arrow;
		}

		// a's side toward b, and b's opposite side back to a, joined by a straight connector.
		static void Straight(LeagueMapController map, NodeController a, NodeController.NodeDirection side, NodeController b)
		{
			var connector = Kit.Make<StraightNodeConnector>("Connector " + a.name.Substring(5) + " - " + b.name.Substring(5), map.connectors.gameObject);
			Link(a, side, b, connector);
			Link(b, NodeController.GetInverse(side), a, connector);
			connector.Place(a, side, b);
		}

		// a's side aSide to b's side bSide (perpendicular), round a corner piece.
		static void Corner(LeagueMapController map, NodeController a, NodeController.NodeDirection aSide, NodeController b, NodeController.NodeDirection bSide)
		{
			var connector = Kit.Make<CornerNodeConnector>("Connector " + a.name.Substring(5) + " - " + b.name.Substring(5), map.connectors.gameObject);
			connector.cornerSolid = Line(connector.gameObject, "Corner Solid");
			connector.cornerDashed = Line(connector.gameObject, "Corner Dashed");
			Link(a, aSide, b, connector);
			Link(b, bSide, a, connector);
			connector.Place(a, aSide, b);
		}

		static void Link(NodeController node, NodeController.NodeDirection side, NodeController other, NodeConnector connector)
		{
			switch (side)
			{
				case NodeController.NodeDirection.Up: node.nodeUp = other; node.connectorUp = connector; break;
				case NodeController.NodeDirection.Down: node.nodeDown = other; node.connectorDown = connector; break;
				case NodeController.NodeDirection.Left: node.nodeLeft = other; node.connectorLeft = connector; break;
				default: node.nodeRight = other; node.connectorRight = connector; break;
			}
		}
	}
}
