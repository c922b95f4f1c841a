/*
 * Inspector attribute markers and small serializable min and max range types. The attributes only
 * hold their settings for an inspector drawer to read, while FloatRange and IntRange sample,
 * interpolate and clamp within their bounds through Unity's Random and Mathf.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
	public EnumFlagsAttribute () { }
}



public class FloatRangeAttribute : PropertyAttribute
{
	public readonly float min;
	public readonly float max;
	/// <summary>
	/// Step size for the slider value, defaulting to 0.1.
	/// </summary>
	public readonly float snap;
	
	public FloatRangeAttribute(float min, float max, float snap = 0.1f) 
	{
		this.min = min;
		this.max = max;
		this.snap = snap;
	}
}

public class IntRangeAttribute : PropertyAttribute
{
	public readonly int min;
	public readonly int max;
	
	public IntRangeAttribute(int min, int max)
	{
		this.min = min;
		this.max = max;
	}
}


[System.Serializable]
public class FloatRange 
{
	public float min = 0;
	public float max = 1;
	
	public FloatRange(float min = 0, float max = 1)
	{
		this.min = min;
		this.max = max;
	}
	
	public float Random() 
	{
		return UnityEngine.Random.Range(min, max);
	}
	
	public float Lerp(float t) 
	{
		return Mathf.Lerp(min, max, t);
	}
	
	public float InverseLerp(float t) 
	{
		// Mathf.InverseLerp clamps the result to 0 to 1 and returns 0 when min equals max.
		return Mathf.InverseLerp(min, max, t);
	}
	
	public float Clamp(float value) 
	{
		return Mathf.Clamp(value, min, max);
	}
	
	public float TimeOf(float value) 
	{
		// Unclamped, unlike InverseLerp: min 2, max 6 and value 8 give 1.5; equal bounds divide by
		// zero.
		return (value - min) / (max - min);
	}

}

[System.Serializable]
public class IntRange
{
	public int min = 0;
	public int max = 1;
	
	public IntRange(int min, int max)
	{
		this.min = min;
		this.max = max;
	}
	
	public int Random() 
	{
		// Unity's integer Random.Range excludes max, so a range of 1 to 4 returns 1, 2 or 3.
		return UnityEngine.Random.Range(min, max);
	}
	
	public int Lerp(float t)
	{
		// Rounds the interpolated value; 0 to 10 at t 0.26 gives 2.6, returned as 3.
		return Mathf.RoundToInt(Mathf.Lerp(min, max, t));
	}
}
