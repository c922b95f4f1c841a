// The PlaneSelect menu's PlayMaker graph, which was scene data made in PlayMaker's editor: states built from
// the game's own actions over the menu's four panels (select/buy, root, upgrades, skins), with the events
// PlaneSelectController sends (SELECT, BACK, TRANSITION, UPGRADE, SKINS):
//   Start -FINISHED-> Select;   Select -TRANSITION-> Transition -FINISHED-> Select (once the carousel stops)
//   Select -SELECT-> Show Root -FINISHED-> Root;   Root -BACK-> Back To Select -FINISHED-> Select
//   Root or Skins -UPGRADE-> Show Upgrades -FINISHED-> Upgrades;   Root or Upgrades -SKINS-> Show Skins -FINISHED-> Skins
//   Upgrades or Skins -BACK-> Back To Root -FINISHED-> Root
// A "Show"/"Back To" state blocks input while its panels tween (PlaneSelectBlockInput releases it when the
// state is left), moves the controller focus to the panel it opens, and goes on when every tween has
// stopped. The root panel stays up under the upgrade and skin panels; its mode toggles mark which one is open.
using HutongGames.PlayMaker;
using UnityEngine;

namespace Host
{
	public static class PlaneSelectScene
	{
		public static void BuildFsm(PlayMakerFSM fsm, PlaneSelectController controller)
		{
			var select = controller.select.GetComponent<TweenToggle>();
			var root = controller.root.GetComponent<TweenToggle>();
			var upgrades = controller.upgrades.GetComponent<TweenToggle>();
			var skins = controller.skins.GetComponent<TweenToggle>();
			var selectGroup = controller.select.GetComponent<ControlGroup>();
			var rootGroup = controller.root.GetComponent<ControlGroup>();
			var upgradeGroup = controller.upgrades.GetComponent<ControlGroup>();
			var skinGroup = controller.skins.GetComponent<ControlGroup>();
			var upgradeMode = controller.root.transform.FindChild("Upgrade").GetComponent<UIModeToggle>();
			var skinMode = controller.root.transform.FindChild("Skins").GetComponent<UIModeToggle>();

			// The menu's opening focuses the select group (its default group), so the start state only
			// sets the panels.
			fsm.AddState("Start",
				Toggle(select, true), Toggle(root, false), Toggle(upgrades, false), Toggle(skins, false),
				Mode(upgradeMode, false), Mode(skinMode, false));
			fsm.AddState("Select");
			fsm.AddState("Transition",
				new PlaneSelectBlockInput(),
				new WaitForPlaneTransitionAction { carrossel = controller.carrossel });
			fsm.AddState("Show Root",
				new PlaneSelectBlockInput(),
				Toggle(select, false), Toggle(root, true),
				new ControlGroupResetDefaultAction { group = rootGroup },
				Focus(rootGroup));
			fsm.AddState("Back To Select",
				new PlaneSelectBlockInput(),
				Toggle(root, false), Toggle(select, true),
				Focus(selectGroup));
			fsm.AddState("Root");
			fsm.AddState("Show Upgrades",
				new PlaneSelectBlockInput(),
				new ShowUpgradeAction { enableUpgradeMode = true },
				Mode(skinMode, false), Mode(upgradeMode, true),
				Toggle(skins, false), Toggle(upgrades, true),
				Focus(upgradeGroup));
			fsm.AddState("Upgrades");
			// The skin panel selects the current skin's button when it shows, so its group keeps that.
			fsm.AddState("Show Skins",
				new PlaneSelectBlockInput(),
				Mode(upgradeMode, false), Mode(skinMode, true),
				Toggle(upgrades, false), Toggle(skins, true),
				Focus(skinGroup));
			fsm.AddState("Skins");
			fsm.AddState("Back To Root",
				new PlaneSelectBlockInput(),
				Mode(upgradeMode, false), Mode(skinMode, false),
				Toggle(upgrades, false), Toggle(skins, false),
				Focus(rootGroup));
			fsm.startState = "Start";

			fsm.AddTransition("Start", "FINISHED", "Select");
			fsm.AddTransition("Select", "SELECT", "Show Root");
			fsm.AddTransition("Select", "TRANSITION", "Transition");
			fsm.AddTransition("Transition", "FINISHED", "Select");
			fsm.AddTransition("Show Root", "FINISHED", "Root");
			fsm.AddTransition("Root", "BACK", "Back To Select");
			fsm.AddTransition("Root", "UPGRADE", "Show Upgrades");
			fsm.AddTransition("Root", "SKINS", "Show Skins");
			fsm.AddTransition("Back To Select", "FINISHED", "Select");
			fsm.AddTransition("Show Upgrades", "FINISHED", "Upgrades");
			fsm.AddTransition("Upgrades", "BACK", "Back To Root");
			fsm.AddTransition("Upgrades", "SKINS", "Show Skins");
			fsm.AddTransition("Show Skins", "FINISHED", "Skins");
			fsm.AddTransition("Skins", "BACK", "Back To Root");
			fsm.AddTransition("Skins", "UPGRADE", "Show Upgrades");
			fsm.AddTransition("Back To Root", "FINISHED", "Root");
			// The menu enables the graph when it opens and disables it when it closes.
			fsm.enabled = false;
		}

		static TweenToggleAction Toggle(TweenToggle toggle, bool show)
		{
			return new TweenToggleAction { toggle = toggle, state = show ? TweenToggleAction.State.Show : TweenToggleAction.State.Hide };
		}

		static ModeToggleSelectedAction Mode(UIModeToggle toggle, bool selected)
		{
			return new ModeToggleSelectedAction { toggle = toggle, selected = selected };
		}

		// The focus moves: the panel left behind is discarded from the focus stack.
		static ControlGroupFocusAction Focus(ControlGroup group)
		{
			return new ControlGroupFocusAction { group = group, discardPreviousFocus = true };
		}
	}
}

namespace Host
{
	// On the vehicle's model prefab (Menus.VehiclePrefab): once the model flies in a race (Racer.Start has put it
	// under the racer and loaded the racer's engine from its config), the log tells which vehicle, skin and engine
	// stats the racer has. In the hangar the model has no racer and says nothing.
	public class RaceVehicleLog : MonoBehaviour
	{
		void Start()
		{
			var racer = GetComponentInParent<Racer>();
			if (racer == null || racer.engine == null)
				return;
			var vehicle = GetComponent<VehicleModelController>().vehicle;
			var skin = vehicle.GetSkin(racer.config.skinId) ?? vehicle.defaultSkin;
			var engine = racer.engine;
			Debug.Log("Race: " + racer.name + " flies " + vehicle.vehicleName + " (" + skin.name + "): engine power " + engine.baseEnginePower
				+ ", acceleration " + engine.accelerationPower + ", turn speed " + engine.turnSpeed);
		}
	}
}
