using UnityEngine;

/// <summary>
/// Number label that ticks from a start value to a target value, shown with a .NET number format
/// ("0", or "0/30" to add a maximum). SetData sets both ends and starts ticking unless instant;
/// running drops to false when the target is reached, and Complete jumps there.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class ValueTicker : MonoBehaviour
{
	/// <summary>
	/// Seconds a tick takes, whatever the distance between the two values.
	/// </summary>
	const float TickDuration = 1f;

	public string format = "0";
	public int startValue;
	public bool running;

	int targetValue;
	float currentValue;
	UILabel _label;

	UILabel label
	{
		get
		{
			if (_label == null)
			{
				_label = GetComponent<UILabel>();
			}
			return _label;
		}
	}

	/// <summary>
	/// Shows startValue and ticks to value, or shows value at once when instant.
	/// </summary>
	public void SetData(int value, int startValue, bool instant)
	{
		this.startValue = startValue;
		targetValue = value;
		currentValue = instant ? value : startValue;
		running = !instant && value != startValue;
		Display();
	}

	public void Complete()
	{
		currentValue = targetValue;
		running = false;
		Display();
	}

	void Update()
	{
		if (!running)
		{
			return;
		}

		float step = Mathf.Abs(targetValue - startValue) / TickDuration * Time.deltaTime;
		if (Mathf.Abs(targetValue - currentValue) <= step)
		{
			Complete();
			return;
		}

		currentValue += targetValue > currentValue ? step : -step;
		Display();
	}

	void Display()
	{
		// The leading "0" is the number; the rest ("/30") is shown as written, so the zeros of a
		// maximum are not read as more digits.
		label.text = ((int)currentValue).ToString(format.Substring(0, 1)) + format.Substring(1);
	}
}
