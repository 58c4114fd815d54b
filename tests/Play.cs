using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts runs through the example's host and reads the game's state.</summary>
static class Play
{
    /// <summary>A new run, past the splash, on the menu; prefs are set as a saved game would hold them,
    /// and setup runs before the first scene starts.</summary>
    public static Host Menu(Dictionary<string, int> saved = null, System.Action setup = null)
    {
        Host host = new Host();
        if (setup != null) setup();
        if (saved != null)
        {
            foreach (var p in saved) PlayerPrefs.SetInt(p.Key, p.Value);
        }
        host.Run("wait 2.1");
        Assert.Equal("MainMenu", Engine.SceneName);
        return host;
    }

    /// <summary>Plays a level from the menu with the given drone; toured skips the first-visit tours.</summary>
    public static Host Level(int level, int drone = 0, bool toured = true, bool briefClosed = true)
    {
        Host host = Menu();
        PlayerPrefs.SetInt("drone", drone);
        if (toured)
        {
            foreach (int n in new[] { 1, 2, 3, 4, 5, 6, 7, 9, 10, 11, 12, 13, 14, 15 }) PlayerPrefs.SetInt("Level" + n + "_Scene", 1);
        }
        host.Run("call MenuHandler.OnLevel " + level);
        host.Run("wait 0.5");
        Assert.Equal("Gameplay", Engine.SceneName);
        if (briefClosed)
        {
            host.Run("wait 1.1");
            host.Run("call GameHandler.OnCancel_info");
        }
        return host;
    }

    public static T Get<T>() where T : Component { return Host.Find<T>(); }

    public static GameObject Obj(string name) { return Engine.SceneObjects.First(o => o.name == name); }

    public static bool Active(string name) { return Engine.SceneObjects.Any(o => o.name == name && o.activeInHierarchy); }

    public static string Text(string name) { return Obj(name).GetComponent<UnityEngine.UI.Text>().text; }

    public static GameHandler Game { get { return Get<GameHandler>(); } }

    public static MenuHandler MenuScript { get { return Get<MenuHandler>(); } }

    public static void NoErrors() { Assert.Empty(Engine.errors); }
}
