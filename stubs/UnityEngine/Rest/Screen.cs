// Stand-in for the Unity engine (4.x): Screen, SystemInfo and Social. The screen is a 1280x720 one;
// the device has a gyroscope if the host says so; no social platform user signs in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool showCursor { get; set; } = true;
	}

	public static class SystemInfo
	{
		// Not settable in the engine: the host may say the device has a gyroscope.
		public static bool supportsGyroscope { get; set; }
	}

	public static class Social
	{
		static readonly ILocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		sealed class LocalUser : ILocalUser
		{
			// No platform answers, so signing in fails.
			public void Authenticate(Action<bool> callback)
			{
				if (callback != null)
					callback(false);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}
