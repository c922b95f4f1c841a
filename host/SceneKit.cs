// The host's scene kit: the plainest objects a scene builder makes, as the engine's editor would have
// saved them (blank art, wired fields). Builders run inside EngineHost's scene loading, so the objects'
// Awake runs after the builder returns and fields set here are in place by then.
using System;
using UnityEngine;

namespace Host
{
	public static class Kit
	{
		public static GameObject Make(string name, GameObject parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localScale = Vector3.one;
			}
			if (!active)
				go.SetActive(false);
			return go;
		}

		public static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
		{
			return Make(name, parent, active).AddComponent<T>();
		}

		public static UILabel Label(GameObject parent, string name, string text)
		{
			var label = Make<UILabel>(name, parent);
			label.text = text;
			return label;
		}

		public static UISprite Sprite(GameObject parent, string name)
		{
			return Make<UISprite>(name, parent);
		}

		// A button as NGUI's prefabs make it: a collider to hit, a background sprite, a label with its
		// caption, and the onClick delegate to target.method (when given).
		public static UIButton Button(GameObject parent, string name, MonoBehaviour target = null, string method = null, string caption = null)
		{
			var go = Make(name, parent);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UISprite>();
			var button = go.AddComponent<UIButton>();
			Label(go, "Label", caption ?? name);
			if (target != null && method != null)
				button.onClick.Add(new EventDelegate(target, method));
			return button;
		}

		public static UIToggle Toggle(GameObject parent, string name, bool startsActive)
		{
			var go = Make(name, parent);
			go.AddComponent<BoxCollider>();
			Label(go, "Label", name);
			var toggle = go.AddComponent<UIToggle>();
			toggle.startsActive = startsActive;
			return toggle;
		}

		// A TweenToggle with one alpha tween on its object, as the menus' show/hide animations.
		public static TweenToggle FadeToggle(GameObject go, float duration = 0.25f)
		{
			var alpha = go.AddComponent<TweenAlpha>();
			alpha.from = 0f;
			alpha.to = 1f;
			alpha.duration = duration;
			alpha.enabled = false;
			return go.AddComponent<TweenToggle>();
		}

		// A menu scene: the menu object with its UIMenuController and, beside it, the UIMenuLoader that
		// hands it to the root of targetUI. The menu closes by releasing itself (UIDisableOnClose).
		public static UIMenuController Menu(MenuType type, UIMenuRoot.UIMenuRootType targetUI, MenuType backTarget = MenuType.__MENU_NONE__)
		{
			var loader = Make<UIMenuLoader>(type + " Loader");
			var menu = Make<UIMenuController>(type.ToString());
			menu.type = type;
			menu.defaultBackTarget = backTarget;
			menu.gameObject.AddComponent<UIDisableOnClose>();
			loader.menu = menu;
			loader.targetUI = targetUI;
			return menu;
		}

		// A private [SerializeField] field, set as the scene file would hold it.
		public static void Set(Component component, string field, object value)
		{
			var type = component.GetType();
			System.Reflection.FieldInfo info = null;
			for (; info == null && type != null; type = type.BaseType)
				info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (info == null)
				throw new ArgumentException(component.GetType().Name + " has no field " + field);
			info.SetValue(component, value);
		}

		// A blank placeholder for art the scene would hold.
		public static Material BlankMaterial(string name = "Blank")
		{
			var material = new Material(Shader.Find("Diffuse"));
			material.name = name;
			return material;
		}

		public static AudioClip BlankClip(string name)
		{
			var clip = new AudioClip();
			clip.name = name;
			return clip;
		}
	}
}
