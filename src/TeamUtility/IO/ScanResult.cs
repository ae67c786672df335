using UnityEngine;

namespace TeamUtility.IO
{
	/// <summary>
	/// Data from one input scan: the category, and the key, joystick, axis and mouse details found.
	/// </summary>
	public struct ScanResult
	{
		
		public ScanFlags scanFlags;
		
		public KeyCode key;
		
		public int joystick;
		
		public int joystickAxis;
		
		public float joystickAxisValue;
		
		public int mouseAxis;
		
		public object userData;
	}
}
