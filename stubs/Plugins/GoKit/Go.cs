// Stand-in for the GoKit tweening plug-in (Prime31): Go.to tweens float properties or fields of any object,
// by name, linearly over its duration in scaled game time. As GoKit does, a driver object ("GoKit",
// kept across scene loads) is made on the first tween and its Update advances every tween; a tween reads
// its start values on its first update and ends exactly at the end values. A tween whose target has been
// destroyed stops.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Go : MonoBehaviour
{
	static Go driver;
	readonly List<GoTween> tweens = new List<GoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		var tween = new GoTween(target, duration, config);
		if (driver == null)
		{
			var host = new GameObject("GoKit");
			DontDestroyOnLoad(host);
			driver = host.AddComponent<Go>();
		}
		driver.tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (var tween in tweens.ToArray())
		{
			if (!tween.Advance(Time.deltaTime))
				tweens.Remove(tween);
		}
	}
}

public class GoTweenConfig
{
	internal readonly List<GoFloatProperty> properties = new List<GoFloatProperty>();

	/// <summary>Tweens the float property (or field) of that name to endValue, or by endValue if isRelative.</summary>
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		properties.Add(new GoFloatProperty { name = propertyName, end = endValue, relative = isRelative });
		return this;
	}
}

internal class GoFloatProperty
{
	public string name;
	public float end;
	public bool relative;
	public float from;
	public float to;
	public PropertyInfo property;
	public FieldInfo field;
}

public class GoTween
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	readonly object target;
	readonly float duration;
	readonly List<GoFloatProperty> properties;
	float elapsed;
	bool started;

	internal GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		properties = new List<GoFloatProperty>(config.properties);
	}

	/// <summary>Moves the tween on by deltaTime; returns false once it is over.</summary>
	internal bool Advance(float deltaTime)
	{
		var unityTarget = target as UnityEngine.Object;
		if (target == null || (unityTarget is object && unityTarget == null))
			return false;

		if (!started)
		{
			started = true;
			if (!Prepare())
				return false;
		}
		elapsed += deltaTime;

		float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
		foreach (var p in properties)
			Set(p, p.from + (p.to - p.from) * t);
		return t < 1f;
	}

	bool Prepare()
	{
		var type = target.GetType();
		foreach (var p in properties)
		{
			p.property = type.GetProperty(p.name, Members);
			if (p.property == null || p.property.PropertyType != typeof(float) || !p.property.CanRead || !p.property.CanWrite)
			{
				p.property = null;
				p.field = type.GetField(p.name, Members);
				if (p.field == null || p.field.FieldType != typeof(float))
				{
					Debug.LogError("GoKit: " + type.Name + " has no float property " + p.name);
					return false;
				}
			}
			p.from = p.property != null ? (float)p.property.GetValue(target) : (float)p.field.GetValue(target);
			p.to = p.relative ? p.from + p.end : p.end;
		}
		return true;
	}

	void Set(GoFloatProperty p, float value)
	{
		if (p.property != null)
			p.property.SetValue(target, value);
		else
			p.field.SetValue(target, value);
	}
}
