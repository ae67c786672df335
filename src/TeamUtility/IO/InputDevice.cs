/*
 * Enum of input device kinds: keyboard and mouse, or joystick.
 */
namespace TeamUtility.IO
{
	public enum InputDevice
	{
		KeyboardAndMouse,
		Joystick
	}
}
