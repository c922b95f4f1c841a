// The VR and Kinect build's parts beyond its first scenes: the track's sky with its VR rig, the dialog's
// buttons answering a raised hand (KinectButtonBinding, with its KinectCountdown), and the host's `kinect` command, which plays the
// Kinect user:
//   kinect                      prints what the game reads from the Kinect (and the player's plane's steering)
//   kinect user                 a user steps in front of the sensor (standing, hands by the hips)
//   kinect gone                 nobody in front of the sensor (the sensor stays attached)
//   kinect JOINT X Y Z          moves lefthand, righthand, lefthip or righthip to X Y Z millimetres
//                               (x to the right, y up, z away from the sensor)
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
	public static class KinectVR
	{
		// Set by Scenes.Register: the scenes being registered are the VR and Kinect build's.
		public static bool kinectBuild;

		// The joints the host last gave the user (the stand-in's standing pose to begin with).
		static Vector3 leftHand = new Vector3(-300f, 0f, 2000f);
		static Vector3 rightHand = new Vector3(300f, 0f, 2000f);
		static Vector3 leftHip = new Vector3(-150f, 0f, 2000f);
		static Vector3 rightHip = new Vector3(150f, 0f, 2000f);

		public static void Register()
		{
			Scenes.Extend(TrackBuilder.SceneName, Sky);
		}

		// The track's sky: SkyManager keeps the sky camera (following the race's camera at a tenth of its
		// movement) or, in VR, the sky's OVR rig.
		static void Sky()
		{
			var go = Kit.Make("Sky");
			var sky = go.AddComponent<SkyManager>();
			var skyCamera = Kit.Make("Sky Camera", go);
			skyCamera.AddComponent<Camera>();
			Kit.Set(sky, "skyCamera", skyCamera.AddComponent<SkyCamera>());
			Kit.Set(sky, "ovrSkyCamera", Kit.Make<OVRCameraController>("OVR Sky Camera", go));
		}

		// In the Kinect build a dialog is answered by raising a hand for a second: the right hand for
		// the single action and the first of two, the left hand for the second. Each button's KinectCountdown
		// shows which hand to raise while waiting, then the hold's progress.
		public static void BindDialog(DialogManager dialog)
		{
			if (!kinectBuild)
				return;
			Bind(dialog.actionSingle, KinectButtonBinding.GestureType.RightHand);
			Bind(dialog.actionDouble1, KinectButtonBinding.GestureType.RightHand);
			Bind(dialog.actionDouble2, KinectButtonBinding.GestureType.LeftHand);
		}

		// A button a Kinect user answers with the right hand (the boost shop's Race).
		public static void BindButton(ControlButton button)
		{
			if (kinectBuild)
				Bind(button, KinectButtonBinding.GestureType.RightHand);
		}

		static void Bind(ControlButton button, KinectButtonBinding.GestureType gesture)
		{
			var binding = button.gameObject.AddComponent<KinectButtonBinding>();
			binding.gesture = gesture;
			var countdown = Kit.Make<KinectCountdown>("Kinect Countdown", button.gameObject);
			countdown.binding = binding;
			countdown.waitingElements = Kit.Label(countdown.gameObject, "Waiting", "Raise your hand").gameObject;
			countdown.activatingElements = Kit.Label(countdown.gameObject, "Activating", "Hold").gameObject;
			countdown.fill = Kit.Sprite(countdown.activatingElements, "Fill");
			countdown.leftHandIcon = Kit.Sprite(countdown.gameObject, "Left Hand");
			Kit.Label(countdown.leftHandIcon.gameObject, "Label", "(left hand)");
			countdown.rightHandIcon = Kit.Sprite(countdown.gameObject, "Right Hand");
			Kit.Label(countdown.rightHandIcon.gameObject, "Label", "(right hand)");
		}

		public static void Command(string[] words)
		{
			if (words.Length == 1)
			{
				Print();
				return;
			}
			if (words.Length == 2 && words[1] == "user")
			{
				ZigInput.SetUser(true);
				return;
			}
			if (words.Length == 2 && words[1] == "gone")
			{
				ZigInput.SetSensor(true);
				ZigInput.SetUser(false);
				return;
			}
			if (words.Length != 5)
				throw new FormatException();
			var position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
			switch (words[1].ToLowerInvariant())
			{
				case "lefthand": leftHand = position; break;
				case "righthand": rightHand = position; break;
				case "lefthip": leftHip = position; break;
				case "righthip": rightHip = position; break;
				default: throw new FormatException();
			}
			ZigInput.SetJoints(leftHand, rightHand, leftHip, rightHip);
		}

		static void Print()
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Kinect: {0}, user {1}, steer {2:0.00}, {3}, left hand {4}, right hand {5}",
				TaildriftKinectController.HasKinect ? "attached" : "none", TaildriftKinectController.HasUser ? "engaged" : "none",
				TaildriftKinectController.Steer, TaildriftKinectController.IsPressed ? "pressed" : "not pressed",
				TaildriftKinectController.LefHand, TaildriftKinectController.RightHand));
			foreach (var racer in UnityEngine.Object.FindObjectsOfType<Racer>())
				if (racer.isPlayer)
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Plane {0}: steer {1:0.00}", racer.name, racer.inputSteer));
		}

		static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
	}
}
