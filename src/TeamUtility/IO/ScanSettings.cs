using System;

using UnityEngine;

namespace TeamUtility.IO
{
	/// <summary>
	/// Scan options: categories, an optional joystick, a timeout, a cancel button and user data.
	/// </summary>
	public struct ScanSettings
	{
		public ScanFlags scanFlags;
		public Nullable<int> joystick;
		public float timeout;
		public string cancelScanButton;
		public object userData;
	}
}
