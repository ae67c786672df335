/*
 * Enum that identifies up to four players, One through Four.
 */
namespace TeamUtility.IO
{
	public enum PlayerID
	{
		One,
		Two,
		Three,
		Four
	}
}
