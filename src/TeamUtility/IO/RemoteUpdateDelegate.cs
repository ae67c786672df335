/*
 * Callback type called with the player whose remote input needs updating.
 */
namespace TeamUtility.IO
{
	public delegate void RemoteUpdateDelegate(PlayerID playerID);
}
