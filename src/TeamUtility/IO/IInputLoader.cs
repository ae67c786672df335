/*
 * Contract for loading all input settings, or one named configuration.
 */
namespace TeamUtility.IO
{
	public interface IInputLoader
	{
		SaveLoadParameters Load();
		
		InputConfiguration LoadSelective(string inputConfigName);
	}
}
