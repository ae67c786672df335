/*
 * One row of the controls menu. It shows the keyboard and joystick bindings of one named axis for
 * the player chosen in OptionsManager. To rebind, it starts an InputManager scan and writes the
 * scanned key or axis into that player's axis configuration. Keyboard bindings are stored under
 * the axis name itself; joystick ones are stored under the same name with " Joystick" appended.
 * Options must be assigned before Start runs, because Start already reads Options.CurrentPlayer to
 * fill the labels, and OptionsManager assigns it right after instantiating the row.
 */
using UnityEngine;
using UnityEngine.UI;
using TeamUtility.IO;

public class ControlRebind : MonoBehaviour
{
    public string Axis;
    public AxisType Type;
    
    /// <summary>
    /// Only BothWays axes need the negative button. Start accepts it being null, and its label is
    /// written only for BothWays.
    /// </summary>
    [SerializeField]
    private Button KeyboardButtonPos, KeyboardButtonNeg, JoystickButton;

    private Text KeyboardButtonPosText, KeyboardButtonNegText, JoystickButtonText;

    [SerializeField]
    private Text AxisNameText;
    
    [System.NonSerialized]
    public OptionsManager Options;

    void Start()
    {
        KeyboardButtonPosText = KeyboardButtonPos.GetComponentInChildren<Text>();

        if (KeyboardButtonNeg != null)
        {
            KeyboardButtonNegText = KeyboardButtonNeg.GetComponentInChildren<Text>();
        }

        JoystickButtonText = JoystickButton.GetComponentInChildren<Text>();
        
        ResetJoystickButtonName();
        ResetKeyboardButtonName();

        AxisNameText.text = Axis;
    }

    public void OnRequestKeyboardBind(bool positive)
    {
        // Button-type axes have only a positive key, so a request for the negative side still
        // binds the positive one.
        if (Type == AxisType.NoAxis)
        {
            positive = true;
        }

        if (positive)
        {
            KeyboardButtonPosText.text = "[Binding]";
        }
        else
        {
            KeyboardButtonNegText.text = "[Binding]";
        }

        // The callback gets KeyCode.None when the scan ends without a key. In that case the labels
        // are restored from the stored binding and false is returned; otherwise the key is stored
        // on the chosen side and the labels refresh.
        InputManager.StartKeyboardButtonScan((KeyCode key, object[] args) =>
        {
            if (key == KeyCode.None)
            {
                ResetKeyboardButtonName();
                return false;
            }

            AxisConfiguration axis = InputManager.GetAxisConfiguration(Options.CurrentPlayer, Axis);

            if (positive)
            {
                axis.positive = key;
            }
            else
            {
                axis.negative = key;
            }

            ResetKeyboardButtonName();
            return true;
        }, 5.0f, null);
    }

    public void OnRequestJoystickBind()
    {
        JoystickButtonText.text = "[Binding]";

        // Button rows scan for a joystick button, which is stored as the positive key. Axis rows
        // scan for a joystick axis number, where -1 means nothing was captured.
        if (Type == AxisType.NoAxis)
        {
            InputManager.StartJoystickButtonScan((KeyCode key, object[] args) =>
            {
                if (key == KeyCode.None)
                {
                    ResetJoystickButtonName();
                    return false;
                }

                AxisConfiguration axis = InputManager.GetAxisConfiguration(Options.CurrentPlayer, Axis + " Joystick");
                axis.positive = key;

                ResetJoystickButtonName();
                return true;
            }, null, 5.0f, null);
        }
        else
        {
            InputManager.StartJoystickAxisScan((int axis, object[] args) =>
            {
                if (axis == -1)
                {
                    ResetJoystickButtonName();
                    return false;
                }

                AxisConfiguration axisConfig = InputManager.GetAxisConfiguration(Options.CurrentPlayer, Axis + " Joystick");
                axisConfig.axis = axis;

                ResetJoystickButtonName();
                return true;
            }, null, 5.0f, null);
        }
    }

    /// <summary>
    /// Called by OptionsManager after a player switch, so the labels show the new player's
    /// bindings.
    /// </summary>
    public void ResetButtons()
    {
        ResetKeyboardButtonName();
        ResetJoystickButtonName();
    }

    private void ResetKeyboardButtonName()
    {
        AxisConfiguration axis = InputManager.GetAxisConfiguration(Options.CurrentPlayer, Axis);

        KeyboardButtonPosText.text = axis.positive.ToString();
        // The negative label exists only for BothWays rows, which matches the null check in Start.
        if (Type == AxisType.BothWays)
        {
            KeyboardButtonNegText.text = axis.negative.ToString();
        }
    }

    private void ResetJoystickButtonName()
    {
        AxisConfiguration axis = InputManager.GetAxisConfiguration(Options.CurrentPlayer, Axis + " Joystick");

        if (Type == AxisType.NoAxis)
        {
            JoystickButtonText.text = axis.positive.ToString();
        }
        else
        {
            // The joystick number is shown one-based: joystick 0, axis 3 reads "Joystick 1 Axis
            // 3".
            JoystickButtonText.text = "Joystick " + (axis.joystick + 1) + " Axis " + axis.axis;
        }
    }
}
