using System;
using UnityEngine;
using Xunit;

// What the tests that play the game share: frames stepped until a condition holds, a key pressed, the Global menu open.
static class Play
{
	public static void Until(Func<bool> condition, float seconds)
	{
		for (float t = 0f; !condition(); t += EngineHost.frameStep)
		{
			Assert.True(t < seconds, "timed out");
			EngineHost.Step();
		}
	}

	public static void Key(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		EngineHost.Step();
		EngineHost.SetKey(key, false);
		EngineHost.Advance(1f);
	}

	// The boost shop opens after the race's intro; its Race button starts the countdown, and racing follows.
	public static void RaceFromBoostShop()
	{
		Until(() => GlobalMenuOpen(MenuType.BoostShop), 30f);
		EngineHost.Step();
		UIMenuRoot.Global.activeMenu.transform.FindChild("Race").SendMessage("OnClick");
		Until(() => RaceController.Instance.state == RaceControllerState.Racing, 10f);
	}

	public static bool GlobalMenuOpen(MenuType type)
	{
		return UIMenuRoot.Global.activeMenu != null && UIMenuRoot.Global.activeMenu.type == type;
	}
}
