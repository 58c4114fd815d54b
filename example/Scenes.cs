/*
 * Builds each scene in code. Register pairs each scene name with a builder, and a builder creates
 * named GameObjects, adds the game's components and hands their public fields the objects they
 * would reference. Fill sets fields from a given dictionary and makes placeholder objects for the
 * rest, so most reference fields a builder leaves out still point at something. Gameplay makes
 * four drones that carry every level script. Share fills a component on the first drone and copies
 * its field values to the others, so all four reference the same objects. Register has to run
 * before Engine.Load asks for a scene.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the game's four scene files would hold: blank placeholder objects, the game's components
/// on them and the references their fields are handed. One builder per scene name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The first scene Host loads; the other scene names are written where they are registered.
    /// </summary>
    public const string Splash = "Splash";

    public static void Register()
    {
        Engine.RegisterScene(Splash, BuildSplash);
        Engine.RegisterScene("MainMenu", BuildMenu);
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene("Gameplay", BuildGameplay);
    }

    // ---- placeholders -------------------------------------------------------------------------

    static GameObject Make(string name, Transform parent, bool active = true, string tag = "Untagged")
    {
        // Tag and parent are set before SetActive, so an object made inactive is already in place
        // under its parent. A null parent leaves it at the root.
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.SetParent(parent);
        o.SetActive(active);
        return o;
    }

    /// <summary>An object the drone can touch: it has a box collider.</summary>
    static GameObject Solid(string name, Transform parent, string tag, Vector3 position)
    {
        // The object is always active, and its box collider is what Host's contact commands
        // require to be present and enabled.
        GameObject o = Make(name, parent, true, tag);
        o.AddComponent<BoxCollider>();
        o.transform.position = position;
        return o;
    }

    static T With<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        // A new object with the given name whose only added component is T.
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Hands each public field of the component what the scene would: the given value, or else a
    /// blank placeholder named after the field (under parent) with the component its type or name
    /// asks for. Arrays not given get three entries.
    /// </summary>
    static void Fill(object target, Transform parent, Dictionary<string, object> given = null)
    {
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value;
            // A given value always wins, even over a field the component already set.
            if (given != null && given.TryGetValue(f.Name, out value))
            {
                f.SetValue(target, value);
            }
            else if (f.GetValue(target) == null)
            {
                // Only fields that are still null are filled. A value-type field is boxed and
                // never null, so floats and ints keep their own values, and so does any reference
                // the component set itself.
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    // For example, a Button[] field named buttons gets three new objects, "buttons
                    // 0" to "buttons 2", each with a Button.
                    Array a = Array.CreateInstance(t.GetElementType(), 3);
                    for (int i = 0; i < 3; i++)
                    {
                        a.SetValue(Placeholder(t.GetElementType(), f.Name + " " + i, parent), i);
                    }
                    f.SetValue(target, a);
                }
                else
                {
                    // Placeholder returns null for a type it doesn't know, such as string, so such
                    // a field stays null.
                    f.SetValue(target, Placeholder(t, f.Name, parent));
                }
            }
        }
    }

    static object Placeholder(Type t, string name, Transform parent)
    {
        if (t == typeof(GameObject))
        {
            GameObject o = Make(name, parent);
            // Lower-cased so the match ignores case: a field named miniCam gets a Camera, and one
            // named volumeSlider gets a Slider.
            string n = name.ToLowerInvariant();
            if (n.Contains("slider")) o.AddComponent<Slider>();
            if (n.Contains("cam")) o.AddComponent<Camera>();
            return o;
        }
        if (typeof(Component).IsAssignableFrom(t))
        {
            GameObject o = Make(name, parent);
            // A Transform can't be added, so the new object's own transform is used.
            return t == typeof(Transform) ? o.transform : o.AddComponent(t);
        }
        if (t == typeof(Sprite)) return new Sprite { name = name };
        if (t == typeof(Material)) return new Material { name = name };
        return null;
    }

    /// <summary>
    /// Calls make with each index from 0 to count - 1, so names and positions can be worked out
    /// from the index.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make)
    {
        T[] a = new T[count];
        for (int i = 0; i < count; i++)
        {
            a[i] = make(i);
        }
        return a;
    }

    // ---- scenes -------------------------------------------------------------------------------

    static void BuildSplash()
    {
        // The splash object is made without Fill, so its fields keep the component's own values.
        With<firstloading>("firstloading", null);
    }

    static void BuildLoading()
    {
        Transform canvas = Make("Canvas", null).transform;
        loadingScript loading = With<loadingScript>("loadingScript", null);
        // Placeholders for loadingScript's unset fields go under Canvas.
        Fill(loading, canvas);
    }

    static void BuildMenu()
    {
        Transform canvas = Make("Canvas", null).transform;
        MenuHandler menu = With<MenuHandler>("MenuHandler", null);

        // Only the main menu panel starts active; the level, shop and setting panels start hidden.
        GameObject menuPanel = Make("MenuPanel", canvas);
        GameObject levelPanel = Make("LevelSelectionPanel", canvas, false);
        GameObject shop = Make("shopPanel", canvas, false);
        GameObject setting = Make("SettingPanel", canvas, false);
        // The slider starts at 1, which matches the full volume Host sets on AudioListener.
        Slider volume = With<Slider>("valume_handler_slider", setting.transform);
        volume.value = 1;

        // Makes 31 level buttons, Level 1 to Level 31, placed 100 apart on x so that Level 31 sits
        // at 3000, and all start non-interactable.
        Button[] levels = Many(31, i =>
        {
            GameObject b = Make("Level " + (i + 1), levelPanel.transform);
            b.transform.position = new Vector3(i * 100, 0, 0);
            b.AddComponent<Image>();
            b.AddComponent<RectTransform>();
            Button button = b.AddComponent<Button>();
            button.interactable = false;
            return button;
        });
        GameObject notLock = Make("NotLock", levelPanel.transform);
        notLock.AddComponent<RectTransform>();

        GameObject drone = Make("Drone", null);
        // Four shop drones under the Drone object, each with an Animator and a Spin.
        GameObject[] drones = Many(4, i =>
        {
            GameObject d = Make("Shop drone " + i, drone.transform);
            d.AddComponent<Animator>();
            d.AddComponent<Spin>();
            return d;
        });

        // MenuHandler fields not in this dictionary get placeholders under the canvas.
        Fill(menu, canvas, new Dictionary<string, object>
        {
            { "MenuPanel", menuPanel }, { "LevelSelectionPanel", levelPanel }, { "shopPanel", shop },
            { "SettingPanel", setting }, { "valume_handler_slider", volume },
            { "level_btn", levels }, { "NotLock", notLock },
            { "lockLevel", Many(31, i => Make("Lock " + (i + 1), levels[i].transform)) },
            { "levelBtnSprite", Many(2, i => new Sprite { name = "level sprite " + i }) },
            { "unlockLevelPanel", Make("unlockLevelPanel", levelPanel.transform, false) },
            { "not_enought", Make("not_enought", levelPanel.transform, false) },
            { "Drone", drone }, { "drones", drones },
            { "selectedDronePos", Many(4, i => { Transform t = Make("Drone slot " + i, null).transform; t.position = new Vector3(i * 5, 0, 0); return t; }) },
            { "droneSelectionBtn", Many(2, i => Make(i == 0 ? "RightArrow" : "LeftArrow", shop.transform)) },
            { "_buyBtn", Make("_buyBtn", shop.transform) },
            { "purchaseObj", Make("purchaseObj", shop.transform) },
            { "purchase_text", With<Text>("purchase_text", shop.transform) },
            { "LockImage", Make("LockImage", shop.transform) },
            { "Not_enough_money", Make("Not_enough_money", shop.transform, false) },
            { "_graphics_selected_btn", Many(2, i => With<Button>("graphics button " + i, setting.transform)) },
            { "graphicsBtn", Many(2, i => Make("graphics mark " + i, setting.transform)) },
            { "control_btn", Many(4, i => With<Button>("control button " + i, setting.transform)) },
            { "Control_Text", With<Text>("Control_Text", setting.transform) },
            { "check_joystick_panel", Make("check_joystick_panel", canvas, false) },
            { "IAPpanel", Make("IAPpanel", canvas, false) },
            { "MoreGamePanel", Make("MoreGamePanel", canvas, false) },
            { "QuitPanel", Make("QuitPanel", canvas, false) },
        });

        // These are made outside Fill, so their components keep their own field values; ShareImage
        // only gets promos, a hidden object under the canvas.
        With<swipTesting>("swipTesting", null);
        With<ShareApp>("ShareApp", menuPanel.transform);
        ShareImage share = With<ShareImage>("ShareImage", menuPanel.transform);
        share.promos = Make("promos", canvas, false);
    }

    static void BuildGameplay()
    {
        Transform canvas = Make("Canvas", null).transform;
        // Prefabs is inactive, so Angry_face and Handle under it are inactive in the hierarchy and
        // GameObject.Find can't see them. They reach the scripts only through fields.
        GameObject prefabs = Make("Prefabs", null, false);
        GameObject angryFace = Make("Angry_face", prefabs.transform);
        GameObject handle = Make("Handle", prefabs.transform);

        GameHandler game = With<GameHandler>("GameHandler", null);

        // Start points for 31 levels: Pos n sits at (0, 5, -9 - n), turned 10(n - 1) degrees about
        // y. For example, Pos 3 is at (0, 5, -12), turned 20.
        Transform[] poses = Many(31, i =>
        {
            Transform t = Make("Pos " + (i + 1), null).transform;
            t.position = new Vector3(0, 5, -10 - i);
            t.rotation = Quaternion.Euler(0, i * 10, 0);
            return t;
        });

        GameObject[] drones = Many(4, i =>
        {
            // Tagged Player but inactive, so Host finds no drone until the game activates one.
            GameObject d = Make("Drone " + (i + 1), null, false, "Player");
            d.AddComponent<Rigidbody>();
            d.AddComponent<AudioSource>();
            d.AddComponent<BoxCollider>();
            d.AddComponent<DroneMovement>();
            d.AddComponent<DroneGameHandler>();
            // Every entry of LevelScripts is added disabled, so each drone carries all fifteen
            // level scripts.
            foreach (Type level in LevelScripts)
            {
                ((Behaviour)d.AddComponent(level)).enabled = false;
            }
            // A child trigger target 2 units on a side, tagged laserCollider and itself active.
            GameObject laserCollider = Make("laserCollider", d.transform, true, "laserCollider");
            laserCollider.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            return d;
        });

        GameObject healthBar = Make("health_bar", canvas, false);
        GameObject timerBar = Make("timer_bar", canvas, false);
        GameObject completePanel = Make("LevelCompletePanel", canvas, false);
        GameObject infoPanel = Make("Information_panel", canvas, false);
        GameObject objectives = Make("ObjectivesPanel", canvas, false);
        // The fade panel starts active and has an Image.
        GameObject fade = Make("FaddedPanel", canvas);
        fade.AddComponent<Image>();
        GameObject setting = Make("SettingPanel", canvas, false);
        Slider volume = With<Slider>("valume_handler_slider", setting.transform);
        volume.value = 1;

        // Fourteen hidden environments, Level1 environment to Level14 environment, handed to
        // GameHandler as Levels.
        GameObject[] levels = Many(14, i => Make("Level" + (i + 1) + " environment", null, false));

        Fill(game, canvas, new Dictionary<string, object>
        {
            { "Levels", levels }, { "Drones", drones }, { "DronesPos", poses },
            { "health_bar", healthBar }, { "timer_bar", timerBar },
            { "_timer_text", With<Text>("_timer_text", timerBar.transform) },
            { "LevelCompletePanel", completePanel },
            { "timerCal", With<Text>("timerCal", completePanel.transform) },
            { "healthCal", With<Text>("healthCal", completePanel.transform) },
            { "TotalCal", With<Text>("TotalCal", completePanel.transform) },
            { "Information_panel", infoPanel }, { "info_text", With<Text>("info_text", infoPanel.transform) },
            { "ObjectivesPanel", objectives }, { "ObjText", With<Text>("ObjText", objectives.transform) },
            { "FaddedPanel", fade }, { "SettingPanel", setting }, { "valume_handler_slider", volume },
            { "_graphics_selected_btn", Many(2, i => With<Button>("graphics button " + i, setting.transform)) },
            { "graphicsBtn", Many(2, i => Make("graphics mark " + i, setting.transform)) },
            { "control_btn", Many(4, i => With<Button>("control button " + i, setting.transform)) },
            { "Controls", Many(5, i => Make("control layout " + i, canvas)) },
            { "DroneControl_Canvas", Make("DroneControl_Canvas", canvas, false) },
            { "PausePanel", Make("PausePanel", canvas, false) },
            { "Level_com_show", Make("Level_com_show", canvas, false) },
            { "Levelfaildpanel", Make("Levelfaildpanel", canvas, false) },
            { "Level_failed_show", Make("Level_failed_show", canvas, false) },
            { "check_joystick_panel", Make("check_joystick_panel", canvas, false) },
            { "IAPPanel", Make("IAPPanel", canvas, false) },
            { "UperBar", Make("UperBar", canvas, false) },
            { "Pause_btn", Make("Pause_btn", canvas, false) },
        });

        // Objects for DroneGameHandler that all four drones share; the guard camera starts hidden
        // and the main camera active.
        Dictionary<string, object> hud = new Dictionary<string, object>
        {
            { "Angry_face", angryFace },
            { "damage_text_per_", With<Text>("damage_text_per_", healthBar.transform) },
            { "cam", With<Camera>("GuardCamera", null, false).gameObject },
            { "_MainCamera", With<Camera>("Main Camera", null).gameObject },
        };
        Share<DroneGameHandler>(drones, canvas, hud);

        // MiniCam sits under the canvas with an Animator and its script, and is not filled, so its
        // fields keep their own values.
        GameObject miniCam = Make("MiniCam", canvas);
        miniCam.AddComponent<Animator>();
        miniCam.AddComponent<miniCamScript>();

        // Environment e takes LevelScripts[e], so Levels[7], named Level8 environment, is driven
        // by Level9.
        for (int e = 0; e < levels.Length; e++)
        {
            Environment(e, levels[e].transform, drones, handle);
        }
    }

    /// <summary>The level script of each environment, Levels[0] to Levels[13]; Level8 is held by the
    /// drone prefab too, though no level enables it.</summary>
    static readonly Type[] LevelScripts =
    {
        typeof(Level1), typeof(Level2), typeof(Level3), typeof(Level4), typeof(Level5), typeof(Level6),
        typeof(Level7), typeof(Level9), typeof(level10), typeof(Level11), typeof(level12), typeof(Level13),
        typeof(Level14), typeof(Level15), typeof(Level8),
    };

    /// <summary>Fills the component on the first drone, and hands the other drones the same objects.</summary>
    static void Share<T>(GameObject[] drones, Transform parent, Dictionary<string, object> given) where T : Component
    {
        Share(typeof(T), drones, parent, given);
    }

    static void Share(Type type, GameObject[] drones, Transform parent, Dictionary<string, object> given)
    {
        // The first drone's component is filled, and then every drone, the first included, gets
        // each public field value copied from it. All four therefore point at the same objects and
        // hold the same numbers. Each drone must already carry the component.
        Component first = drones[0].GetComponent(type);
        Fill(first, parent, given);
        foreach (GameObject d in drones)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                f.SetValue(d.GetComponent(type), f.GetValue(first));
            }
        }
    }

    static GameObject Guard(Transform env, Vector3 position)
    {
        // A solid guard tagged guard with an Animator and its script, plus a child vision box 3
        // units further along z.
        GameObject guard = Solid("guard", env, "guard", position);
        guard.AddComponent<Animator>();
        guard.AddComponent<guard_one_Script>();
        Solid("vision", guard.transform, "vision", position + new Vector3(0, 0, 3));
        return guard;
    }

    /// <summary>The named and tagged objects that the environment's level script looks up.</summary>
    static void Environment(int e, Transform env, GameObject[] drones, GameObject handle)
    {
        // Key objects line up along x: FinalPos at 100, then objects at 110, 120, 130 and 140 for
        // step 1 to step 4.
        Vector3 at = new Vector3(100, 5, 0);
        Vector3 step = new Vector3(10, 0, 0);
        GameObject final = Solid("FinalPos", env, "completePoint", at);
        // Every level script is handed FinalPos as FinalPoint.
        Dictionary<string, object> given = new Dictionary<string, object> { { "FinalPoint", final } };

        switch (e)
        {
            case 0:
                // Target is the Objective_ box; Target (1) has no collider and is only placed.
                given["Target"] = Solid("Objective_", env, "Untagged", at + step);
                // Finalpoint, with this casing, is a separate field from FinalPoint, and it gets
                // the same object.
                given["Finalpoint"] = final;
                Make("Target (1)", env).transform.position = at + step * 4;
                Solid("TargetBox", env, "Untagged", at + step * 2);
                Solid("listen", env, "listen", at + step * 3);
                break;
            case 1:
                // Objective_ is made, but Target is the brifcase object one step further on.
                Solid("Objective_", env, "Untagged", at + step);
                given["Target"] = Solid("brifcase", env, "brifcase", at + step * 2);
                given["Finalpoint"] = final;
                break;
            case 2:
                given["Target"] = Solid("Objective_", env, "Untagged", at + step);
                given["DummyBomb"] = Solid("BombDumy", env, "bomb", at + step * 2);
                break;
            case 3:
                given["Target"] = Solid("Objective_", env, "Untagged", at + step);
                Solid("rocket_case", env, "virusCase", at + step * 2);
                break;
            case 4:
                given["Target"] = Solid("Objective_", env, "Untagged", at + step);
                Solid("Water_Cooler", env, "watercooler", at + step * 2);
                break;
            case 5:
                given["Target"] = Solid("Objective_", env, "Untagged", at + step);
                // Handle comes from the hidden Prefabs object, not from this environment.
                given["Handle"] = handle;
                Solid("handle_one_", env, "pipe", at + step * 2);
                Solid("handle_two_", env, "pipe", at + step * 3);
                Make("lighting", env);
                Make("lighting (1)", env);
                break;
            case 6:
                // This Target has no collider and is tagged target.
                GameObject target = Make("Target", env, true, "target");
                target.transform.position = at + step * 4;
                given["Target"] = target;
                given["targetBox"] = Solid("TargetBox", env, "Untagged", at + step);
                Solid("listen_two", env, "listen_two", at + step * 2);
                Solid("portelButton", env, "portelButton", at + step * 3);
                break;
            case 7:
                given["computer"] = Solid("Computer_Laptop", env, "computer", at + step);
                given["watercooler"] = Solid("Water_Cooler", env, "watercooler_two", at + step * 2);
                // enemies is handed a single guard object.
                given["enemies"] = Guard(env, at + step * 3);
                break;
            case 8:
                given["Target"] = Solid("brifcase", env, "brifcase_two", at + step);
                GameObject laser = Make("Laser", env);
                // The laser stands apart at (0, 5, 50), away from the row along x.
                laser.transform.position = new Vector3(0, 5, 50);
                laser.AddComponent<LineRenderer>();
                laser.AddComponent<Laser>();
                // The beam's trigger: holds the emitter, so the beam's own ray passes it.
                BoxCollider beam = Solid("laser_beam", laser.transform, "laser", laser.transform.position).GetComponent<BoxCollider>();
                // With its centre at 10 and a length of 22, the box runs from x -1 to 21 relative
                // to the laser.
                beam.center = new Vector3(10, 0, 0);
                beam.size = new Vector3(22, 1, 1);
                break;
            case 9:
                given["Target"] = Solid("bomb", env, "bomb_two", at + step);
                given["DummyBomb"] = Solid("BombDumy", env, "bomb_two_dummy", at + step * 2);
                break;
            case 10:
            case 11:
            case 12:
                // e values 10, 11 and 12 pick videoMake, videomaker_two and videomaker_three as
                // both the zone's name and its tag.
                string zone = new[] { "videoMake", "videomaker_two", "videomaker_three" }[e - 10];
                // supportCam is an active camera object inside the environment; the guard made
                // below is handed to no field.
                given["supportCam"] = With<Camera>("supportCam", env).gameObject;
                given["TargetBox"] = Solid(zone, env, zone, at + step);
                Guard(env, at + step * 2);
                break;
            case 13:
                given["supportCam"] = With<Camera>("supportCam", env).gameObject;
                given["Target"] = Solid("bomb_three", env, "bomb_three", at + step);
                Solid("bomb_dummy_three", env, "bomb_dummy_three", at + step * 2);
                GameObject pyramid = Make("pyramid", env);
                pyramid.transform.position = at + step * 3;
                pyramid.AddComponent<MeshCollider>();
                pyramid.AddComponent<peramidScale>();
                break;
        }
        // Fields of this environment's script that are not given get placeholders under the
        // environment, and every drone's copy of the script shares them.
        Share(LevelScripts[e], drones, env, given);
    }
}
