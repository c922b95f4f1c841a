// Stand-in for the InControl plug-in (Gallant Games, early 2014 API): the controls of a device, updated
// once per InputManager.Update from the device's mappings.
using UnityEngine;

namespace InControl
{
	public class OneAxisInputControl
	{
		/// <summary>Held in the latest update.</summary>
		public bool IsPressed { get; private set; }

		/// <summary>True only in the update where the control became pressed.</summary>
		public bool WasPressed { get; private set; }

		public float Value { get; private set; }

		/// <summary>Takes this update's reading; returns 2 for a new press, 1 for a new non-zero value, else 0.</summary>
		internal int Commit(bool state, float value)
		{
			int newInput = state && !IsPressed ? 2 : value != 0f && value != Value ? 1 : 0;
			WasPressed = state && !IsPressed;
			IsPressed = state;
			Value = value;
			return newInput;
		}
	}

	public class InputControl : OneAxisInputControl
	{
	}

	public class TwoAxisInputControl
	{
		readonly InputControl x;
		readonly InputControl y;

		internal TwoAxisInputControl(InputControl x, InputControl y)
		{
			this.x = x;
			this.y = y;
		}

		public Vector2 Vector
		{
			get { return new Vector2(x.Value, y.Value); }
		}
	}
}
