// Stand-in for the Unity engine (4.x): the renderers and the components that feed them (Renderer,
// MeshRenderer, TrailRenderer, MeshFilter, TextMesh, LightProbeGroup). Nothing is drawn; they keep
// the values scripts set so that they can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material[] m_Materials;
		[SerializeField] private bool m_CastShadows = true;
		[SerializeField] private bool m_ReceiveShadows = true;
		[SerializeField] private Transform m_LightProbeAnchor;
		// The materials this renderer copied for itself through .material/.materials.
		[NonSerialized] private List<Material> instances;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool castShadows { get { return m_CastShadows; } set { m_CastShadows = value; } }
		public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
		public Transform lightProbeAnchor { get { return m_LightProbeAnchor; } set { m_LightProbeAnchor = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				Material[] list = m_Materials != null && m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
				list[0] = value;
				m_Materials = list;
			}
		}

		public Material[] sharedMaterials
		{
			get { return m_Materials != null ? (Material[])m_Materials.Clone() : new Material[0]; }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		// As in the engine, the first use gives this renderer its own copy of its shared material.
		public Material material
		{
			// Only a getter in this stub; Unity's Renderer.material can also be assigned.
			get
			{
				if (m_Materials == null || m_Materials.Length == 0)
					return null;
				return Instance(0);
			}
		}

		public Material[] materials
		{
			get
			{
				if (m_Materials == null)
					return new Material[0];
				for (int i = 0; i < m_Materials.Length; i++)
					Instance(i);
				return (Material[])m_Materials.Clone();
			}
		}

		private Material Instance(int index)
		{
			Material shared = m_Materials[index];
			if (shared == null)
				return null;
			if (instances == null)
				instances = new List<Material>();
			if (instances.Exists(m => ReferenceEquals(m, shared)))
				return shared;
			Material copy = new Material(shared);
			copy.name = shared.name + " (Instance)";
			instances.Add(copy);
			Material[] list = (Material[])m_Materials.Clone();
			list[index] = copy;
			m_Materials = list;
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
		[SerializeField] private float m_Time = 5f;
		[SerializeField] private float m_StartWidth = 1f;
		[SerializeField] private float m_EndWidth = 1f;

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
		public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] private Mesh m_Mesh;

		/// <summary>
		/// Only sharedMesh here; Unity's MeshFilter also has mesh, which gives the filter its own
		/// copy of the mesh on first use.
		/// </summary>
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public sealed class TextMesh : Component
	{
		[SerializeField] private string m_Text;

		public string text { get { return m_Text; } set { m_Text = value; } }
	}

	public sealed class LightProbeGroup : Component
	{
	}
}
