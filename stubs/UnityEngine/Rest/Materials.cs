// Stand-in for the Unity engine (4.x): Material, Shader, Texture, Texture2D and TextAsset. Nothing is
// drawn; materials keep the properties set on them, textures their pixels, text assets their text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Shader m_Shader;
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		public Material(Material source)
		{
			if (source == null)
				return;
			m_Shader = source.m_Shader;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.properties)
				properties[p.Key] = p.Value;
		}

		public Color color
		{
			get { object v; return properties.TryGetValue("_Color", out v) && v is Color ? (Color)v : Color.white; }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { object v; return properties.TryGetValue("_MainTex", out v) ? v as Texture : null; }
			set { properties["_MainTex"] = value; }
		}

		// A material has the main colour and texture, and every property that was set on it (there
		// are no shaders to declare more).
		public bool HasProperty(string propertyName)
		{
			return propertyName == "_Color" || propertyName == "_MainTex" || (propertyName != null && properties.ContainsKey(propertyName));
		}

		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }

		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }

		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		// Every LOD passes until a script lowers the limit.
		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		public int maximumLOD { get; set; } = int.MaxValue;

		// A shader by name (there are no shader files, so one is made for the name).
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}

		public static void SetGlobalFloat(string propertyName, float value) { globals[propertyName] = value; }
		public static void SetGlobalVector(string propertyName, Vector4 value) { globals[propertyName] = value; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		private readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}
	}

	public class TextAsset : Object
	{
		private readonly string m_Text;

		public TextAsset() : this(string.Empty) { }

		// Not in the engine, which loads text assets from the project: the host makes them in code.
		public TextAsset(string text) { m_Text = text ?? string.Empty; }

		public string text { get { return m_Text; } }
	}
}
