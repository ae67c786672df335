/*
 * Enum naming the two directional-pad axes, horizontal and vertical.
 */
using UnityEngine;

namespace TeamUtility.IO
{
	public enum InputDPADAxis
	{
		Horizontal,
		Vertical
	}
}
