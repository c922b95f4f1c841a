// The services the scripts read as singletons, as the first scene holds them: one "Services" object with
// ServiceManager (which keeps itself across scenes, and with it its children) and the other singletons
// beside it, the Audio Manager prefab it spawns AudioManager from, and the Global UIMenuRoot (which keeps
// itself across scenes through dontDetroyOnLoad).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class Services
	{
		// A small string table in the layout StringTableManager reads.
		const string StringTable = "<tables><table name=\"menu\"><item name=\"play\" value=\"Play\"/></table></tables>";

		static GameObject built;

		// Makes the services once; a later call (another first scene, or a scene loaded again) finds them kept.
		public static void Build(bool vr)
		{
			if (built != null)
				return;

			var root = Kit.Make("Services");
			built = root;
			var services = root.AddComponent<ServiceManager>();
			services.settings = GameData.Create();
			root.AddComponent<UIScaler>();
			services.audioManagerPrefab = AudioManagerPrefab();

			Kit.Make<StoreController>("StoreController", root);
			Kit.Make<AnalyticsController>("AnalyticsController", root);
			var remote = Kit.Make("RemoteConfigController", root);
			remote.AddComponent<RpsData>();
			remote.AddComponent<RemoteConfigController>();
			Kit.Make<VungleController>("VungleController", root);
			Kit.Make<AdController>("AdController", root);
			Kit.Make<FacebookController>("FacebookController", root);
			Kit.Make<TwitterController>("TwitterController", root);
			Kit.Make<GameSocialController>("GameSocialController", root);
			Kit.Make<PushWooshController>("PushWooshController", root);
			Kit.Make<ControlManager>("ControlManager", root);
			Kit.Make<TiltController>("TiltController", root);
			Kit.Make<StringTableManager>("StringTableManager", root).xmlAsset = new TextAsset(StringTable);
			if (DevScenes.devBuild)
				DevScenes.Build(root);

			GlobalRoot();
		}

		// The prefab AudioManager.Instance spawns: Master Audio with the game's playlists, its playlist controller.
		static AudioManager AudioManagerPrefab()
		{
			var go = new GameObject("Audio Manager");
			EngineHost.MakePrefab(go);
			var masterAudio = go.AddComponent<MasterAudio>();
			foreach (var name in new[] { "Title", "Race Gameplay", "Race Over Loss", "Race Over Win", "Race Over Superwin" })
			{
				var playlist = new Playlist { playlistName = name };
				playlist.MusicSettings.Add(new MusicSetting { clip = Kit.BlankClip(name + " Music") });
				masterAudio.musicPlaylists.Add(playlist);
			}
			var audio = go.AddComponent<AudioManager>();
			audio.playlist = go.AddComponent<PlaylistController>();
			return audio;
		}

		// The Global menu root: the dialog is preloaded (OpenModal never lazy loads); the other Global menus load
		// when first opened.
		static void GlobalRoot()
		{
			var go = Kit.Make("Global UI");
			go.SetActive(false);
			var root = go.AddComponent<UIMenuRoot>();
			root.type = UIMenuRoot.UIMenuRootType.Global;
			root.dontDetroyOnLoad = true;
			root.preloadList = new List<MenuType> { MenuType.Dialog };
			RootParts(root);
			go.SetActive(true);
		}

		// What every menu root holds: uiRoot (the menus' parent), a UICamera child (with its Camera)
		// carrying the fader, the activation tween and the input back/foreplates, and the VR camera rig
		// (UIMenuRoot.Start keeps the rig in VR, the UI camera otherwise). Returns the camera.
		public static GameObject RootParts(UIMenuRoot root)
		{
			root.uiRoot = Kit.Make("UI Root", root.gameObject);
			var cameraObject = Kit.Make("Camera", root.gameObject);
			cameraObject.AddComponent<Camera>();
			cameraObject.AddComponent<UICamera>();

			var fader = Kit.Make<UIFader>("Fader", cameraObject, false);
			fader.sheet = fader.gameObject.AddComponent<UISprite>();
			fader.tween = fader.gameObject.AddComponent<TweenAlpha>();
			// Forward fades the black sheet away (FadeIn), reverse brings it up (FadeOut).
			fader.tween.from = 1f;
			fader.tween.to = 0f;
			fader.tween.enabled = false;
			fader.tween.onFinished.Add(new EventDelegate(fader, "onTweenFinished"));
			root.fader = fader;

			root.activationTween = Kit.FadeToggle(Kit.Make("Activation", cameraObject));
			root.inputBackplate = Kit.Make("Input Backplate", cameraObject, false);
			root.inputBackplate.AddComponent<BoxCollider>();
			root.inputForeplate = Kit.Make("Input Foreplate", cameraObject, false);
			root.inputForeplate.AddComponent<BoxCollider>();
			Kit.Set(root, "ovrCameraController", Kit.Make<OVRCameraController>("OVRCameraController", root.gameObject));
			return cameraObject;
		}
	}
}
