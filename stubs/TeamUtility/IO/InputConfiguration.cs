// Replacement for the input library's InputConfiguration (TeamUtility.IO), written from its callers.
using System.Collections.Generic;

namespace TeamUtility.IO
{
	/// <summary>
	/// One player's named set of axes.
	/// </summary>
	public class InputConfiguration
	{
		public string name;
		public List<AxisConfiguration> axes = new List<AxisConfiguration>();
	}
}
