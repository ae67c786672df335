/*
 * Enum of button states: pressed, released or held down.
 */
namespace TeamUtility.IO
{
	public enum InputState
	{
		Pressed,
		Released,
		Held
	}
}
