/*
 * Enum of directional-pad buttons, including the diagonals and an Any option.
 */
using UnityEngine;

namespace TeamUtility.IO
{
	public enum InputDPADButton
	{
		Left,
		Right,
		Up,
		Down,
		Left_Up,
		Right_Up,
		Left_Down,
		Right_Down,
		Any
	}
}
