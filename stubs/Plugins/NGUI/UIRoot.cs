// Stand-in for the NGUI plug-in (3.x): UIRoot, the top of a UI hierarchy. It keeps the height the
// UI is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
