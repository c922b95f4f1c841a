// Stand-in for RpsData, the remote-config component (vendor uncertain; the game's error text names
// "Aftertouch"). No server is reached: it answers the values set on it with SetVariable (host-facing:
// nothing in src/ calls it), and the caller's default for a key that has none.
using System.Collections.Generic;
using UnityEngine;

public class RpsData : MonoBehaviour
{
	readonly Dictionary<string, object> variables = new Dictionary<string, object>();

	/// <summary>The value set for the key, as it was set (the caller casts it), or the default when none is set.</summary>
	public object GetUpdatedVariable(string key, object defaultValue)
	{
		object value;
		return variables.TryGetValue(key, out value) ? value : defaultValue;
	}

	/// <summary>Host-facing: the value the remote config holds for the key (e.g. an int for "PRODUCT_SOFT_CURRENCY_" + id).</summary>
	public void SetVariable(string key, object value)
	{
		variables[key] = value;
	}
}
