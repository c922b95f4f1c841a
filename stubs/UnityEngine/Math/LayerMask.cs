// Stand-in for the engine (UnityEngine.LayerMask): a bit mask of layers, with the engine's built-in layer names
// and the project's own, which the host sets (EngineHost.SetLayerName).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_Mask;

		// Index = layer number; the engine's built-in layers plus the project's user layers.
		internal static readonly string[] s_Names = BuildNames();

		private static string[] BuildNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		// -1 when no layer has that name.
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < s_Names.Length; i++)
				if (s_Names[i] != null && s_Names[i] == layerName) return i;
			return -1;
		}
	}
}
