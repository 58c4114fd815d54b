/*
 * Drives the menu scenes through Play.Menu and Host commands and checks the splash timing, how a
 * saved game fills the menu, panel navigation and Escape, quitting, level loading, level
 * unlocking, the drone shop, settings and sharing. Saved progress goes in as PlayerPrefs before
 * the menu starts, and static MenuHandler choices are set in the setup callback. Results are read
 * back from MenuHandler fields, PlayerPrefs, the scene name, and the recorded analytics events and
 * Android intents. Most tests end with Play.NoErrors so that any logged engine error fails them.
 */
using System.Collections.Generic;
using System.Linq;
using admob;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

/// <summary>J1 to J9: splash, menu, shop, settings, sharing and loading.</summary>
public class MenuTests
{
    /// <summary>
    /// Counts the recorded analytics sends with this event name, so a test can tell a single send
    /// from a repeat.
    /// </summary>
    static int Events(string name) { return Analytics.sent.Count(e => e.Key == name); }

    [Fact]
    public void SplashHoldsTwoSecondsThenTheMenuLoads()
    {
        // A bare Host starts on the splash, whereas Play.Menu waits past it.
        Host host = new Host();
        host.Run("wait 1.9");
        Assert.Equal("Splash", Engine.SceneName);
        // The switch to the menu must fall between 1.9 and 2.1 seconds.
        host.Run("wait 0.2");
        Assert.Equal("MainMenu", Engine.SceneName);
        Play.NoErrors();
    }

    [Fact]
    public void MenuOpensFromTheSavedGame()
    {
        // The setup callback runs before the menu starts, so the static graphics and control
        // choices are already in place when MenuHandler reads them.
        Host host = Play.Menu(new Dictionary<string, int> { { "money", 1234 }, { "LevelUnlock", 3 } },
            () => { MenuHandler.changeGraphicsLevel = 2; MenuHandler.Control_Int = 1; });
        MenuHandler menu = Play.MenuScript;
        Assert.Equal("1234", menu._currMoney_text.text);
        // LevelUnlock 3 opens buttons 0 through 3; index 4 stays locked and is the only one that
        // shows its lock image.
        Assert.Equal(new[] { true, true, true, true, false }, menu.level_btn.Take(5).Select(b => b.interactable));
        Assert.Equal(new[] { false, false, false, false, true }, menu.lockLevel.Take(5).Select(l => l.activeSelf));
        // The newest open button carries the second sprite and earlier buttons the first.
        Assert.Same(menu.levelBtnSprite[1], menu.level_btn[3].GetComponent<Image>().sprite);
        Assert.Same(menu.levelBtnSprite[0], menu.level_btn[2].GetComponent<Image>().sprite);
        // The NotLock marker sits on the first locked button.
        Assert.True(menu.NotLock.transform.position == menu.level_btn[4].transform.position);
        Assert.Equal(0.1f, menu.scrollbar_horizontal.value, 4);
        // Graphics level 2 leaves the first graphics button non-interactable; control 1 reads
        // JOYSTICKS and disables its own button.
        Assert.False(menu._graphics_selected_btn[0].interactable);
        Assert.Equal("JOYSTICKS", menu.Control_Text.text);
        Assert.False(menu.control_btn[1].interactable);
        // Opening the menu creates the ad banner and sends Game_Active exactly once.
        Assert.NotNull(Admob.Instance().banner);
        Assert.Equal(1, Events("Game_Active"));
        Assert.False(menu.LevelSelectionPanel.activeSelf);

        // Back from gameplay: on the level panel, and Game_Active is not sent again.
        host.Run("call MenuHandler.OnLevel 2");
        // 1.6 s covers loading into gameplay, after which the brief is closed and the home route
        // is taken.
        host.Run("wait 1.6");
        host.Run("call GameHandler.OnCancel_info");
        host.Run("call GameHandler.LevelSelection_Home");
        host.Run("wait 1");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.True(Play.MenuScript.LevelSelectionPanel.activeSelf);
        Assert.Equal(1, Events("Game_Active"));
        // After the first send, gameActiveData reads 1 and no second Game_Active event has been
        // recorded.
        Assert.Equal(1, PlayerPrefs.GetInt("gameActiveData"));
        Play.NoErrors();
    }

