/*
 * Callback type that receives the outcome of an input scan.
 */
namespace TeamUtility.IO
{
	public delegate bool ScanHandler(ScanResult result);
}
