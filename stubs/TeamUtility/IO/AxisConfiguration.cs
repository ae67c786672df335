// Replacement for the input library's AxisConfiguration (TeamUtility.IO), written from its callers.
using UnityEngine;

namespace TeamUtility.IO
{
	/// <summary>
	/// One named input: a button on positive, a digital axis from negative to positive, or an
	/// analog axis of one joystick (joystick counted from 0).
	/// </summary>
	public class AxisConfiguration
	{
		public string name;
		public InputType type;
		public KeyCode positive, negative;
		public int joystick, axis;
	}
}
