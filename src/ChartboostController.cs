/*
 * Holds per-platform app ids and signatures as inspector fields and exposes the first awake
 * component through Instance, cleared only when that same component is destroyed.
 */
using UnityEngine;

public class ChartboostController : MonoBehaviour
{
	public string iosId;
	public string androidId;

	public string iosSignature;
	public string androidSignature;

	public static ChartboostController Instance { get; private set; }

	void OnDestroy()
	{
		if (Instance != this)
		{
			return;
		}

		Instance = null;
	}

	void Awake()
	{
		if (Instance != null)
		{
			return;
		}

		Instance = this;
	}
}
