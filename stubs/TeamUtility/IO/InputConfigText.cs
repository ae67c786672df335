// Replacement for part of the input library (TeamUtility.IO): the one plain text format that the
// saved bindings and the default resource share. A line without commas names a configuration; each
// line after it is an axis: name,type,positive,negative,joystick,axis.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace TeamUtility.IO
{
	public class InputConfigText : IInputSaver, IInputLoader
	{
		public string Text { get; private set; }

		public InputConfigText(string text = "")
		{
			Text = text;
		}

		public void Save(SaveLoadParameters parameters)
		{
			var text = new StringBuilder();
			foreach (InputConfiguration config in parameters.inputConfigurations)
			{
				text.AppendLine(config.name);
				foreach (AxisConfiguration a in config.axes)
				{
					text.AppendLine(string.Join(",", a.name, a.type, a.positive, a.negative, a.joystick, a.axis));
				}
			}
			Text = text.ToString();
		}

		public SaveLoadParameters Load()
		{
			var parameters = new SaveLoadParameters();
			foreach (string line in Text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				string[] f = line.Split(',');
				if (f.Length == 1)
				{
					parameters.inputConfigurations.Add(new InputConfiguration { name = line });
					continue;
				}
				parameters.inputConfigurations.Last().axes.Add(new AxisConfiguration
				{
					name = f[0],
					type = (InputType)Enum.Parse(typeof(InputType), f[1]),
					positive = (KeyCode)Enum.Parse(typeof(KeyCode), f[2]),
					negative = (KeyCode)Enum.Parse(typeof(KeyCode), f[3]),
					joystick = int.Parse(f[4]),
					axis = int.Parse(f[5])
				});
			}
			return parameters;
		}

		public InputConfiguration LoadSelective(string inputConfigName)
		{
			return Load().inputConfigurations.FirstOrDefault(c => c.name == inputConfigName);
		}
	}
}
