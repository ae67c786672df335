/*
 * Contract for writing the input save/load parameters.
 */
namespace TeamUtility.IO
{
	public interface IInputSaver
	{
		void Save(SaveLoadParameters parameters);
	}
}
