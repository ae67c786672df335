// Replacement for the input library's InputManager (TeamUtility.IO), written from its callers: four
// players' configurations over the engine's keys and joysticks, key and axis scans, save and load.
using System.Linq;
using UnityEngine;

namespace TeamUtility.IO
{
	public class InputManager : MonoBehaviour
	{
		/// <summary>
		/// The PlayerPrefs key that holds the saved configurations.
		/// </summary>
		private const string SAVED_CONFIG_KEY = "input_manager_config";

		public static InputManager Instance { get; private set; }

		private static InputConfiguration[] _Configurations;

		private ScanSettings _ScanSettings;
		private ScanHandler _ScanHandler;
		private float _ScanStartTime;

		public static InputConfiguration PlayerOneConfiguration
		{
			get { return _Configurations[(int)PlayerID.One]; }
		}

		public static bool anyKeyDown
		{
			get { return Input.anyKeyDown; }
		}

		void Awake()
		{
			Instance = this;
		}

		void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		/// <summary>
		/// Reads the saved configurations, or the default resource when none were saved.
		/// </summary>
		public static void Load()
		{
			string text = PlayerPrefs.HasKey(SAVED_CONFIG_KEY) ? PlayerPrefs.GetString(SAVED_CONFIG_KEY)
				: Resources.Load<TextAsset>(ResourcePaths.INPUT_MANAGER_DEFAULT_CONFIG).text;
			IInputLoader loader = new InputConfigText(text);
			_Configurations = loader.Load().inputConfigurations.ToArray();
		}

		public static void Save()
		{
			var saver = new InputConfigText();
			saver.Save(new SaveLoadParameters { inputConfigurations = _Configurations.ToList() });
			PlayerPrefs.SetString(SAVED_CONFIG_KEY, saver.Text);
			PlayerPrefs.Save();
		}

		public static AxisConfiguration GetAxisConfiguration(PlayerID playerID, string axisName)
		{
			return _Configurations[(int)playerID].axes.Find(a => a.name == axisName);
		}

		public static bool GetButtonDown(string name, PlayerID playerID)
		{
			return Input.GetKeyDown(GetAxisConfiguration(playerID, name).positive);
		}

		public static float GetAxis(string name, PlayerID playerID)
		{
			return GetAxisRaw(name, playerID);
		}

		/// <summary>
		/// An analog axis reads its joystick; a digital one gives -1, 0 or 1 from its two keys.
		/// </summary>
		public static float GetAxisRaw(string name, PlayerID playerID)
		{
			AxisConfiguration a = GetAxisConfiguration(playerID, name);
			if (a.type == InputType.AnalogAxis)
			{
				return Input.GetJoystickAxis(a.joystick, a.axis);
			}
			return (Input.GetKey(a.positive) ? 1 : 0) - (Input.GetKey(a.negative) ? 1 : 0);
		}

		public static void StartKeyboardButtonScan(KeyScanHandler scanHandler, float timeout, object[] userData)
		{
			StartScan(new ScanSettings { scanFlags = ScanFlags.Key, timeout = timeout, userData = userData },
				result => scanHandler(result.key, (object[])result.userData));
		}

		public static void StartJoystickButtonScan(KeyScanHandler scanHandler, int? joystick, float timeout, object[] userData)
		{
			StartScan(new ScanSettings { scanFlags = ScanFlags.JoystickButton, joystick = joystick, timeout = timeout, userData = userData },
				result => scanHandler(result.key, (object[])result.userData));
		}

		public static void StartJoystickAxisScan(AxisScanHandler scanHandler, int? joystick, float timeout, object[] userData)
		{
			StartScan(new ScanSettings { scanFlags = ScanFlags.JoystickAxis, joystick = joystick, timeout = timeout, userData = userData },
				result => scanHandler(result.joystickAxis, (object[])result.userData));
		}

		/// <summary>
		/// The handler gets each match until it returns true; at the timeout it gets an empty result
		/// (KeyCode.None, axis -1) and the scan ends.
		/// </summary>
		public static void StartScan(ScanSettings settings, ScanHandler handler)
		{
			Instance._ScanSettings = settings;
			Instance._ScanHandler = handler;
			Instance._ScanStartTime = Time.realtimeSinceStartup;
		}

		void Update()
		{
			if (_ScanHandler == null)
			{
				return;
			}

			ScanHandler handler = _ScanHandler;
			ScanResult result = Scan(_ScanSettings);
			if (result.scanFlags != ScanFlags.None)
			{
				if (handler(result))
				{
					_ScanHandler = null;
				}
			}
			else if (Time.realtimeSinceStartup - _ScanStartTime >= _ScanSettings.timeout)
			{
				_ScanHandler = null;
				handler(result);
			}
		}

		private static ScanResult Scan(ScanSettings settings)
		{
			var result = new ScanResult { key = KeyCode.None, joystick = -1, joystickAxis = -1, userData = settings.userData };
			foreach (KeyCode key in Input.KeysDown)
			{
				bool isJoystickButton = key >= Input.FirstJoystickButton;
				int joystick = isJoystickButton ? (key - Input.FirstJoystickButton) / 20 : -1;
				ScanFlags flag = isJoystickButton ? ScanFlags.JoystickButton : ScanFlags.Key;
				if ((settings.scanFlags & flag) != 0 && (!isJoystickButton || settings.joystick == null || settings.joystick == joystick))
				{
					result.scanFlags = flag;
					result.key = key;
					result.joystick = joystick;
					return result;
				}
			}
			if ((settings.scanFlags & ScanFlags.JoystickAxis) != 0)
			{
				foreach (var a in Input.JoystickAxes)
				{
					if (Mathf.Abs(a.value) >= 0.5f && (settings.joystick == null || settings.joystick == a.joystick))
					{
						result.scanFlags = ScanFlags.JoystickAxis;
						result.joystick = a.joystick;
						result.joystickAxis = a.axis;
						result.joystickAxisValue = a.value;
						return result;
					}
				}
			}
			return result;
		}
	}
}
