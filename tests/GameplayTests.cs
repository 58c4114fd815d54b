using System.Linq;
using System.Reflection;
using admob;
using ControlFreak2;
using DroneController.Physics;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

/// <summary>J10 to J17: mission setup, brief, timer, pause, leaving, complete, failed, controls.</summary>
public class GameplayTests
{
    /// <summary>
    /// Reads GameHandler's private timer_count by reflection, giving the seconds left on the
    /// current game's mission timer.
    /// </summary>
    static float TimeLeft()
    {
        return (float)typeof(GameHandler).GetField("timer_count", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Play.Game);
    }

    /// <summary>
    /// Each row gives the level number, the drone index, the one environment among Levels 0 to 13
    /// that should be active, the level script, and the brief's info and objective texts. For
    /// example, level 16 flies drone 2 from DronesPos[15] in environment 5 under Level6.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 0, typeof(Level1), "PILOT YOUR DRONE AND ENTER THE BUILDING", "MISSION: ENTER THE BUILDING")]
    [InlineData(16, 2, 5, typeof(Level6), "GET IN THE BUILDING", "MISSION: ENTER THE BUILDING")]
    [InlineData(31, 3, 13, typeof(Level15), "ENTER THE BUILDING. FIND BOMB AND PLANT IT TO CERTAIN POINT", "MISSION: YOU CAN DO IT!")]
    public void MissionIsSetUpForTheLevelAndDrone(int level, int drone, int environment, System.Type script, string info, string objective)
    {
        Host host = Play.Level(level, drone, true, false);
        GameHandler game = Play.Game;
        GameObject flying = Host.Drone;
        Assert.Same(game.Drones[drone], flying);
        Assert.True(flying.transform.position == game.DronesPos[level - 1].position);
        // Only the y part of each rotation quaternion is compared, to five decimal places.
        Assert.Equal(game.DronesPos[level - 1].rotation.y, flying.transform.rotation.y, 5);
        // Exactly one of the first fourteen environments may be active, and it must be the
        // expected one.
        Assert.Equal(new[] { environment }, Enumerable.Range(0, 14).Where(i => game.Levels[i].activeSelf));
        Assert.True(((Behaviour)flying.GetComponent(script)).enabled);
        Assert.Equal(info, game.info_text.text);
        Assert.Equal(objective, game.ObjText.text);
        Assert.Equal(objective, game.TRDes_text.text);
        // The "00" format pads the number, so level 1 reads "LEVEL 01".
        Assert.Equal("LEVEL " + level.ToString("00"), game.LevelSelected_Text.text);
        Assert.Null(Admob.Instance().banner);
        Assert.True(game._graphics_selected_btn[0].interactable && !game._graphics_selected_btn[1].interactable && game.graphicsBtn[1].activeSelf);
        Assert.True(game.Controls[0].activeSelf && game.Controls[4].activeSelf && !game.Controls[1].activeSelf);
        Assert.True(game.FaddedPanel.activeSelf);
        // The fade panel must be gone within 0.7 s of the start.
        host.Run("wait 0.7");
        Assert.False(game.FaddedPanel.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void FirstVisitPlaysTheTourOnceThenTheBriefHoldsTimeUntilClosed()
    {
        // Level 10 runs under Level4. On a first visit the camera tour starts at once, and
        // Level4_Scene is already saved as 1.
        Host host = Play.Level(10, 0, false, false);
        Level4 level = Host.Drone.GetComponent<Level4>();
        Assert.True(level.CC_camera[0].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Level4_Scene"));
        // At 15.8 s the tour is on its third camera and the brief is still hidden. By 17.3 s the
        // tour is over, and the brief has stopped time and paused audio.
        host.Run("wait 15.8");
        Assert.True(level.CC_camera[2].activeSelf);
        Assert.False(Play.Game.Information_panel.activeSelf);
        host.Run("wait 1.5");
        Assert.False(level.CC_camera[2].activeSelf);
        Assert.True(Play.Game.Information_panel.activeSelf);
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(AudioListener.pause);

        // Money is changed while the brief is open. CurrentText must show 777 after closing, so
        // the money text is refreshed when the brief closes.
        PlayerPrefs.SetInt("money", 777);
        host.Run("key Escape");
        Assert.False(Play.Game.Information_panel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.Equal("777", Play.Game.CurrentText.text);
        Assert.True(Play.Game.DroneControl_Canvas.activeSelf && Play.Game.Pause_btn.activeSelf && Play.Game.timer_bar.activeSelf);

        // The next visit goes straight to the brief.
        host.Run("call GameHandler._restart");
        host.Run("wait 0.9");
        Assert.False(Play.Game.Information_panel.activeSelf);
        host.Run("wait 1.1");
        Assert.True(Play.Game.Information_panel.activeSelf);
        host.Run("call GameHandler.OnCancel_info");
        Assert.Equal(1, Time.timeScale);
        Play.NoErrors();
    }

    [Fact]
    public void TimerCountsDownChangesColourAndFailsAtZero()
    {
        Host host = Play.Level(4);
        GameHandler game = Play.Game;
        // The timer starts between two and four minutes, shown as mm:ss.
        Assert.Matches(@"^0[23]:\d\d$", game._timer_text.text);
        // The wait leaves 89.5 s, which must show as 01:29 in yellow. For example, with 150 s left
        // it waits 60.5 s. The invariant culture keeps a dot as the decimal point on any machine.
        host.Run("wait " + (TimeLeft() - 89.5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal("01:29", game._timer_text.text);
        Assert.Equal(Color.yellow, game._timer_text.color);
        host.Run("wait 60");
        Assert.Equal("00:29", game._timer_text.text);
        Assert.Equal(Color.red, game._timer_text.color);
        // No failure is recorded with 1.2 s left, but 0.4 s later the display reads 00:00 and the
        // level counts as failed.
        host.Run("wait " + (TimeLeft() - 1.2f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal(0, PlayerPrefs.GetInt("Level_Failed"));
        host.Run("wait 0.4");
        Assert.Equal("00:00", game._timer_text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level_Failed"));
        Assert.Equal("STAY STEALTHFUL", game.LevelSelected_Text.text);
        // The failed panel must appear within six seconds, and the failure must still be counted
        // once.
        host.Run("wait 6");
        Assert.True(game.Levelfaildpanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Level_Failed"));
        Play.NoErrors();
    }

    [Fact]
    public void PauseSettingsAndShopPanelsAndEscape()
    {
        Host host = Play.Level(2);
        GameHandler game = Play.Game;
        GameObject drone = Host.Drone;
        // Escape toggles pause. The first press opens the pause panel, stops time, disables
        // DroneMovement and shows a banner. The second press undoes all of it.
        host.Run("key Escape");
        Assert.True(game.PausePanel.activeSelf);
        Assert.True(Time.timeScale < 0.001f);
        Assert.False(drone.GetComponent<DroneMovement>().enabled);
        Assert.NotNull(Admob.Instance().banner);
        host.Run("key Escape");
        Assert.False(game.PausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(drone.GetComponent<DroneMovement>().enabled);

        // Settings hides the whole drone object, so resuming must both reactivate it and leave
        // DroneMovement enabled.
        host.Run("call GameHandler._pause");
        host.Run("call GameHandler._setting");
        Assert.False(drone.activeSelf);
        Assert.True(game.SettingPanel.activeSelf);
        host.Run("call GameHandler.OnSettingBack");
        Assert.False(game.SettingPanel.activeSelf);
        host.Run("call GameHandler._Resume");
        Assert.True(drone.activeSelf && drone.GetComponent<DroneMovement>().enabled);
        Assert.Equal(1, Time.timeScale);

        // With a pad, leaving settings shows the joystick check first.
        host.Run("joysticks Wireless Controller");
        host.Run("call GameHandler._control 3");
        host.Run("call GameHandler._pause");
        host.Run("call GameHandler._setting");
        host.Run("call GameHandler.OnSettingBack");
        Assert.True(game.check_joystick_panel.activeSelf && game.SettingPanel.activeSelf);
        host.Run("call GameHandler.OnCancelJoyStick");
        Assert.False(game.check_joystick_panel.activeSelf || game.SettingPanel.activeSelf);

        // Escape with the shop panel open closes only the shop.
        host.Run("call GameHandler.OnIAP");
        Assert.True(game.IAPPanel.activeSelf);
        host.Run("key Escape");
        Assert.False(game.IAPPanel.activeSelf);
        Assert.True(game.PausePanel.activeSelf);
        host.Run("call GameHandler.OnIAP");
        host.Run("call GameHandler.OnBackIAP");
        Assert.False(game.IAPPanel.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void LeavingRestartsGoesHomeOrToTheNextLevelAfterTheFade()
    {
        Host host = Play.Level(5);
        GameHandler before = Play.Game;
        // The restart starts the fade at once. The scene is replaced between 0.7 s and 0.9 s,
        // which is seen as a new GameHandler instance.
        host.Run("call GameHandler._restart");
        Assert.True(before.faddedAnimation.GetBool("isFadded"));
        host.Run("wait 0.7");
        Assert.Same(before, Play.Game);
        host.Run("wait 0.2");
        Assert.NotSame(before, Play.Game);
        Assert.Equal("LEVEL 05", Play.Game.LevelSelected_Text.text);

        // Going to the next level saves level 6, sends a Level_6 analytics event and loads that
        // level.
        host.Run("call GameHandler._NextLevel");
        host.Run("wait 0.9");
        Assert.Equal(6, PlayerPrefs.GetInt("level"));
        Assert.Contains(Analytics.sent, e => e.Key == "Level_6");
        Assert.Equal("LEVEL 06", Play.Game.LevelSelected_Text.text);

        host.Run("call GameHandler._home");
        host.Run("wait 0.9");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.False(Play.MenuScript.LevelSelectionPanel.activeSelf);

        // Opening level 6 from the menu needs 1.6 s to reach the brief. Going home from it must
        // open level selection, unlike plain home.
        host.Run("call MenuHandler.OnLevel 6");
        host.Run("wait 1.6");
        host.Run("call GameHandler.OnCancel_info");
        host.Run("call GameHandler.RateUs");
        host.Run("call GameHandler.LevelSelection_Home");
        host.Run("wait 0.9");
        Assert.True(Play.MenuScript.LevelSelectionPanel.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void CompletingScoresPaysUnlocksAndShowsThePanel()
    {
        Host host = Play.Level(4);
        // Money is set to 100, so the payout can be checked as an exact sum.
        PlayerPrefs.SetInt("money", 100);
        host.Run("wait 2");
        float left = TimeLeft();
        host.Run("enter Objective_");
        GameHandler game = Play.Game;
        // The time score is twice the seconds left, truncated: 150.4 s left gives 300. The "000"
        // format pads a score such as 96 to "096", and the total is the time score plus 700.
        int time = (int)(left * 2);
        Assert.Equal(time.ToString("000"), game.timerCal.text);
        Assert.Equal("200", game.healthCal.text);
        Assert.Equal((time + 700).ToString(), game.TotalCal.text);
        Assert.Equal("LEVEL COMPLETED", game.LevelSelected_Text.text);
        Assert.False(Host.Drone.GetComponent<DroneMovement>().enabled);
        // Completing the mission must freeze the body with FreezeAll and disable DroneMovement.
        Assert.Equal(RigidbodyConstraints.FreezeAll, Host.Drone.GetComponent<Rigidbody>().constraints);
        Assert.Equal(1, PlayerPrefs.GetInt("Level_Complete"));
        Assert.Contains(Analytics.sent, e => e.Key == "Level Complete");
        // The complete panel must appear between 2.8 s and 3.1 s after the objective is reached.
        // By then, the money has grown by the total and the level is unlocked.
        host.Run("wait 2.8");
        Assert.False(game.LevelCompletePanel.activeSelf);
        host.Run("wait 0.3");
        Assert.True(game.LevelCompletePanel.activeSelf);
        Assert.Equal(100 + time + 700, PlayerPrefs.GetInt("money"));
        Assert.Equal(4, PlayerPrefs.GetInt("LevelUnlock"));

        // Escape on the panel goes to level selection; an earlier level keeps the unlock.
        host.Run("key Escape");
        host.Run("wait 0.9");
        Assert.True(Play.MenuScript.LevelSelectionPanel.activeSelf);
        host.Run("call MenuHandler.OnLevel 1");
        host.Run("wait 1.6");
        host.Run("call GameHandler.OnCancel_info");
        host.Run("enter Objective_");
        host.Run("wait 3.1");
        Assert.Equal(2, PlayerPrefs.GetInt("Level_Complete"));
        Assert.Equal(4, PlayerPrefs.GetInt("LevelUnlock"));
        Play.NoErrors();
    }

    [Fact]
    public void FailingStopsTheDroneAndAsksForAnAdOnEverySecondFailure()
    {
        Host host = Play.Level(21);
        // The interstitial check count is recorded before the run, because the Admob instance is
        // shared across tests.
        int asked = Admob.Instance().interstitialChecks;
        // Staying in the vision area for 0.1 s fails the mission at once. The drone stops and the
        // failed notice shows, with the panel following between 5.8 s and 6.1 s.
        host.Run("stay vision 0.1");
        GameHandler game = Play.Game;
        Assert.Equal(1, PlayerPrefs.GetInt("Level_Failed"));
        Assert.Contains(Analytics.sent, e => e.Key == "Level Failed");
        Assert.Equal("STAY STEALTHFUL", game.LevelSelected_Text.text);
        Assert.False(Host.Drone.GetComponent<DroneMovement>().enabled);
        Assert.True(game.Level_failed_show.activeSelf);
        host.Run("wait 5.8");
        Assert.False(game.Levelfaildpanel.activeSelf);
        host.Run("wait 0.3");
        Assert.True(game.Levelfaildpanel.activeSelf);
        // The first failure does not ask for an interstitial.
        Assert.Equal(asked, Admob.Instance().interstitialChecks);

        host.Run("call GameHandler._restart");
        host.Run("wait 2");
        host.Run("call GameHandler.OnCancel_info");
        host.Run("stay vision 0.1");
        host.Run("wait 6.1");
        Assert.Equal(2, PlayerPrefs.GetInt("Level_Failed"));
        Assert.Equal(asked + 1, Admob.Instance().interstitialChecks);
        Assert.Equal(0, GameHandler.isAds_counterReady);
        host.Run("key Escape");
        host.Run("wait 0.9");
        Assert.True(Play.MenuScript.LevelSelectionPanel.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void ControlSchemesTuneTheDroneAndShowTheirLayouts()
    {
        Host host = Play.Level(3);
        GameHandler game = Play.Game;
        // Scheme 1 sets the hover forces to 250 and -150, shows layouts 1 and 4, and disables its
        // own button.
        host.Run("call GameHandler._control 1");
        Assert.Equal(250, DroneMovementScript.forceUpHover);
        Assert.Equal(-150, DroneMovementScript.forceDownHover);
        Assert.Equal(new[] { false, true, false, false, true }, game.Controls.Select(c => c.activeSelf));
        Assert.False(game.control_btn[1].interactable);

        // The tilt is set before choosing scheme 2, so that the scheme takes it as tiltZero, its
        // rest position.
        Input.acceleration = new Vector3(0.1f, -0.9f, 0.3f);
        host.Run("call GameHandler._control 2");
        Assert.Equal(200, DroneMovementScript.movementForwardSpeed);
        Assert.Equal(0.5f, DroneMovementScript.slowDownTime);
        Assert.True(CF2Input.tiltZero == Input.acceleration);
        Assert.Equal(new[] { false, false, true, false, false }, game.Controls.Select(c => c.activeSelf));

        // The pad's name decides gamePadCounter: 2 for the XBOX 360 name and 1 for "Wireless
        // Controller".
        host.Run("joysticks XBOX 360 For Windows (Controller)");
        host.Run("call GameHandler._control 3");
        Assert.Equal(500, DroneMovementScript.movementForwardSpeed);
        Assert.Equal(3, DroneMovementScript.rotationAmount);
        Assert.True(DroneMovementScript.isGamePad_Active);
        Assert.Equal(2, DroneMovementScript.gamePadCounter);
        host.Run("joysticks Wireless Controller");
        host.Run("call GameHandler._control 3");
        Assert.Equal(1, DroneMovementScript.gamePadCounter);
        Assert.Equal(new[] { false, false, false, true, false }, game.Controls.Select(c => c.activeSelf));

        // Scheme 0 restores the touch speeds of 350 and 300 and turns the gamepad flag off.
        host.Run("call GameHandler._control 0");
        Assert.Equal(350, DroneMovementScript.movementForwardSpeed);
        Assert.Equal(300, DroneMovementScript.sideMovementAmount);
        Assert.False(DroneMovementScript.isGamePad_Active);
        Play.NoErrors();
    }
}
