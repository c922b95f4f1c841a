// The menu scenes UIMenuRoot loads by name (MenuType.ToString()), other than Landing: each holds a
// UIMenuLoader that hands its menu (UIMenuController + the menu's own controller) to the root of its
// targetUI, and the widgets that controller reads, with blank art. Title menus: LeagueSelect, League,
// ClassSelect, PlaneSelect, Credits. Global menus: Options, Shop, BoostShop, InputTrap, Pause,
// EventOver, EventSummary, Dialog. The game's data (leagues, classes, boosts, products) is read from
// ServiceManager.Settings when a scene is built, so the services must exist by then.
//
// Menus the game drives with the controller have a ControlGroup (UIMenuController.defaultControlGroup,
// focused while the menu is open) with ControlElements on their buttons; the input messages
// (OnPressAction, OnPressBack, OnPressLeft...) reach the group's object and its elements.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class Menus
	{
		const UIMenuRoot.UIMenuRootType Title = UIMenuRoot.UIMenuRootType.Title;
		const UIMenuRoot.UIMenuRootType Global = UIMenuRoot.UIMenuRootType.Global;

		// Registered through Scenes.Add, which logs each scene as it loads.
		public static void Register()
		{
			Scenes.Add(MenuType.LeagueSelect.ToString(), LeagueSelect);
			Scenes.Add(MenuType.League.ToString(), League);
			Scenes.Add(MenuType.ClassSelect.ToString(), ClassSelect);
			Scenes.Add(MenuType.PlaneSelect.ToString(), PlaneSelect);
			Scenes.Add(MenuType.Credits.ToString(), Credits);
			Scenes.Add(MenuType.Options.ToString(), Options);
			Scenes.Add(MenuType.Shop.ToString(), Shop);
			Scenes.Add(MenuType.BoostShop.ToString(), BoostShop);
			Scenes.Add(MenuType.InputTrap.ToString(), InputTrap);
			Scenes.Add(MenuType.Pause.ToString(), Pause);
			Scenes.Add(MenuType.EventOver.ToString(), EventOver);
			Scenes.Add(MenuType.EventSummary.ToString(), EventSummary);
			Scenes.Add(MenuType.Dialog.ToString(), Dialog);
		}

		// ---- Title menus ----

		static void LeagueSelect()
		{
			var menu = Kit.Menu(MenuType.LeagueSelect, Title, MenuType.Landing);
			var go = menu.gameObject;
			var controller = go.AddComponent<LeagueSelectUIController>();
			menu.defaultControlGroup = Group(go, Title);
			Kit.Label(go, "Title", "Select League");

			var scroll = Kit.Make<UIScrollView>("Scroll View", go);
			var list = Kit.Make<LeagueList>("Leagues", scroll.gameObject);
			list.gameObject.AddComponent<UIGrid>();
			list.scrollView = scroll;
			controller.leagueList = list;
			foreach (League league in ServiceManager.Settings.leagues)
				list.leagueButtons.Add(LeagueButton(list.gameObject, league));

			// LeagueSelectUIController turns the list with left/right and confirms with action; the
			// select button confirms the focused league.
			var select = Kit.Button(go, "Select", controller, "OnClick_Select", "Select");
			Element(select, true, false);
			controller.prevButton = Kit.Button(go, "Prev", list, "Prev", "<").gameObject;
			controller.nextButton = Kit.Button(go, "Next", list, "Next", ">").gameObject;
			BackButton(go, Title);
		}

		// A league's card: it takes OnClick itself (LeagueList.Select), through its collider.
		static LeagueButton LeagueButton(GameObject parent, League league)
		{
			var go = Kit.Make("League " + league.id, parent);
			go.AddComponent<BoxCollider>();
			Kit.Sprite(go, "Background");
			var button = go.AddComponent<LeagueButton>();
			button.league = league;
			button.leagueTitle = Kit.Label(go, "Title", league.title);
			button.leagueClass = Kit.Label(go, "Class", "");
			button.starTally = Kit.Label(go, "Stars", "");
			// The bonus, play and lock marks carry a caption, so the screen shows which are up.
			button.bonusClaimed = Kit.Sprite(go, "Bonus Claimed");
			Kit.Label(button.bonusClaimed.gameObject, "Label", "Bonus claimed");
			button.bonusUnclaimed = Kit.Sprite(go, "Bonus Unclaimed");
			button.playButton = Kit.Sprite(go, "Play");
			Kit.Label(button.playButton.gameObject, "Label", "Play");
			button.lockButton = Kit.Sprite(go, "Locked");
			Kit.Label(button.lockButton.gameObject, "Label", "Locked");
			return button;
		}

		static void League()
		{
			var menu = Kit.Menu(MenuType.League, Title, MenuType.LeagueSelect);
			var go = menu.gameObject;
			var controller = go.AddComponent<LeagueUIController>();
			controller.defaultLeague = ServiceManager.Settings.defaultLeague;
			// LeagueUIController takes the d-pad (OnPressUp/Down/Left/Right) and the action on its own object.
			menu.defaultControlGroup = Group(go, Title);
			controller.leagueTitle = Kit.Label(go, "League Title", "");
			// The league's map scene is parented here (LeagueUIController.SetActiveMap).
			controller.mapSpawn = Kit.Make("Map Spawn", go).transform;
			// The map's camera, which follows the focused node (LeagueUIController hands it the map).
			var follower = Kit.Make<LeagueCameraFollower>("Map Camera", go);
			follower.gameObject.AddComponent<Camera>();
			follower.speed = 5f;
			follower.lerp = true;

			var stars = Kit.Make<StarCount>("Star Count", go);
			Kit.Label(stars.gameObject, "Caption", "Stars");
			stars.showMax = true;
			stars.count = Ticker(stars.gameObject, "Count");
			controller.starCount = stars;

			// The focused node's card: title, subtitle, its stars or star cost, and the action button.
			var card = Kit.Make("Node Card", go);
			var details = card.AddComponent<LeagueNodeDetailsController>();
			details.title = Kit.Label(card, "Title", "");
			details.subtitle = Kit.Label(card, "Subtitle", "");
			var nodeStars = Kit.Make("Stars", card);
			Kit.FadeToggle(nodeStars);
			var starsView = nodeStars.AddComponent<LeagueNodeStars>();
			starsView.activeColour = Color.yellow;
			starsView.inactiveColour = new Color(0.5f, 0.5f, 0.5f, 1f);
			starsView.oneStar = Kit.Sprite(nodeStars, "Star 1");
			starsView.twoStar = Kit.Sprite(nodeStars, "Star 2");
			starsView.threeStar = Kit.Sprite(nodeStars, "Star 3");
			starsView.stars = new[] { starsView.oneStar, starsView.twoStar, starsView.threeStar };
			details.stars = starsView;
			var cost = Kit.Make<LeagueMapCardCost>("Cost", card);
			Kit.Label(cost.gameObject, "Caption", "Star cost");
			cost.ticker = Ticker(cost.gameObject, "Value");
			details.cost = cost;
			// The action reaches LeagueUIController.OnPressAction through the group; a tap goes to the
			// details' OnAction.
			var action = ControlButton(card, "Action", details, "OnAction", "Race");
			action.GetComponent<ControlElement>().defaultSelection = true;
			action.GetComponent<ControlElement>().activateOnAction = false;
			details.actionButton = action;
			details.actionButtonText = action.transform.FindChild("Label").GetComponent<UILabel>();
			controller.nodeDetails = details;

			// The map's move buttons.
			var moves = Kit.Make<LeagueMapCardController>("Map Moves", go);
			moves.leagueController = controller;
			foreach (var move in new[] { "Up", "UpLeft", "UpRight", "Down", "DownLeft", "DownRight", "Left", "Right" })
				Kit.Button(moves.gameObject, "Move " + move, moves, "MoveMap" + move, move);

			BackButton(go, Title);
		}

		static void ClassSelect()
		{
			var menu = Kit.Menu(MenuType.ClassSelect, Title, MenuType.Landing);
			var go = menu.gameObject;
			menu.defaultControlGroup = Group(go, Title);
			Kit.Label(go, "Title", "Select Class");
			ControlElement previous = null;
			foreach (VehicleClass vehicleClass in ServiceManager.Settings.vehicleClasses)
			{
				// The class button takes OnClick itself; UIButton carries its enabled state (locked classes).
				var bgo = Kit.Make("Class " + vehicleClass.id, go);
				bgo.AddComponent<BoxCollider>();
				Kit.Sprite(bgo, "Background");
				var button = bgo.AddComponent<VehicleClassButton>();
				button.vehicleClass = vehicleClass;
				button.button = bgo.AddComponent<UIButton>();
				button.classTitle = Kit.Label(bgo, "Title", vehicleClass.title);
				button.lockIcon = Kit.Sprite(bgo, "Lock");
				var element = Element(button, previous == null, true);
				Join(previous, element);
				previous = element;
			}
			BackButton(go, Title);
		}

		static void Credits()
		{
			var menu = Kit.Menu(MenuType.Credits, Title, MenuType.Landing);
			var go = menu.gameObject;
			menu.defaultControlGroup = Group(go, Title);
			Kit.Label(go, "Title", "Credits");
			Kit.Label(go, "Text", "Sky Racer");
			Element(BackButton(go, Title), true, true);
		}

		// ---- PlaneSelect ----

		static void PlaneSelect()
		{
			foreach (VehicleClass vehicleClass in ServiceManager.Settings.vehicleClasses)
				foreach (Vehicle vehicle in vehicleClass.vehicles)
					VehiclePrefab(vehicle);

			var menu = Kit.Menu(MenuType.PlaneSelect, Title, MenuType.League);
			var go = menu.gameObject;
			var controller = go.AddComponent<PlaneSelectController>();
			var fsm = go.AddComponent<PlayMakerFSM>();

			// The carousel: one slot per vehicle of the active class around the pivot.
			var carrossel = Kit.Make<PlaneCarrossel>("Carrossel", go);
			carrossel.transitionCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			carrossel.carrosselPivot = Kit.Make("Pivot", carrossel.gameObject).transform;
			carrossel.panelSlot = Kit.Make<PlaneCarrosselSlot>("Panel Slot", carrossel.gameObject);
			carrossel.panelSlot.slot = carrossel.panelSlot.transform;
			carrossel.cameraPivot = Kit.Make("Camera Pivot", carrossel.gameObject).transform;
			carrossel.cameraArm = Kit.Make("Camera Arm", carrossel.cameraPivot.gameObject).transform;
			if (slotPrefab == null)
				slotPrefab = SlotPrefab();
			carrossel.slotPrefab = slotPrefab;
			controller.carrossel = carrossel;

			// The hangar camera: looks at the default point, or a stat's view point, or the drag view.
			var cameraGo = Kit.Make("Hangar Camera", go);
			cameraGo.transform.localPosition = new Vector3(0f, 2f, -8f);
			var defaultPoint = Kit.Make("Default View", go);
			var dragPivot = Kit.Make("Drag Pivot", go);
			var dragView = Kit.Make("Drag View", dragPivot);
			dragView.transform.localPosition = new Vector3(0f, 0f, 1f);
			var cameraManager = cameraGo.AddComponent<PlaneCameraManager>();
			cameraManager.defaultPosition = defaultPoint.transform;
			cameraManager.dragViewPivot = dragPivot.transform;
			cameraManager.dragViewTransform = dragView.transform;
			controller.cameraManager = cameraManager;
			var drag = Kit.Make<PlaneSelectDragView>("Drag Area", go);
			drag.gameObject.AddComponent<BoxCollider>();
			drag.uiController = controller;

			var nameplate = Kit.Make<VehicleNameplatePanel>("Nameplate", go);
			nameplate.vehicleName = Kit.Label(nameplate.gameObject, "Name", "");
			nameplate.vehicleBrand = Kit.Label(nameplate.gameObject, "Brand", "");
			controller.nameplate = nameplate;

			controller.credits = CurrencyPanel(go);

			// The panels: select shows first; root, upgrades and skins are saved hidden (inactive)
			// until the FSM shows them through their TweenToggles.
			controller.select = SelectPanel(go, carrossel);
			controller.root = RootPanel(go);
			controller.upgrades = UpgradePanel(go);
			controller.skins = SkinPanel(go);
			menu.defaultControlGroup = controller.select.controlGroup;

			// The panels' PlayMaker graph (scene data): PlaneSelectScene.
			PlaneSelectScene.BuildFsm(fsm, controller);
		}

		static CurrencyPanel CurrencyPanel(GameObject parent)
		{
			var panel = Kit.Make<CurrencyPanel>("Credits", parent);
			panel.value = Kit.Label(panel.gameObject, "Value", "");
			var pulse = panel.gameObject.AddComponent<TweenScale>();
			pulse.from = Vector3.one * 1.2f;
			pulse.to = Vector3.one;
			pulse.duration = 0.3f;
			pulse.enabled = false;
			panel.attentionTween = pulse;
			Kit.Button(panel.gameObject, "Add", panel, "OnClick_Add", "+");
			return panel;
		}

		// The buy/select panel: the vehicle's stats, select (owned) or buy (locked), next and previous.
		static PlanePanelSelect SelectPanel(GameObject parent, PlaneCarrossel carrossel)
		{
			var go = Kit.Make("Select Panel", parent);
			var group = Group(go, Title);
			var toggle = Kit.FadeToggle(go);
			toggle.showOnStart = true;
			var panel = go.AddComponent<PlanePanelSelect>();
			panel.controlGroup = group;
			panel.carrossel = carrossel;

			var stats = Kit.Make<PlaneStatPanel>("Stats", go);
			stats.acceleration = StatValue(stats.gameObject, StatType.Acceleration);
			stats.speed = StatValue(stats.gameObject, StatType.Speed);
			stats.handling = StatValue(stats.gameObject, StatType.Handling);
			stats.boost = StatValue(stats.gameObject, StatType.Special);
			panel.statPanel = stats;

			panel.selectButton = ControlButton(go, "Select", panel, "OnPress_Select", "Select");
			panel.selectButton.GetComponent<ControlElement>().defaultSelection = true;
			panel.buyButton = ControlButton(go, "Buy", panel, "OnPress_Buy", "Buy");
			var price = Kit.Label(panel.buyButton.gameObject, "Price", "");
			panel.buyPrice = price.gameObject.AddComponent<ControlLabel>();
			Kit.Button(go, "Prev", panel, "OnPress_Prev", "<");
			Kit.Button(go, "Next", panel, "OnPress_Next", ">");
			BackButton(go, Title);
			return panel;
		}

		static PlaneStatValue StatValue(GameObject parent, StatType stat)
		{
			var value = Kit.Make<PlaneStatValue>(stat.ToString(), parent);
			value.stat = stat;
			value.rating = Radial(value.gameObject);
			return value;
		}

		static RatingsRadial Radial(GameObject parent)
		{
			var rating = Kit.Make<RatingsRadial>("Rating", parent);
			rating.current = Slider(rating.gameObject, "Current");
			rating.upgrade = Slider(rating.gameObject, "Upgrade");
			return rating;
		}

		static UIRadialSlider Slider(GameObject parent, string name)
		{
			var slider = Kit.Make<UIRadialSlider>(name, parent);
			slider.sprite = slider.gameObject.AddComponent<UISprite>();
			slider.animate = true;
			return slider;
		}

		// After select: race, upgrades, skins or back. Upgrade and Skins are mode toggles (their
		// highlight marks the open mode) calling the panel's handlers.
		static PlanePanelRoot RootPanel(GameObject parent)
		{
			var go = Kit.Make("Root Panel", parent, false);
			Group(go, null);
			Kit.FadeToggle(go);
			var panel = go.AddComponent<PlanePanelRoot>();
			var race = ControlButton(go, "Race", panel, "OnClick_Race", "Race");
			race.GetComponent<ControlElement>().defaultSelection = true;
			var upgrade = ModeToggle(go, "Upgrade", "OnClick_Upgrade");
			var skins = ModeToggle(go, "Skins", "OnClick_Skins");
			var back = ControlButton(go, "Back", panel, "OnClick_Back", "Back");
			Row(back.GetComponent<ControlElement>(), upgrade, race.GetComponent<ControlElement>(), skins);
			return panel;
		}

		static ControlElement ModeToggle(GameObject panel, string name, string method)
		{
			var button = ControlButton(panel, name, null, null, name);
			var toggle = button.gameObject.AddComponent<UIModeToggle>();
			toggle.highlight = Kit.Sprite(button.gameObject, "Mode Highlight");
			toggle.target = panel;
			toggle.targetMethod = method;
			return button.GetComponent<ControlElement>();
		}

		static PlaneUpgradeMenu UpgradePanel(GameObject parent)
		{
			var go = Kit.Make("Upgrade Panel", parent, false);
			Group(go, null);
			Kit.FadeToggle(go);
			var menu = go.AddComponent<PlaneUpgradeMenu>();
			var elements = new List<ControlElement>();
			foreach (StatType stat in new[] { StatType.Acceleration, StatType.Speed, StatType.Handling, StatType.Special })
			{
				var button = ControlButton(go, "Upgrade " + stat, null, null, stat.ToString());
				var upgrade = button.gameObject.AddComponent<UpgradeButton>();
				upgrade.stat = stat;
				upgrade.price = Kit.Label(button.gameObject, "Price", "");
				upgrade.highlight = Kit.Sprite(button.gameObject, "Selected");
				upgrade.rating = Radial(button.gameObject);
				upgrade.buy = Kit.Sprite(button.gameObject, "Buy").transform;
				menu.buttons.Add(upgrade);
				elements.Add(button.GetComponent<ControlElement>());
			}
			// The back button is selected when the panel opens, so an upgrade's first tap (or the
			// controller moving onto it) previews it and only the second buys.
			var back = ControlButton(go, "Back", menu, "OnClick_Back", "Back");
			back.gameObject.AddComponent<UpgradeBackButton>();
			back.GetComponent<ControlElement>().defaultSelection = true;
			elements.Insert(0, back.GetComponent<ControlElement>());
			Row(elements.ToArray());
			return menu;
		}

		static PlaneSkinMenu SkinPanel(GameObject parent)
		{
			var go = Kit.Make("Skins Panel", parent, false);
			Group(go, null);
			Kit.FadeToggle(go);
			var menu = go.AddComponent<PlaneSkinMenu>();
			menu.buttonOffset = 100f;
			// PlaneSkinMenu moves between its skin buttons itself (OnPressLeft/Right).
			for (int i = 0; i < 4; i++)
			{
				var button = ControlButton(go, "Skin " + (i + 1), null, null, "Skin");
				var skin = button.gameObject.AddComponent<PlaneSkinButton>();
				skin.icon = Kit.Sprite(button.gameObject, "Icon");
				skin.price = Kit.Label(button.gameObject, "Price", "").gameObject.AddComponent<ControlLabel>();
				skin.buy = Kit.Sprite(button.gameObject, "Buy").transform;
				skin.equip = Kit.Sprite(button.gameObject, "Equip").transform;
				if (i == 0)
					button.GetComponent<ControlElement>().defaultSelection = true;
				menu.buttons.Add(skin);
			}
			menu.backButton = ControlButton(go, "Back", menu, "OnClick_Back", "Back");
			return menu;
		}

		// A carousel slot: the vehicle model mounts under "Mount"; the slot shows and hides with its
		// scale tween (hidden slots are inactive). A prefab is an asset, made once (again after a reset).
		static PlaneCarrosselSlot slotPrefab;

		static PlaneCarrosselSlot SlotPrefab()
		{
			var go = new GameObject("Carrossel Slot");
			EngineHost.MakePrefab(go);
			var grow = go.AddComponent<TweenScale>();
			grow.from = Vector3.zero;
			grow.to = Vector3.one;
			grow.duration = 0.25f;
			grow.enabled = false;
			var slot = go.AddComponent<PlaneCarrosselSlot>();
			slot.showTween = go.AddComponent<TweenToggle>();
			slot.slot = Kit.Make("Mount", go).transform;
			return slot;
		}

		/// <summary>
		/// The vehicle's model prefab (Vehicle.prefab), made once: VehicleModelController with its
		/// collider, camera targets, stat view points and FX hardpoints; VehicleHangerController
		/// (enabled in the hangar by SetHangerContext); RaceVehicleLog; a standard and an upgrade part
		/// for each stat (VehicleModelComponents with blank renderers) and a body always shown; the
		/// skins' blank materials. The race uses the same prefab (Racer.Start instantiates it).
		/// </summary>
		public static VehicleModelController VehiclePrefab(Vehicle vehicle)
		{
			if (vehicle.prefab != null)
				return vehicle.prefab;
			var go = new GameObject("Model " + vehicle.id);
			EngineHost.MakePrefab(go);
			var model = go.AddComponent<VehicleModelController>();
			model.vehicle = vehicle;
			model.vehicleCollider = go.AddComponent<BoxCollider>();
			go.AddComponent<VehicleHangerController>().enabled = false;
			go.AddComponent<RaceVehicleLog>();

			Part(go, "Body", StatType.Speed, false, true);
			foreach (StatType stat in new[] { StatType.Acceleration, StatType.Speed, StatType.Handling, StatType.Special })
			{
				Part(go, stat + " Standard", stat, false, false);
				Part(go, stat + " Upgrade", stat, true, false);
			}

			var targets = Kit.Make("Camera Targets", go);
			model.cameraTargetsRoot = targets;
			AddCameraTarget(targets, "Chase Close", global::CameraTarget.Mode.ChaseClose, new Vector3(0f, 1.5f, -5f));
			AddCameraTarget(targets, "Chase Far", global::CameraTarget.Mode.ChaseFar, new Vector3(0f, 2.5f, -9f));
			AddCameraTarget(targets, "Cockpit", global::CameraTarget.Mode.Cockpit, new Vector3(0f, 0.5f, 0.5f));

			model.speedViewPoint = Point(go, "Speed View", new Vector3(0f, 0f, -2f));
			model.accelerationViewPoint = Point(go, "Acceleration View", new Vector3(0f, 0.5f, -1f));
			model.handlingViewPoint = Point(go, "Handling View", new Vector3(2f, 0f, 0f));
			model.specialViewPoint = Point(go, "Special View", new Vector3(0f, 1f, 1f));

			Hardpoint(go, "Contrail Left", FXHardpoint.ID.Contrail, new Vector3(-2f, 0f, -0.5f));
			Hardpoint(go, "Contrail Right", FXHardpoint.ID.Contrail, new Vector3(2f, 0f, -0.5f));
			Hardpoint(go, "Turbo", FXHardpoint.ID.AbilityTurbo, new Vector3(0f, 0f, -1.5f));
			Hardpoint(go, "Shock", FXHardpoint.ID.AbilityShock, Vector3.zero);
			Hardpoint(go, "Stun", FXHardpoint.ID.AbilityStun, new Vector3(0f, 0f, 1.5f));
			Hardpoint(go, "Debuff", FXHardpoint.ID.EffectDebuff, Vector3.zero);
			Hardpoint(go, "Special", FXHardpoint.ID.AbilitySpecial, Vector3.zero);
			Hardpoint(go, "Magnet", FXHardpoint.ID.AbilityMagnet, Vector3.zero);
			Hardpoint(go, "Fast Start", FXHardpoint.ID.AbilityFastStart, new Vector3(0f, 0f, -1.5f));

			// The skins' materials (art): blank ones named after the skin, which the model's parts wear.
			foreach (Vehicle.Skin skin in vehicle.skins)
			{
				skin.materialStandard = Kit.BlankMaterial(skin.id);
				skin.materialSpecial = Kit.BlankMaterial(skin.id + " special");
			}

			vehicle.prefab = model;
			return model;
		}

		static void Part(GameObject model, string name, StatType stat, bool isUpgrade, bool alwaysVisible)
		{
			var part = Kit.Make(name, model);
			part.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			part.AddComponent<MeshRenderer>().sharedMaterial = Kit.BlankMaterial(name);
			var component = part.AddComponent<VehicleModelComponent>();
			component.stat = stat;
			component.isUpgrade = isUpgrade;
			component.highlight = isUpgrade;
			component.alwaysVisible = alwaysVisible;
		}

		static void AddCameraTarget(GameObject parent, string name, CameraTarget.Mode mode, Vector3 position)
		{
			var target = Kit.Make<CameraTarget>(name, parent);
			target.mode = mode;
			target.orientation = global::CameraTarget.Orientation.ObjectUp;
			target.transform.localPosition = position;
			target.target = parent.transform.parent;
		}

		static Transform Point(GameObject parent, string name, Vector3 position)
		{
			var point = Kit.Make(name, parent);
			point.transform.localPosition = position;
			return point.transform;
		}

		static void Hardpoint(GameObject parent, string name, FXHardpoint.ID id, Vector3 position)
		{
			var hardpoint = Kit.Make<FXHardpoint>(name, parent);
			hardpoint.id = id;
			hardpoint.transform.localPosition = position;
		}

		// ---- Global menus ----

		static void Options()
		{
			var menu = Kit.Menu(MenuType.Options, Global);
			var go = menu.gameObject;
			var controller = go.AddComponent<OptionsUIController>();
			menu.defaultControlGroup = Group(go, Global);
			Kit.Label(go, "Title", "Options");
			// OptionsUIController sets each toggle's value and onChange when the menu opens.
			controller.musicEnabled = Kit.Toggle(go, "Music", true);
			controller.soundEnabled = Kit.Toggle(go, "Sound FX", true);
			controller.enableReminded = Kit.Toggle(go, "Reminders", true);
			// Ad-free is an in-app purchase ("adfree"): its toggle only shows whether it is owned. It takes no
			// taps (no collider, the toggle disabled), so no setting grants the purchase.
			controller.adFree = Kit.Toggle(go, "Ad Free", false);
			controller.adFree.collider.enabled = false;
			controller.adFree.enabled = false;
			controller.facebookConnected = Kit.Toggle(go, "Facebook", false);
			controller.twitterConnected = Kit.Toggle(go, "Twitter", false);
			var restore = Kit.Button(go, "Restore Purchases", controller, "OnClick_RestorePurchases", "Restore Purchases");
			var close = Kit.Button(go, "Close", controller, "OnClickClose", "Close");
			var music = Element(controller.musicEnabled, true, true);
			Column(music, Element(controller.soundEnabled, false, true), Element(controller.enableReminded, false, true),
				Element(controller.facebookConnected, false, true),
				Element(controller.twitterConnected, false, true), Element(restore, false, true), Element(close, false, true));
		}

		static void Shop()
		{
			var menu = Kit.Menu(MenuType.Shop, Global);
			var go = menu.gameObject;
			var controller = go.AddComponent<ShopUIController>();
			menu.defaultControlGroup = Group(go, Global);
			controller.doublerProduct = GameData.DoublerProduct;
			Kit.Label(go, "Title", "Shop");

			// "Fetching" shows while the store fetches its products.
			var fetching = Kit.Make("Fetching", go);
			Kit.Label(fetching, "Label", "Loading Shop");
			controller.fetchingProductDataTween = Kit.FadeToggle(fetching);

			// The coin packs the store answered, laid out by the grid; the doubler has its own entry.
			var scroll = Kit.Make<UIScrollView>("Scroll View", go);
			var grid = Kit.Make<UIGrid>("Products", scroll.gameObject);
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.cellHeight = 120f;
			var list = grid.gameObject.AddComponent<ShopList>();
			list.itemPrefab = ShopItemPrefab();
			list.ignoreList.Add(GameData.DoublerProduct);
			controller.shopList = list;

			var doubler = Kit.Make<ShopCoinDoubler>("Coin Doubler", go);
			doubler.buyButton = Kit.Button(doubler.gameObject, "Buy", doubler, "OnClick_Buy", "Buy");
			doubler.buyText = doubler.buyButton.transform.FindChild("Label").GetComponent<UILabel>();
			// Off until the store's product data gives it a product (ShopCoinDoubler.SetData).
			doubler.buyButton.isEnabled = false;
			controller.coinDoubler = doubler;

			var extra = Kit.Make<ShopExtraCoins>("Extra Coins", go);
			extra.enabledColour = Color.white;
			extra.disabledColour = new Color(0.5f, 0.5f, 0.5f, 1f);
			extra.button = Kit.Button(extra.gameObject, "More Coins", extra, "OnClick_MoreCoins", "Free Coins");
			extra.buttonBackground = extra.button.GetComponent<UISprite>();
			controller.extraCoins = extra;

			controller.facebookButton = Kit.Button(go, "Facebook", controller, "OnClick_Facebook", "Like");
			controller.facebookRewardLabel = Kit.Label(controller.facebookButton.gameObject, "Reward", "");
			controller.twitterButton = Kit.Button(go, "Twitter", controller, "OnClick_Twitter", "Follow");
			controller.twitterRewardLabel = Kit.Label(controller.twitterButton.gameObject, "Reward", "");

			var close = BackButton(go, Global);
			Column(Element(close, true, true), Element(doubler.buyButton, false, true), Element(extra.button, false, true),
				Element(controller.facebookButton, false, true), Element(controller.twitterButton, false, true));
		}

		// A coin pack's entry (ShopList instantiates one per product).
		static ShopListItem ShopItemPrefab()
		{
			var go = new GameObject("Shop Item");
			EngineHost.MakePrefab(go);
			var item = go.AddComponent<ShopListItem>();
			item.icon = Kit.Sprite(go, "Icon");
			item.description = Kit.Label(go, "Description", "");
			item.value = Kit.Label(go, "Value", "");
			item.buyButton = Kit.Button(go, "Buy", item, "OnClick_Purchase", "Buy");
			item.buyTitle = item.buyButton.transform.FindChild("Label").GetComponent<UILabel>();
			return item;
		}

		static void BoostShop()
		{
			var menu = Kit.Menu(MenuType.BoostShop, Global);
			var go = menu.gameObject;
			var controller = go.AddComponent<BoostShopUIController>();
			// No back: the race waits for the shop's Race button.
			menu.defaultControlGroup = Group(go, null);
			Kit.Label(go, "Title", "Boosts");
			// The player's coins, which pulse when a boost costs more.
			CurrencyPanel(go);
			var grid = Kit.Make<UIGrid>("Boosts", go);
			ControlElement previous = null;
			// The boosts sold for coins, then the one earned by watching a video (GameSettings.videoBoost).
			var boosts = new List<RaceBoost>(GameData.Boosts);
			if (ServiceManager.Settings.videoBoost != null)
				boosts.Add(ServiceManager.Settings.videoBoost);
			foreach (RaceBoost boost in boosts)
			{
				var button = Kit.Button(grid.gameObject, "Boost " + boost.name, null, null, boost.title);
				var boostButton = button.gameObject.AddComponent<BoostButton>();
				boostButton.boost = boost;
				boostButton.enableColour = Color.white;
				boostButton.disableColour = new Color(0.5f, 0.5f, 0.5f, 1f);
				boostButton.background = button.GetComponent<UISprite>();
				boostButton.icon = Kit.Sprite(button.gameObject, "Icon");
				boostButton.icon.spriteName = boost.abilityConfig != null ? boost.abilityConfig.spriteName : null;
				boostButton.titleLabel = button.transform.FindChild("Label").GetComponent<UILabel>();
				boostButton.priceLabel = Kit.Label(button.gameObject, "Price", "");
				// The mask covers a boost already held (shown) and is hidden (inactive) otherwise.
				var mask = Kit.Make("Mask", button.gameObject);
				mask.AddComponent<UISprite>();
				Kit.Label(mask, "Label", "Bought");
				boostButton.maskTween = Kit.FadeToggle(mask);
				button.onClick.Add(new EventDelegate(boostButton, "OnClick_Purchase"));
				var element = Element(button, false, true);
				Join(previous, element);
				previous = element;
			}
			// The race waits for this button; in the Kinect build a raised right hand presses it.
			var race = ControlButton(go, "Race", controller, "OnClick_Race", "Race!");
			var raceElement = race.GetComponent<ControlElement>();
			raceElement.defaultSelection = true;
			KinectVR.BindButton(race);
			if (previous != null)
			{
				previous.neighbours.down = raceElement;
				raceElement.neighbours.up = previous;
			}
		}

		// The race's intro, skipped by a tap.
		static void InputTrap()
		{
			var menu = Kit.Menu(MenuType.InputTrap, Global);
			var go = menu.gameObject;
			var controller = go.AddComponent<InputTrapUIController>();
			// The controller takes the action, start and action 2 on its own object.
			menu.defaultControlGroup = Group(go, null);
			// A screen-wide catcher: any tap skips.
			var trap = Kit.Button(go, "Trap", controller, "OnClick_Trap", "Skip");
			Element(trap, true, false);
		}

		static void Pause()
		{
			var menu = Kit.Menu(MenuType.Pause, Global);
			var go = menu.gameObject;
			var controller = go.AddComponent<PauseUIController>();
			// PauseUIController takes back and action 2 itself (resume).
			menu.defaultControlGroup = Group(go, null);
			Kit.Label(go, "Title", "Paused");
			var resume = Element(Kit.Button(go, "Resume", controller, "OnClick_Resume", "Resume"), true, true);
			Column(resume,
				Element(Kit.Button(go, "Restart", controller, "OnClick_Restart", "Restart"), false, true),
				Element(Kit.Button(go, "Quit", controller, "OnClick_Quit", "Quit"), false, true),
				Element(Kit.Button(go, "Options", controller, "OnClick_Options", "Options"), false, true),
				Element(Kit.Button(go, "Camera", controller, "OnClick_Camera", "Camera"), false, true),
				Element(Kit.Button(go, "Controls", controller, "OnClick_Controls", "Controls"), false, true));
		}

		static void EventOver()
		{
			var menu = Kit.Menu(MenuType.EventOver, Global);
			var go = menu.gameObject;
			var controller = go.AddComponent<EventOverUIController>();
			// The controller skips on action and start.
			menu.defaultControlGroup = Group(go, null);
			Kit.Label(go, "Title", "Race Over");
			var skip = Element(Kit.Button(go, "Skip", controller, "OnClick_Skip", "Continue"), true, false);
			var camera = Element(Kit.Button(go, "Camera", controller, "OnChangeCamera", "Camera"), false, true);
			Join(skip, camera);
		}

		static void EventSummary()
		{
			var menu = Kit.Menu(MenuType.EventSummary, Global);
			var go = menu.gameObject;
			var controller = go.AddComponent<EventSummaryUIController>();
			// Action skips the coin count (EventSummaryUIController.OnPressAction); once shown, the
			// continue button takes it.
			menu.defaultControlGroup = Group(go, null);
			Kit.Label(go, "Title", "Results");
			controller.coinTicker = Ticker(go, "Coins");
			controller.resultGrid = Kit.Make<UIGrid>("Results", go);
			controller.resultGrid.arrangement = UIGrid.Arrangement.Vertical;
			controller.resultGrid.cellHeight = 40f;
			controller.resultEntryPrefab = ResultEntryPrefab();

			var exit = Kit.Button(go, "Continue", controller, "OnClick_Exit", "Continue");
			controller.continueButtonTween = Kit.FadeToggle(exit.gameObject);
			var replay = Kit.Button(go, "Replay", controller, "OnClick_Restart", "Replay");
			controller.replayButtonTween = Kit.FadeToggle(replay.gameObject);

			// The doubler takes OnClick itself (its UIButton has no delegates).
			var doublerGo = Kit.Make("Coin Doubler", go);
			doublerGo.AddComponent<BoxCollider>();
			doublerGo.AddComponent<UISprite>();
			doublerGo.AddComponent<UIButton>();
			Kit.Label(doublerGo, "Label", "Double your coins");
			doublerGo.AddComponent<CoinDoublerButton>().doublerProduct = GameData.DoublerProduct;

			var exitElement = Element(exit, true, true);
			var replayElement = Element(replay, false, true);
			var doublerElement = Element(doublerGo.GetComponent<UISprite>(), false, true);
			Join(replayElement, exitElement);
			exitElement.neighbours.up = doublerElement;
			replayElement.neighbours.up = doublerElement;
			doublerElement.neighbours.down = exitElement;
		}

		static UIClassicRacerScoreEntry ResultEntryPrefab()
		{
			var go = new GameObject("Result Entry");
			EngineHost.MakePrefab(go);
			var entry = go.AddComponent<UIClassicRacerScoreEntry>();
			entry.positionLabel = Kit.Label(go, "Position", "");
			entry.nameLabel = Kit.Label(go, "Name", "");
			entry.timeLabel = Kit.Label(go, "Time", "");
			return entry;
		}

		// The modal dialog (DialogManager opens it with OpenModal, so the Global root preloads it). It
		// releases itself when its back panel has faded out, so it has no UIDisableOnClose.
		static void Dialog()
		{
			var loader = Kit.Make<UIMenuLoader>("Dialog Loader");
			var menu = Kit.Make<UIMenuController>("Dialog");
			menu.type = MenuType.Dialog;
			menu.defaultBackTarget = MenuType.__MENU_NONE__;
			loader.menu = menu;
			loader.targetUI = Global;
			var go = menu.gameObject;
			var group = Group(go, null);
			menu.defaultControlGroup = group;
			var dialog = go.AddComponent<DialogManager>();
			dialog.parentUI = Global;

			var backpanel = Kit.Make("Back Panel", go);
			backpanel.AddComponent<UISprite>();
			backpanel.AddComponent<BoxCollider>();
			dialog.backpanelTween = Kit.FadeToggle(backpanel);

			var window = Kit.Make("Window", go);
			window.AddComponent<UISprite>();
			dialog.windowTween = Kit.FadeToggle(window);
			dialog.titleLabel = Kit.Label(window, "Title", "");
			dialog.textLabel = Kit.Label(window, "Text", "");
			dialog.actionSingle = ControlButton(window, "Action", dialog, "OnClick_SingleAction", "Ok");
			dialog.actionDouble1 = ControlButton(window, "Action 1", dialog, "OnClick_DoubleAction1", "Yes");
			dialog.actionDouble2 = ControlButton(window, "Action 2", dialog, "OnClick_DoubleAction2", "No");
			dialog.actionSingleText = dialog.actionSingle.transform.FindChild("Label").GetComponent<UILabel>();
			dialog.actionDouble1Text = dialog.actionDouble1.transform.FindChild("Label").GetComponent<UILabel>();
			dialog.actionDouble2Text = dialog.actionDouble2.transform.FindChild("Label").GetComponent<UILabel>();
			dialog.actionSingle.GetComponent<ControlElement>().defaultSelection = true;
			Join(dialog.actionDouble1.GetComponent<ControlElement>(), dialog.actionDouble2.GetComponent<ControlElement>());
			KinectVR.BindDialog(dialog);
		}

		// ---- widgets ----

		/// <summary>
		/// The menu's control group on go. With a back target, the back key goes back there (title:
		/// TitleUI.Back; global: the Global root's CloseActive); without one the menu's own
		/// controller takes OnPressBack.
		/// </summary>
		static ControlGroup Group(GameObject go, UIMenuRoot.UIMenuRootType? backTarget)
		{
			var group = go.GetComponent<ControlGroup>() ?? go.AddComponent<ControlGroup>();
			if (backTarget.HasValue)
			{
				group.goBackOnPressBack = true;
				group.backMenuTarget = backTarget.Value;
			}
			return group;
		}

		/// <summary>
		/// Makes the widget's object a ControlElement of its group. click: the action (when it is
		/// selected) sends it OnClick; isDefault: selected when the group is focused.
		/// </summary>
		static ControlElement Element(Component widget, bool isDefault, bool click)
		{
			var element = widget.GetComponent<ControlElement>() ?? widget.gameObject.AddComponent<ControlElement>();
			element.defaultSelection = isDefault;
			element.clickOnActivate = click;
			element.activateOnAction = click;
			return element;
		}

		// A button the controller can select: a ControlButton (with its ControlElement, clicked on
		// action) over an NGUI button, its background and its selection highlight.
		static ControlButton ControlButton(GameObject parent, string name, MonoBehaviour target, string method, string caption)
		{
			var button = Kit.Button(parent, name, target, method, caption);
			Element(button, false, true);
			var control = button.gameObject.AddComponent<ControlButton>();
			control.background = button.GetComponent<UISprite>();
			control.highlight = Kit.Sprite(button.gameObject, "Highlight");
			control.normalColor = Color.white;
			control.hoverColor = Color.white;
			control.highlightColour = Color.yellow;
			control.pressColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			control.disableColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			return control;
		}

		// A back button: UIBackButton takes OnClick while its menu is open (the UIButton has no delegates).
		static UIBackButton BackButton(GameObject parent, UIMenuRoot.UIMenuRootType target)
		{
			var go = Kit.Make("Back", parent);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UISprite>();
			go.AddComponent<UIButton>();
			Kit.Label(go, "Label", "Back");
			var back = go.AddComponent<UIBackButton>();
			back.target = target;
			return back;
		}

		static ValueTicker Ticker(GameObject parent, string name)
		{
			var label = Kit.Label(parent, name, "0");
			return label.gameObject.AddComponent<ValueTicker>();
		}

		// Left/right neighbours.
		static void Join(ControlElement left, ControlElement right)
		{
			if (left == null || right == null)
				return;
			left.neighbours.right = right;
			right.neighbours.left = left;
		}

		static void Row(params ControlElement[] elements)
		{
			for (int i = 1; i < elements.Length; i++)
				Join(elements[i - 1], elements[i]);
		}

		// Up/down neighbours, top first.
		static void Column(params ControlElement[] elements)
		{
			for (int i = 1; i < elements.Length; i++)
			{
				elements[i - 1].neighbours.down = elements[i];
				elements[i].neighbours.up = elements[i - 1];
			}
		}
	}
}
