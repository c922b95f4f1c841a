// The title scene (the Title menu root, its 3D camera and the menus' anchors) and the Landing menu scene.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class TitleScenes
	{
		// The menus the title preloads: the ones TitleUI opens on the Title root.
		static readonly MenuType[] TitleMenus =
		{
			MenuType.Landing, MenuType.LeagueSelect, MenuType.League, MenuType.ClassSelect, MenuType.PlaneSelect, MenuType.Credits,
		};

		// The Title root and TitleUIController (which opens Landing once every preloaded menu has attached),
		// uiRoot's anchors named after the menus, each with a camera target in front of it, and the 3D camera
		// (on the root's UICamera) moving between them.
		public static void Title()
		{
			var go = Kit.Make("Title UI", null, false);
			var root = go.AddComponent<UIMenuRoot>();
			root.type = UIMenuRoot.UIMenuRootType.Title;
			root.preloadList = new List<MenuType>(TitleMenus);
			var cameraObject = Services.RootParts(root);
			go.AddComponent<TitleUIController>();

			for (int i = 0; i < TitleMenus.Length; i++)
			{
				var anchor = Kit.Make(TitleMenus[i].ToString(), root.uiRoot);
				anchor.transform.localPosition = new Vector3(i * 20f, 0f, 0f);
				anchor.AddComponent<TitleMenuTarget>().menu = TitleMenus[i];
				Kit.Make("Panel", anchor);
				var target = Kit.Make<TitleCameraTarget>("Camera Target", anchor);
				target.menu = TitleMenus[i];
				target.transform.localPosition = new Vector3(0f, 0f, -10f);
			}

			var start = Kit.Make("Camera Start", go);
			start.transform.localPosition = new Vector3(0f, 5f, -30f);
			var camera3D = cameraObject.AddComponent<UI3DCameraController>();
			camera3D.startPosition = start.transform;
			camera3D.moveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			camera3D.moveDuration = 1f;
			go.SetActive(true);
		}

		// The Landing menu: the play-now button, the next event's card, leagues, options, and the coins panel
		// whose add button opens the shop.
		public static void Landing()
		{
			var menu = Kit.Menu(MenuType.Landing, UIMenuRoot.UIMenuRootType.Title);
			var go = menu.gameObject;
			var landing = go.AddComponent<LandingUIController>();
			menu.defaultControlGroup = go.AddComponent<ControlGroup>();
			Kit.Label(go, "Title", "Sky Racer");

			var play = Element(Kit.Button(go, "Play Now", landing, "OnPlayNow"), true);
			var card = Kit.Button(go, "Next Event", null, null, "Race");
			var playButton = card.gameObject.AddComponent<LandingPlayButton>();
			playButton.leagueName = Kit.Label(card.gameObject, "League Name", "");
			playButton.eventName = Kit.Label(card.gameObject, "Event Name", "");
			var next = Element(card, false);
			var leagues = Element(Kit.Button(go, "Leagues", landing, "OnLeague"), false);
			var options = Element(Kit.Button(go, "Options", landing, "OnOptions"), false);
			var classes = Element(Kit.Button(go, "Classes", landing, "OnClassSelect"), false);
			var credits = Element(Kit.Button(go, "Credits", landing, "OnCredits"), false);

			var coins = Kit.Make("Coins", go);
			var panel = coins.AddComponent<CurrencyPanel>();
			panel.value = Kit.Label(coins, "Value", "");
			panel.attentionTween = coins.AddComponent<TweenScale>();
			panel.attentionTween.enabled = false;
			var shop = Element(Kit.Button(coins, "Add Coins", panel, "OnClick_Add", "+"), false);

			Chain(play, next, leagues, classes, options, credits, shop);
		}

		// A button as a keyboard/controller-selectable element that clicks when activated.
		static ControlElement Element(UIButton button, bool isDefault)
		{
			var element = button.gameObject.AddComponent<ControlElement>();
			element.defaultSelection = isDefault;
			element.clickOnActivate = true;
			return element;
		}

		// Up/down neighbours in list order.
		static void Chain(params ControlElement[] elements)
		{
			for (int i = 0; i < elements.Length; i++)
			{
				if (i > 0)
					elements[i].neighbours.up = elements[i - 1];
				if (i + 1 < elements.Length)
					elements[i].neighbours.down = elements[i + 1];
			}
		}
	}
}
