/*
 * Enum choosing the left or right trigger axis.
 */
namespace TeamUtility.IO
{
	public enum InputTriggerAxis
	{
		Left,
		Right
	}
}