    [Fact]
    public void MenuOpensWithEveryLevelCompleted()
    {
        // LevelUnlock 31 opens every button, so no lock image or marker shows.
        Play.Menu(new Dictionary<string, int> { { "LevelUnlock", 31 } });
        MenuHandler menu = Play.MenuScript;
        Assert.All(menu.level_btn, b => Assert.True(b.interactable));
        Assert.All(menu.lockLevel, l => Assert.False(l.activeSelf));
        Assert.False(menu.NotLock.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void PanelsOpenAndCloseAndEscapeClosesTheTopOne()
    {
        Host host = Play.Menu();
        MenuHandler menu = Play.MenuScript;
        // Panel switches animate, so 0.8 s passes before visibility is checked.
        host.Run("call MenuHandler._Play");
        host.Run("wait 0.8");
        Assert.True(menu.LevelSelectionPanel.activeSelf);
        Assert.False(menu.MenuPanel.activeSelf);
        host.Run("key Escape");
        host.Run("wait 0.8");
        Assert.True(menu.MenuPanel.activeSelf);
        Assert.False(menu.LevelSelectionPanel.activeSelf);

        host.Run("call MenuHandler._Setting");
        Assert.True(menu.SettingPanel.activeSelf);
        // Escape closes settings without falling through to the quit prompt.
        host.Run("key Escape");
        Assert.False(menu.SettingPanel.activeSelf);
        Assert.False(menu.QuitPanel.activeSelf);

        host.Run("call MenuHandler._extra");
        Assert.True(menu.IAPpanel.activeSelf);
        host.Run("call MenuHandler._extra_to_menu");
        Assert.False(menu.IAPpanel.activeSelf);

        host.Run("call MenuHandler.MoreGames");
        Assert.True(menu.MoreGamePanel.activeSelf);
        host.Run("key Escape");
        Assert.False(menu.MoreGamePanel.activeSelf);
        host.Run("call MenuHandler.MoreGames");
        // ONCheckMoreGames closes the panel as well.
        host.Run("call MenuHandler.ONCheckMoreGames");
        Assert.False(menu.MoreGamePanel.activeSelf);

        // Escape from the bare menu asks to quit.
        host.Run("key Escape");
        Assert.True(menu.QuitPanel.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void QuitAsksAndYesSendsTheExitEventAndQuits()
    {
        Host host = Play.Menu();
        MenuHandler menu = Play.MenuScript;
        // _No must close the prompt without requesting a quit; only _yes sends Game_Exit and
        // quits.
        host.Run("call MenuHandler._quit");
        Assert.True(menu.QuitPanel.activeSelf);
        host.Run("call MenuHandler._No");
        Assert.False(menu.QuitPanel.activeSelf);
        Assert.False(Engine.QuitRequested);
        host.Run("call MenuHandler._quit");
        host.Run("call MenuHandler._yes");
        Assert.Equal(1, Events("Game_Exit"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PlayingALevelSendsItsEventAndLoadsThroughTheBar()
    {
        // Graphics level 2 set here is what QualitySettings must show once gameplay has loaded.
        Host host = Play.Menu(null, () => MenuHandler.changeGraphicsLevel = 2);
        // OnLevel sends Level_7 at once, saves 7 as the level and goes straight to the Loading
        // scene.
        host.Run("call MenuHandler.OnLevel 7");
        Assert.Equal(1, Events("Level_7"));
        Assert.Equal(7, PlayerPrefs.GetInt("level"));
        Assert.Equal("Loading", Engine.SceneName);
        host.Run("wait 0.05");
        loadingScript loading = Play.Get<loadingScript>();
        // Mid-load the bar sits between 0.3 and 0.95, and its label is the value as a two-digit
        // percent, so 0.5 gives 50%.
        Assert.InRange(loading._slider.value, 0.3f, 0.95f);
        Assert.Equal((loading._slider.value * 100).ToString("00") + "%", loading.persentText.text);
        host.Run("wait 0.1");
        Assert.Equal("Gameplay", Engine.SceneName);
        Assert.Equal(2, QualitySettings.level);
        Play.NoErrors();
    }

    [Fact]
    public void UnlockingALevelTakesCoinsOrShowsNotEnough()
    {
        // 4999 coins is one short of the price, which the second run shows to be 5000, since 6000
        // leaves 1000.
        Host host = Play.Menu(new Dictionary<string, int> { { "money", 4999 }, { "LevelUnlock", 2 } });
        MenuHandler menu = Play.MenuScript;
        host.Run("call MenuHandler.lockButton");
        Assert.True(menu.unlockLevelPanel.activeSelf);
        // Too few coins shows the warning and leaves LevelUnlock at 2.
        host.Run("call MenuHandler.IsLockLevel_Purchase");
        Assert.True(menu.not_enought.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelUnlock"));
        // LaterunLockLevel closes both the unlock panel and the warning.
        host.Run("call MenuHandler.LaterunLockLevel");
        Assert.False(menu.unlockLevelPanel.activeSelf);
        Assert.False(menu.not_enought.activeSelf);

        host = Play.Menu(new Dictionary<string, int> { { "money", 6000 }, { "LevelUnlock", 2 } });
        menu = Play.MenuScript;
        host.Run("call MenuHandler.lockButton");
        host.Run("call MenuHandler.IsLockLevel_Purchase");
        Assert.Equal(1000, PlayerPrefs.GetInt("money"));
        Assert.Equal("1000", menu._currMoney_text.text);
        // A purchase raises LevelUnlock by one and redraws the list: button 3 opens with the
        // newest-level sprite, its lock image hides, and the marker moves to button 4.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelUnlock"));
        Assert.True(menu.level_btn[3].interactable);
        Assert.False(menu.level_btn[4].interactable);
        Assert.False(menu.lockLevel[3].activeSelf);
        Assert.Same(menu.levelBtnSprite[1], menu.level_btn[3].GetComponent<Image>().sprite);
        Assert.True(menu.NotLock.transform.position == menu.level_btn[4].transform.position);
        Assert.False(menu.unlockLevelPanel.activeSelf);

        // The last level: the marker has no next button and hides.
        host = Play.Menu(new Dictionary<string, int> { { "money", 5000 }, { "LevelUnlock", 29 } });
        // Exactly 5000 coins is enough. Buying from 29, without opening the panel first, opens
        // button 30 and hides the marker.
        host.Run("call MenuHandler.IsLockLevel_Purchase");
        Assert.True(Play.MenuScript.level_btn[30].interactable);
        Assert.False(Play.MenuScript.NotLock.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void ShopMovesThePreviewSellsDronesAndKeepsTheSelection()
    {
        // 25000 coins can buy the 20000 drone but not the 40000 one.
        Host host = Play.Menu(new Dictionary<string, int> { { "money", 25000 } });
        MenuHandler menu = Play.MenuScript;
        host.Run("call MenuHandler._shop");
        // Drone 0 is owned from the start and has no price. droneSelectionBtn[1] hides at this end
        // of the list, and [0] hides at the far end.
        host.Run("wait 0.8");
        Assert.True(menu.Drone.activeSelf);
        Assert.False(menu.droneSelectionBtn[1].activeSelf);
        Assert.Equal("none", menu.purchase_text.text);

        // A left swipe moves the counter on to drone 1, which is locked at 10000. Only the shown
        // drone spins, and it plays its unSelect state.
        host.Run("swipe left");
        Assert.Equal(1, MenuHandler._droneCounter);
        Assert.True(menu.LockImage.activeSelf && menu._buyBtn.activeSelf);
        Assert.Equal("10000", menu.purchase_text.text);
        Assert.True(menu.drones[1].GetComponent<Spin>().enabled);
        Assert.False(menu.drones[0].GetComponent<Spin>().enabled);
        Assert.True(menu.drones[1].GetComponent<Animator>().GetBool("unSelect"));
        // Half a second later its rotation has changed, which shows that the spin is running.
        Quaternion before = menu.drones[1].transform.rotation;
        host.Run("wait 0.5");
        Assert.NotEqual(before.y, menu.drones[1].transform.rotation.y);

        // Two clicks reach drone 3 at 40000, the far end of the list, where the other arrow hides.
        host.Run("call MenuHandler.RightClick");
        host.Run("call MenuHandler.RightClick");
        Assert.Equal(3, MenuHandler._droneCounter);
        Assert.False(menu.droneSelectionBtn[0].activeSelf);
        Assert.Equal("40000", menu.purchase_text.text);
        // Buying without enough coins shows Not_enough_money and keeps the coins.
        host.Run("call MenuHandler._buy");
        Assert.True(menu.Not_enough_money.activeSelf);
        Assert.Equal(25000, PlayerPrefs.GetInt("money"));
        host.Run("call MenuHandler.Later_buy_drone");
        Assert.False(menu.Not_enough_money.activeSelf);

        // A right swipe steps back to drone 2 at 20000. Buying it leaves 25000 - 20000 = 5000,
        // saves the drone_three key and selects index 2.
        host.Run("swipe right");
        Assert.Equal("20000", menu.purchase_text.text);
        host.Run("call MenuHandler._buy");
        Assert.Equal(5000, PlayerPrefs.GetInt("money"));
        Assert.Equal("5000", menu._currMoney_text.text);
        Assert.True(PlayerPrefs.HasKey("drone_three"));
        Assert.Equal(2, PlayerPrefs.GetInt("drone"));
        // The lock image is hidden 0.1 s after the purchase.
        host.Run("wait 0.1");
        Assert.False(menu.LockImage.activeSelf);

        // Selecting while a locked drone is shown saves the last owned one seen.
        host.Run("call MenuHandler.RightClick");
        host.Run("call MenuHandler.OnSelectDrone");
        Assert.Equal(2, PlayerPrefs.GetInt("drone"));
        host.Run("wait 0.8");
        // After reopening the shop, stepping left and leaving, the counter ends on the saved drone
        // 2.
        host.Run("call MenuHandler._shop");
        host.Run("wait 0.8");
        host.Run("call MenuHandler.LeftClick");
        host.Run("call MenuHandler._shop_to_menu");
        Assert.Equal(2, MenuHandler._droneCounter);
        Play.NoErrors();
    }

    [Fact]
    public void SettingsSetGraphicsVolumeAndControls()
    {
        Host host = Play.Menu();
        MenuHandler menu = Play.MenuScript;
        host.Run("call MenuHandler._Setting");
        // true selects graphics level 2 and false selects level 0, each showing its own button.
        host.Run("call MenuHandler.OnGraphicsChange true");
        Assert.Equal(2, MenuHandler.changeGraphicsLevel);
        Assert.False(menu._graphics_selected_btn[0].interactable);
        Assert.True(menu.graphicsBtn[1].activeSelf);
        host.Run("call MenuHandler.OnGraphicsChange false");
        Assert.Equal(0, MenuHandler.changeGraphicsLevel);
        Assert.True(menu.graphicsBtn[0].activeSelf && !menu.graphicsBtn[1].activeSelf);

        // The volume slider writes straight to AudioListener.volume.
        host.Run("slide valume_handler_slider 0.25");
        Assert.Equal(0.25f, AudioListener.volume);

        string[] names = { "BUTTONS", "JOYSTICKS", "TILT", "GAMEPAD" };
        for (int i = 0; i < 4; i++)
        {
            // Each control index sets the label and Control_Int; FindIndex checks that the first
            // disabled button is the chosen one.
            host.Run("call MenuHandler._Control " + i);
            Assert.Equal(names[i], menu.Control_Text.text);
            Assert.Equal(i, MenuHandler.Control_Int);
            Assert.Equal(i, System.Array.FindIndex(menu.control_btn, b => !b.interactable));
        }

        // No pad: leaving closes settings. A pad: the check panel first.
        host.Run("call MenuHandler._setting_to_menu");
        Assert.False(menu.SettingPanel.activeSelf);
        // With a pad connected and GAMEPAD chosen, leaving settings opens the pad check panel over
        // settings; cancelling closes both.
        host.Run("joysticks Wireless Controller");
        host.Run("call MenuHandler._Setting");
        host.Run("call MenuHandler._Control 3");
        host.Run("call MenuHandler._setting_to_menu");
        Assert.True(menu.check_joystick_panel.activeSelf && menu.SettingPanel.activeSelf);
        host.Run("call MenuHandler.OnCancelJoyStick");
        Assert.False(menu.check_joystick_panel.activeSelf || menu.SettingPanel.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void SharingSendsTheLinkAndTheScreenshot()
    {
        Host host = Play.Menu();
        // shareText must start exactly one plain-text intent whose text holds a store details link
        // and whose subject is not empty.
        host.Run("call ShareApp.shareText");
        AndroidJavaObject text = AndroidJavaObject.startedIntents.Single();
        Assert.Equal("text/plain", text.type);
        Assert.Contains("details?id=", text.extras["android.intent.extra.TEXT"]);
        Assert.NotEmpty(text.extras["android.intent.extra.SUBJECT"]);

        // Deleting any earlier screenshot first proves that the file read below was written by
        // this share.
        string path = Application.persistentDataPath + "/Bayonet/GamePromo.png";
        if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
        ShareImage share = Play.Get<ShareImage>();
        share.takeScreenShotAndShare();
        // The promo overlay shows only while the capture is made and is hidden 0.1 s later.
        Assert.True(share.promos.activeSelf);
        host.Run("wait 0.1");
        Assert.False(share.promos.activeSelf);
        byte[] png = System.IO.File.ReadAllBytes(path);
        // The file must open with the PNG signature. Bytes 16 to 19 hold the IHDR width,
        // big-endian, so a 1080 wide screen gives 0, 0, 4, 56, since 4 × 256 + 56 = 1080.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(Screen.width, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        AndroidJavaObject image = AndroidJavaObject.startedIntents.Last();
        Assert.Equal("image/png", image.type);
        Assert.Equal("file://" + path, image.extras["android.intent.extra.STREAM"]);
        Play.NoErrors();
    }
}
