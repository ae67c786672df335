using UnityEngine;

namespace TeamUtility.IO
{
	/// <summary>
	/// Scan categories with distinct bit values, so they can be OR-combined.
	/// </summary>
	public enum ScanFlags
	{
		None = 0,
		Key = 2,
		JoystickButton = 4,
		JoystickAxis = 8,
		MouseAxis = 16
	}
}
