/*
 * Enum of the input kinds that an input binding can use.
 */
namespace TeamUtility.IO
{
	public enum InputType
	{
		Button,
		MouseAxis,
		DigitalAxis,
		AnalogAxis,
		RemoteAxis,
		RemoteButton,
		AnalogButton
	}
}
