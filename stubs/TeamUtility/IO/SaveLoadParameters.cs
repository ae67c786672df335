// Replacement for the input library's SaveLoadParameters (TeamUtility.IO), written from its callers.
using System.Collections.Generic;

namespace TeamUtility.IO
{
	/// <summary>
	/// What a save writes and a load reads: every player's configuration, player one first.
	/// </summary>
	public class SaveLoadParameters
	{
		public List<InputConfiguration> inputConfigurations = new List<InputConfiguration>();
	}
}
