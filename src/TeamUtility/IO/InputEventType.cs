/*
 * Enum of input event kinds: axis, button or key.
 */
namespace TeamUtility.IO
{
	public enum InputEventType
	{
		Axis,
		Button,
		Key
	}
}
