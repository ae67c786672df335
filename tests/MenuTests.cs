/*
 * Checks the menu scenes: skipping the splash, the main menu buttons, joining and tank browsing on
 * player select, clearing choices on return, the resolution dropdown and control rebinding in
 * options. Selector and Shown find a player's TankSpriteSelector and the sprite name its child
 * Image shows, and RowLabels reads the texts of one ControlRebind row. Keys, clicks, axis values
 * and dropdown picks all go through Run. Results are checked on the active scene, Screen, the
 * InputManager and PlayerSelectManager.
 */
using System.Linq;
using TeamUtility.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static TankSpriteSelector Selector(string player)
    {
        // Selector objects are named "Controlling " plus the player word, for example "Controlling
        // Two".
        return Get<TankSpriteSelector>("Controlling " + player);
    }

    static string Shown(string player)
    {
        return Selector(player).GetComponentInChildren<Image>().sprite.name;
    }

    [Fact]
    public void AnyKeySkipsTheSplash()
    {
        Start("SplashScreen");
        // Waiting alone sets no animator trigger, and Space sets ForceSkipCredits.
        Run("*3");
        Assert.Empty(Get<Animator>("Canvas").Triggers);
        Run("Space");
        Assert.Contains("ForceSkipCredits", Get<Animator>("Canvas").Triggers);
    }

    [Fact]
    public void MainMenuPlaysAndQuits()
    {
        Start("MainMenu");
        Run("click MainMenu.Play", "");
        Assert.Equal("PlayerSelect", SceneManager.GetActiveScene().name);
        Start("MainMenu");
        Run("click MainMenu.Quit");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void EachPlayerReadsOwnKeysAndJoystick()
    {
        Start("PlayerSelect");
        // E, Return and Joystick3Button0 in one line make players One to Three active, and Four
        // stays inactive.
        Run("E Return Joystick3Button0");
        Assert.NotNull(InputManager.Instance);
        Assert.Equal(new[] { true, true, true, false }, new[] { "One", "Two", "Three", "Four" }.Select(p => Selector(p).Active));
        // After the joystick 3 axis push and D, the expected sprites are Green for One and Three
        // and Blue for Two.
        Run("axis 3 0 0.9", "", "axis 3 0 0", "D");
        Assert.Equal(new[] { "Tank Green", "Tank Blue", "Tank Green" }, new[] { "One", "Two", "Three" }.Select(Shown));
    }

    [Fact]
    public void PlayersJoinBrowseConfirmAndStart()
    {
        Start("PlayerSelect");
        Run("E", "Return", "E");
        // Sprite ids are kept per zero-based player index. The first E gives index 0 id 1, and
        // LeftArrow then Return confirms index 1 on id 0, which shows the submit prompt.
        Assert.Equal(1, PlayerSelectManager.instance.GetSpriteIDForPlayer(0));
        Assert.Equal("Tank Green", Shown("Two"));
        Run("LeftArrow", "Return");
        Assert.Equal(0, PlayerSelectManager.instance.GetSpriteIDForPlayer(1));
        Assert.True(Find("Press Submit to play").activeSelf);
        // O hides the prompt, and P then Backspace puts index 1 back to -1.
        Run("O");
        Assert.False(Find("Press Submit to play").activeSelf);
        Run("P", "Backspace");
        Assert.Equal(-1, PlayerSelectManager.instance.GetSpriteIDForPlayer(1));
        Assert.False(Find("Press Submit to play").activeSelf);
        Run("Return", "E", "");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BrowsingWrapsAndStaysWhenEveryOtherTankIsTaken()
    {
        Start("PlayerSelect");
        Run("");
        var manager = PlayerSelectManager.instance;
        // With ids 0 and 2 set for other players, GetPrevSprite(1) wraps to 3. Once 3 is also set,
        // GetNextSprite(1) stays on 1.
        manager.SetSpriteIDForPlayer(1, 0);
        manager.SetSpriteIDForPlayer(2, 2);
        Assert.Equal(3, manager.GetPrevSprite(1));
        manager.SetSpriteIDForPlayer(3, 3);
        Assert.Equal(1, manager.GetNextSprite(1));
    }

    [Fact]
    public void ChoicesAreClearedOnReturnFromTheMenu()
    {
        Start("PlayerSelect");
        // A choice survives going to the main menu but is cleared once Play is clicked, and only
        // one PlayerSelectManager exists afterwards.
        Run("E", "", "E", "click PlayerSelectTransition.LoadMainMenu", "");
        Assert.Equal(1, PlayerSelectManager.instance.GetSpriteIDForPlayer(0));
        Run("click MainMenu.Play", "", "");
        Assert.Equal(-1, PlayerSelectManager.instance.GetSpriteIDForPlayer(0));
        Assert.Single(All("PlayerSelectManager"));
    }

    [Fact]
    public void ResolutionIsPickedSavedAndReappliedWhileListed()
    {
        Start("Options");
        Run("");
        var dropdown = Get<Dropdown>("Resolution");
        Assert.Equal(new[] { "1280 x 720 @ 60", "1920 x 1080 @ 60", "2560 x 1440 @ 144" }, dropdown.options.Select(o => o.text));
        // The default selection is entry 1, 1920 x 1080. Picking entry 2 applies 2560 and is
        // reapplied at the next start.
        Assert.Equal(1, dropdown.value);
        Run("pick 2");
        Assert.Equal(2560, Screen.width);
        Start("Options");
        Run("");
        Assert.Equal(2560, Screen.width);
        Assert.Equal(2, Get<Dropdown>("Resolution").value);
        // A saved width of 800 matches no listed entry, so the next start uses 1920.
        PlayerPrefs.SetInt("res_width", 800);
        PlayerPrefs.Save();
        Start("Options");
        Run("");
        Assert.Equal(1920, Screen.width);
    }

    static string[] RowLabels(int row)
    {
        // Rows follow the order of ControlRebind components in EngineHost.Objects, and each row's
        // texts run name, positive, negative, joystick.
        return EngineHost.Objects.Select(o => o.GetComponent<ControlRebind>()).Where(c => c != null).ElementAt(row)
            .GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    [Fact]
    public void ControlsAreReboundByScan()
    {
        Start("Options");
        Run("", "");
        Assert.Equal(new[] { "Horizontal", "Fire", "Jump", "Flip", "Submit", "Cancel" }, Enumerable.Range(0, 6).Select(i => RowLabels(i)[0]));
        Assert.Equal(new[] { "Horizontal", "D", "A", "Joystick 1 Axis 0" }, RowLabels(0));
        // Passing true rebinds the positive key and false the negative one, and the row shows
        // [Binding] while it scans.
        Run("click ControlRebind#1.OnRequestKeyboardBind true");
        Assert.Equal("[Binding]", RowLabels(1)[1]);
        Run("X", "click ControlRebind#0.OnRequestKeyboardBind false", "Z");
        Run("click ControlRebind#1.OnRequestJoystickBind", "Joystick1Button7");
        // The axis line gives joystick, axis and value, so "axis 1 3 0.8" binds Joystick 1 Axis 3.
        Run("click ControlRebind#0.OnRequestJoystickBind", "axis 1 3 0.8", "");
        Assert.Equal(new[] { "Horizontal", "D", "Z", "Joystick 1 Axis 3" }, RowLabels(0));
        Assert.Equal(new[] { "Fire", "X", "Joystick1Button7" }, RowLabels(1));
        Assert.Equal(KeyCode.X, InputManager.GetAxisConfiguration(PlayerID.One, "Fire").positive);
    }

    [Fact]
    public void ScansGiveUpAfterFiveSeconds()
    {
        Start("Options");
        Run("", "");
        // After 240 steps the scan still waits, and 15 more end it, so the later X is ignored and
        // Jump keeps S. The joystick scan also expires after 255 steps.
        Run("click ControlRebind#2.OnRequestKeyboardBind true", "*240");
        Assert.Equal("[Binding]", RowLabels(2)[1]);
        Run("*15", "X");
        Assert.Equal("S", RowLabels(2)[1]);
        Assert.Equal(KeyCode.S, InputManager.GetAxisConfiguration(PlayerID.One, "Jump").positive);
        Run("click ControlRebind#0.OnRequestJoystickBind", "*255", "axis 1 3 0.8", "");
        Assert.Equal("Joystick 1 Axis 0", RowLabels(0)[3]);
    }

    [Fact]
    public void SavedBindingsOfTheChosenPlayerHoldAtTheNextStart()
    {
        Start("Options");
        // SwitchPlayer 2 disables the Player 2 button and shows that player's bindings, with Fire
        // on UpArrow.
        Run("", "", "click OptionsManager.SwitchPlayer 2");
        Assert.Equal(new[] { true, false }, new[] { "Player 1", "Player 2" }.Select(b => Get<Button>(b).interactable));
        Assert.Equal("UpArrow", RowLabels(1)[1]);
        // After saving, a new match ignores UpArrow for firing and fires on X.
        Run("click ControlRebind#1.OnRequestKeyboardBind true", "X", "click OptionsManager.SaveOptions");
        StartMatch();
        Run("UpArrow", "");
        Assert.Empty(All("Shot White(Clone)"));
        Run("X");
        Assert.Single(All("Shot White(Clone)"));
    }
}
