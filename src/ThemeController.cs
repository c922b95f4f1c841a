/*
 * Rim settings that push one colour and one power value onto the _RimColor and _RimPower
 * properties of each listed material.
 */
using UnityEngine;

public class ThemeController : MonoBehaviour {

	[System.Serializable]
	public class MaterialRimSettings {
		public Color rimColor;
		public float rimPower;
		public Material[] materials;

		public void Apply()
		{
			foreach (Material mat in materials)
			{
				mat.SetColor( "_RimColor", rimColor );
				mat.SetFloat( "_RimPower", rimPower );
			}
		}
	}
}
