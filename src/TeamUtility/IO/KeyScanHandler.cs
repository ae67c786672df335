/*
 * Callback type for key scanning, given a key code and extra data.
 */
using UnityEngine;

namespace TeamUtility.IO
{
	public delegate bool KeyScanHandler(KeyCode key, object[] userData);
}
