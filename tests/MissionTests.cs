/*
 * Plays each level's stages in order and checks the mission flow: the first-visit tours, the arrow
 * pointing at each current target, progress sliders that fill while the drone stays in a zone and
 * reset when it leaves, and the complete panel. Stage starts a run and, on a first visit, lets the
 * tour finish. Script finds the drone's active level script by its type name, and Field reads that
 * script's public fields by reflection, so Aims and Bar can reach the arrow, sliders and cameras
 * whichever script a level uses. Done waits out the finishing delay, then checks the completion
 * flag and the panel.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J19 to J32: each level script through its stages, from the first visit's tour to the
/// complete panel, with the arrow on the current target.</summary>
public class MissionTests
{
    /// <summary>Plays the level; on a first visit the environment's tour runs first, once.</summary>
    static Host Stage(int level, bool firstVisit = false)
    {
        // On a first visit, toured and briefClosed are both false, so the tour runs and the brief
        // stays open.
        Host host = Play.Level(level, 0, !firstVisit, !firstVisit);
        if (firstVisit)
        {
            // Level scripts name their tour camera array either CC_camera or cams. Field returns
            // null for a missing name, so the ?? falls through to the other.
            GameObject[] cams = (GameObject[])(Field("CC_camera") ?? Field("cams"));
            Assert.True(cams[0].activeSelf);
            Assert.False(Play.Game.Information_panel.activeSelf);
            // 17.6 s lets the tour end: the third camera is off and the seen flag is saved. Its
            // key is built from the script's type name, so level3 becomes Level3_Scene.
            host.Run("wait 17.6");
            Assert.False(cams[2].activeSelf);
            Assert.True(PlayerPrefs.GetInt(Script().GetType().Name.Replace("level", "Level") + "_Scene") == 1);
            // The brief is closed here by hand, which Play.Level does itself on later visits.
            host.Run("call GameHandler.OnCancel_info");
        }
        return host;
    }

    static MonoBehaviour Script()
    {
        // Single needs exactly one enabled child behaviour whose type name starts with level in
        // any case, and throws when it finds none or several.
        return Host.Drone.GetComponentsInChildren<MonoBehaviour>().Single(m => m.enabled && m.GetType().Name.ToLower().StartsWith("level"));
    }

    static object Field(string name)
    {
        // GetField called with only a name finds public fields only; each call looks the script up
        // again.
        var f = Script().GetType().GetField(name);
        return f == null ? null : f.GetValue(Script());
    }

    static void Aims(string target)
    {
        Transform arrow = ((GameObject)Field("Arrow")).transform;
        Vector3 to = (Play.Obj(target).transform.position - arrow.position).normalized;
        // The arrow's forward vector must lie within 0.01 of the unit direction to the target.
        Assert.True((arrow.forward - to).magnitude < 0.01f, "the arrow points away from " + target);
    }

    static Slider Bar(string field) { return ((GameObject)Field(field)).GetComponent<Slider>(); }

    static void NotDone() { Assert.Equal(0, PlayerPrefs.GetInt("Level_Complete")); }

    static void Done(Host host, float seconds = 3.2f)
    {
        // The wait is formatted culture-invariant so that 3.2 never becomes 3,2 in the command.
        host.Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));
        Assert.Equal(1, PlayerPrefs.GetInt("Level_Complete"));
        Assert.True(Play.Game.LevelCompletePanel.activeSelf);
        Play.NoErrors();
    }

    /// <summary>A first stage that ends at the objective, on the environment's first visit.</summary>
    static void ObjectiveStage(int level, string contact)
    {
        Host host = Stage(level, true);
        Aims("Objective_");
        // stay needs a duration and enter takes none, so a stay contact gives stay Objective_ 0.1.
        host.Run(contact + " Objective_" + (contact == "stay" ? " 0.1" : ""));
        Done(host);
    }

    /// <summary>A last stage that starts with the task done and ends at the exit.</summary>
    static void ExitStage(int level, string contact = "enter")
    {
        Host host = Stage(level);
        Aims("FinalPos");
        host.Run(contact + " FinalPos" + (contact == "stay" ? " 0.1" : ""));
        Done(host);
    }

    [Fact]
    public void Level1ObjectiveListeningAndExit()
    {
        ObjectiveStage(1, "enter");

        Host host = Stage(2);
        Aims("Target (1)");
        host.Run("enter listen");
        // Entering the listening zone freezes the drone in place.
        Assert.Equal(RigidbodyConstraints.FreezeAll, Host.Drone.GetComponent<Rigidbody>().constraints);
        host.Run("stay listen 10");
        // Ten seconds fills half the bar, so a full listen takes 20 s; leaving empties the bar and
        // frees the drone.
        Assert.Equal(0.5f, Bar("slider").value, 1);
        host.Run("exit listen");
        Assert.Equal(0, Bar("slider").value);
        Assert.True(Host.Drone.GetComponent<DroneMovement>().enabled);
        host.Run("enter listen");
        // After the reset, a fresh 19.9 s is still short; one more second completes the listen and
        // hides the zone.
        host.Run("stay listen 19.9");
        NotDone();
        host.Run("stay listen 1");
        Assert.False(Play.Active("listen"));
        Done(host);

        host = Stage(3);
        Aims("FinalPos");
        // In stage 3 the objective no longer counts; only the exit finishes the stage.
        host.Run("enter Objective_");
        NotDone();
        host.Run("enter FinalPos");
        Done(host);
    }

    [Fact]
    public void Level2ObjectiveBriefcaseAndExit()
    {
        ObjectiveStage(4, "enter");

        Host host = Stage(5);
        Aims("brifcase");
        host.Run("enter brifcase");
        // Picking up the briefcase alone completes the stage; the arrow turns to the exit, but the
        // exit need not be reached.
        Aims("FinalPos");
        Done(host);

        ExitStage(6);
    }

    [Fact]
    public void Level3ObjectiveBombAndExit()
    {
        ObjectiveStage(7, "enter");

        Host host = Stage(8);
        Aims("BombDumy");
        host.Run("enter BombDumy");
        // Staying 3 s and then leaving resets the bar, and reaching the exit before the bomb is
        // set does not finish the stage; a full 5.1 s stay does.
        host.Run("stay BombDumy 3");
        host.Run("exit BombDumy");
        Assert.Equal(0, Bar("slider").value);
        host.Run("enter FinalPos");
        NotDone();
        host.Run("enter BombDumy");
        host.Run("stay BombDumy 5.1");
        Aims("FinalPos");
        Done(host);

        ExitStage(9);
    }

    [Fact]
    public void Level4ObjectiveVirusCaseAndExit()
    {
        ObjectiveStage(10, "enter");

        Host host = Stage(11);
        Aims("rocket_case");
        host.Run("enter rocket_case");
        Done(host);

        ExitStage(12);
    }

    [Fact]
    public void Level5ObjectivePoisonSceneAndExit()
    {
        // The cooler is no task before stage 14.
        Host host = Stage(13);
        host.Run("stay Water_Cooler 5.1");
        Assert.Equal(0, Bar("poisonSlider").value);
        // A new first-visit run of the same stage then completes at the objective.
        ObjectiveStage(13, "stay");

        host = Stage(14);
        Aims("Water_Cooler");
        // A 2 s stay followed by leaving resets poisonSlider. A 5.1 s stay switches to target_Cam,
        // and the complete flag arrives between 17.5 and 21.5 s later.
        host.Run("stay Water_Cooler 2");
        host.Run("exit Water_Cooler");
        Assert.Equal(0, Bar("poisonSlider").value);
        host.Run("stay Water_Cooler 5.1");
        Assert.True(((GameObject)Field("target_Cam")).activeSelf);
        host.Run("wait 17.5");
        NotDone();
        Done(host, 4);

        ExitStage(15, "stay");
    }

    [Fact]
    public void Level6ObjectivePipesFinalViewAndExit()
    {
        ObjectiveStage(16, "stay");

        Host host = Stage(17);
        Aims("handle_one_");
        // Finishing the first handle hides it and shows a Handle(Clone) in its place, and the
        // arrow turns to the second handle.
        host.Run("stay handle_one_ 5.1");
        Assert.False(Play.Active("handle_one_"));
        Assert.True(Play.Active("Handle(Clone)"));
        Aims("handle_two_");
        host.Run("stay handle_two_ 2");
        host.Run("exit handle_two_");
        Assert.Equal(0, Bar("SliderHandler").value);
        host.Run("stay handle_two_ 5.1");
        // The second handle starts the final camera view, and completion follows between 11.5 and
        // 15.5 s later.
        Assert.True(((GameObject[])Field("FinalCameres"))[0].activeSelf);
        host.Run("wait 11.5");
        NotDone();
        Done(host, 4);

        ExitStage(18, "stay");
    }

    [Fact]
    public void Level7ListeningAndExit()
    {
        Host host = Stage(19, true);
        Aims("Target");
        host.Run("enter portelButton");
        // WorkButton shows only while the drone is inside portelButton.
        Assert.True(((GameObject)Field("WorkButton")).activeSelf);
        host.Run("exit portelButton");
        Assert.False(((GameObject)Field("WorkButton")).activeSelf);
        host.Run("enter listen_two");
        // listen_two follows the same 20 s rule: 19.9 s is short, and one more second completes
        // it.
        host.Run("stay listen_two 19.9");
        NotDone();
        host.Run("stay listen_two 1");
        Done(host);

        ExitStage(20);
    }

    [Fact]
    public void Level9ComputerAndWaterCooler()
    {
        Host host = Stage(21, true);
        Aims("Computer_Laptop");
        host.Run("stay Computer_Laptop 5.1");
        Done(host);

        host = Stage(22);
        Aims("Water_Cooler");
        host.Run("stay Water_Cooler 5.1");
        // A 5.1 s stay at the cooler opens DieEnemyCamera; completion lands between 13.5 and 17.5
        // s later.
        Assert.True(((GameObject)Field("DieEnemyCamera")).activeSelf);
        host.Run("wait 13.5");
        NotDone();
        Done(host, 4);
    }

    [Fact]
    public void Level10BriefcaseAndExit()
    {
        Host host = Stage(23, true);
        Aims("brifcase");
        host.Run("enter brifcase");
        Aims("FinalPos");
        Done(host);

        ExitStage(24);
    }

    [Fact]
    public void Level11BombPlantAndExit()
    {
        Host host = Stage(25, true);
        Aims("bomb");
        // Taking the bomb turns the arrow to BombDumy and completes stage 25 without planting.
        host.Run("enter bomb");
        Aims("BombDumy");
        Done(host);

        host = Stage(26);
        Aims("BombDumy");
        host.Run("enter BombDumy");
        // Stage 26 does the planting: a 2 s stay and leaving resets the bar, and a 5.1 s stay
        // completes the stage.
        host.Run("stay BombDumy 2");
        host.Run("exit BombDumy");
        Assert.Equal(0, Bar("slider").value);
        host.Run("enter BombDumy");
        host.Run("stay BombDumy 5.1");
        Done(host);

        ExitStage(27);
    }

    [Theory]
    [InlineData(28, "videoMake")]
    [InlineData(29, "videomaker_two")]
    [InlineData(30, "videomaker_three")]
    public void Level12To14Recording(int level, string zone)
    {
        Host host = Stage(level, true);
        Aims(zone);
        host.Run("enter " + zone);
        // Each recording zone fills like listening: 10 s and then leaving resets it, 19.9 s is
        // short, and one more second fills it.
        host.Run("stay " + zone + " 10");
        host.Run("exit " + zone);
        Assert.Equal(0, Bar("slider").value);
        host.Run("enter " + zone);
        host.Run("stay " + zone + " 19.9");
        NotDone();
        host.Run("stay " + zone + " 1");
        // Filled: the drone flies on to the exit, with its pause button back and hazards on again.
        Aims("FinalPos");
        NotDone();
        Assert.True(Play.Game.Pause_btn.activeSelf);
        Assert.False(GameHandler.isDroneStop);
        Assert.True(Host.Drone.GetComponent<DroneMovement>().enabled);
        host.Run("enter FinalPos");
        Done(host);
    }

    [Fact]
    public void Level15BombPlantAndExit()
    {
        Host host = Stage(31, true);
        Aims("bomb_three");
        host.Run("enter bomb_three");
        Aims("bomb_dummy_three");
        // Level 15 keeps pickup, plant and exit in a single stage, and the exit counts only after
        // a 5.1 s plant.
        host.Run("enter bomb_dummy_three");
        host.Run("stay bomb_dummy_three 2");
        host.Run("exit bomb_dummy_three");
        Assert.Equal(0, Bar("slider").value);
        host.Run("enter FinalPos");
        NotDone();
        host.Run("enter bomb_dummy_three");
        host.Run("stay bomb_dummy_three 5.1");
        Aims("FinalPos");
        NotDone();
        host.Run("enter FinalPos");
        Done(host);
    }
}
