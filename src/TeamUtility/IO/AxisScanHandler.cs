/*
 * Callback type for axis scanning, given an axis index and extra data.
 */
namespace TeamUtility.IO
{
	public delegate bool AxisScanHandler(int axis, object[] userData);
}
