/*
 * Enum choosing the left trigger, the right trigger, or either one.
 */
namespace TeamUtility.IO
{
	public enum InputTriggerButton
	{
		Left,
		Right,
		Any
	}
}
