/*
 * Options screen that loads the input configuration and fills a dropdown with the available screen
 * resolutions. It applies the picked resolution and persists it through PlayerPrefs, and it spawns
 * one ControlRebind row per player-one axis. All rows share this object's CurrentPlayer, so
 * SwitchPlayer changes it and then has every row beneath this object redraw its labels. Resolution
 * picks are stored at once, while input bindings are written only when SaveOptions calls
 * InputManager.Save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TeamUtility.IO;

public class OptionsManager : MonoBehaviour
{
    Resolution[] resolutions;
    public Dropdown dropdownMenu;

    [System.NonSerialized]
    public PlayerID CurrentPlayer;

    [SerializeField]
    private Button[] PlayerButtons;

    [SerializeField]
    private Transform AxisPrefab, ButtonPrefab, ButtonParent;

    void Start()
    {
        // Load runs before any rows are built, because the axis list below and each row's labels
        // read InputManager's configuration.
        InputManager.Load();

        resolutions = Screen.resolutions;

        Resolution res = Screen.currentResolution;
        // A saved resolution is used only when all three keys exist. It is applied only if
        // Screen.resolutions lists the same width, height and refresh rate, but it still becomes
        // the entry to preselect.
        if (PlayerPrefs.HasKey("res_width") && PlayerPrefs.HasKey("res_height") && PlayerPrefs.HasKey("res_refresh"))
        {
            res = new Resolution();
            res.width = PlayerPrefs.GetInt("res_width");
            res.height = PlayerPrefs.GetInt("res_height");
            res.refreshRate = PlayerPrefs.GetInt("res_refresh");

            foreach (Resolution r in resolutions)
            {
                if (r.width == res.width && r.height == res.height && r.refreshRate == res.refreshRate)
                {
                    Screen.SetResolution(res.width, res.height, true, res.refreshRate);
                }
            }
        }
        
        dropdownMenu.options.Clear();
        // The entry equal to res becomes selected; if no entry matches, the dropdown keeps its
        // previous value.
        for (int i = 0; i < resolutions.Length; i++)
        {
            Dropdown.OptionData newData = new Dropdown.OptionData();
            newData.text = ResToString(resolutions[i]);
            dropdownMenu.options.Add(newData);

            Resolution r = resolutions[i];
            if (r.width == res.width && r.height == res.height && r.refreshRate == res.refreshRate)
            {
                dropdownMenu.value = i;
            }
        }

        // The listener is added after the initial value is set, so preselecting neither applies
        // nor saves a resolution. Each later pick is applied fullscreen and its three keys are
        // written.
        dropdownMenu.onValueChanged.AddListener(delegate
        {
            Screen.SetResolution(resolutions[dropdownMenu.value].width, resolutions[dropdownMenu.value].height, true, resolutions[dropdownMenu.value].refreshRate);

            PlayerPrefs.SetInt("res_width", resolutions[dropdownMenu.value].width);
            PlayerPrefs.SetInt("res_height", resolutions[dropdownMenu.value].height);
            PlayerPrefs.SetInt("res_refresh", resolutions[dropdownMenu.value].refreshRate);
            PlayerPrefs.Save();
        });

        // Axes ending in " Joystick" are skipped because each row already handles the joystick
        // partner of its axis. Only player one's axis list is read, so every player gets the same
        // set of rows.
        foreach (AxisConfiguration a in InputManager.PlayerOneConfiguration.axes)
        {
            if (a.name.EndsWith(" Joystick"))
            {
                continue;
            }

            Transform axisControls;

            if (a.type == InputType.Button)
            {
                axisControls = Instantiate(ButtonPrefab, Vector3.zero, Quaternion.identity);
            }
            else
            {
                axisControls = Instantiate(AxisPrefab, Vector3.zero, Quaternion.identity);
            }

            ControlRebind controller = axisControls.GetComponent<ControlRebind>();
            controller.Axis = a.name;
            controller.Type = a.type == InputType.Button ? AxisType.NoAxis : AxisType.BothWays;
            controller.Options = this;

            // Passing false makes the row take the parent's layout instead of keeping its
            // instantiation position.
            axisControls.SetParent(ButtonParent, false);
        }
    }

    /// <summary>
    /// plr is one-based: plr 2 disables PlayerButtons[1] and selects PlayerID.Two. Before that, it
    /// re-enables the button indexed by the previous player's numeric value.
    /// </summary>
    public void SwitchPlayer(int plr)
    {
        PlayerButtons[(int)CurrentPlayer].interactable = true;
        PlayerButtons[plr - 1].interactable = false;

        switch (plr)
        {
            case 1:
                CurrentPlayer = PlayerID.One;
                break;
            case 2:
                CurrentPlayer = PlayerID.Two;
                break;
            case 3:
                CurrentPlayer = PlayerID.Three;
                break;
            case 4:
                CurrentPlayer = PlayerID.Four;
                break;
        }

        ResetOptions();
    }

    public void SaveOptions()
    {
        InputManager.Save();
    }

    public void ResetOptions()
    {
        // Only ControlRebind components inside this object's hierarchy are refreshed.
        ControlRebind[] controllers = gameObject.GetComponentsInChildren<ControlRebind>();
        foreach (ControlRebind b in controllers)
        {
            b.ResetButtons();
        }
    }

    string ResToString(Resolution res)
    {
        // Example output: "1920 x 1080 @ 60".
        return res.width + " x " + res.height + " @ " + res.refreshRate;
    }
}
