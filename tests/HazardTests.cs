/*
 * Drives gameplay levels through Play and Host command strings, then checks how hazards act on the
 * drone: collision damage, the laser beam, guard sightings and patrols, the shrinking pyramid and
 * the mini camera toggle. Each test starts its own run with Play.Level and moves time forward with
 * wait, touch, stay and exit commands. It reads results back from DroneGameHandler's static state,
 * PlayerPrefs flags and scene objects. Every test ends with Play.NoErrors, so a run that logged an
 * engine error fails even when its other assertions held.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J33 to J37: collision damage, the laser, guards, the pyramid and the mini camera.</summary>
public class HazardTests
{
    /// <summary>
    /// Passes when the two points are under 0.01 units apart; on failure the message shows the
    /// actual point.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, actual.ToString()); }

    /// <summary>
    /// Reads the label through the handler's static instance, so it refers to whichever level is
    /// loaded when it is read.
    /// </summary>
    static Text Health { get { return DroneGameHandler._dronegameHandler.damage_text_per_; } }

    [Fact]
    public void CollisionsTakeFiveHealthASecondAndFailBelowOne()
    {
        Host host = Play.Level(4);
        // Two seconds at five a second takes health from 100 to 90, and the label shows it as a
        // percent.
        host.Run("touch Objective_ 2");
        Assert.Equal(90, DroneGameHandler.health_counter, 0);
        Assert.Equal("90%", Health.text);
        // 17.5 s more takes 87.5 and leaves 2.5, so the level must not have failed yet.
        host.Run("touch Objective_ 17.5");
        Assert.Equal(0, PlayerPrefs.GetInt("Level_Failed"));
        // The last 0.5 s reaches zero; the label pads to two digits, giving 00%.
        host.Run("touch Objective_ 0.5");
        Assert.Equal("00%", Health.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level_Failed"));
        Play.NoErrors();
    }

    [Fact]
    public void LaserBeamEndsAtWhatItHitsAndBurnsTheDroneOnce()
    {
        Host host = Play.Level(23);
        LineRenderer beam = Play.Obj("Laser").GetComponent<LineRenderer>();
        // With nothing in its path the beam runs from its origin out to 5000 along x.
        Near(new Vector3(0, 5, 50), beam.GetPosition(0));
        Near(new Vector3(5000, 5, 50), beam.GetPosition(1));

        // With the drone at x = 10 the beam stops one unit short, at 9, and a second later a
        // single burn has taken 30 rather than 30 per frame.
        host.Run("pos 10 5 50");
        host.Run("wait 1");
        Near(new Vector3(9, 5, 50), beam.GetPosition(1));
        Assert.Equal(70, DroneGameHandler.health_counter, 0);
        Assert.Equal("70%", Health.text);
        // Staying in the beam's own trigger must show exactly one active angry face and switch to
        // the catch camera.
        host.Run("stay laser_beam 0.1");
        Assert.Single(Engine.SceneObjects, o => o.name == "Angry_face(Clone)" && o.activeInHierarchy);
        Assert.True(DroneGameHandler._dronegameHandler.cam.activeSelf);
        // About 2.3 s later the level fails and health reads zero; the further second checks that
        // the flag stays at 1.
        host.Run("wait 2.3");
        Assert.Equal(1, PlayerPrefs.GetInt("Level_Failed"));
        Assert.Equal("00%", Health.text);
        host.Run("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Level_Failed"));
        Play.NoErrors();
    }

    [Theory]
    [InlineData("vision")]
    [InlineData("guard")]
    public void GuardsCatchTheDroneAndFailTheLevel(string seen)
    {
        Host host = Play.Level(21);
        GameObject guard = Play.Obj("guard");
        Quaternion before = guard.transform.rotation;
        // The drone stays 0.1 s in the named trigger, either the vision object or the guard
        // itself, and both must count as caught.
        host.Run("stay " + seen + " 0.1");
        DroneGameHandler drone = DroneGameHandler._dronegameHandler;
        Assert.True(guard.GetComponent<Animator>().GetBool("islook"));
        // Only the vision cone turns the guard's body; both play its look animation unscaled.
        Assert.Equal(seen == "vision", before.y != guard.transform.rotation.y);
        Assert.Equal(AnimatorUpdateMode.UnscaledTime, guard.GetComponent<Animator>().updateMode);
        Assert.True(Play.Active("Angry_face(Clone)"));
        Assert.True(drone.cam.activeSelf);
        // Being caught swaps the main camera for the catch camera and freezes the drone: its
        // movement script is off and every rigidbody axis is locked.
        Assert.False(drone._MainCamera.activeSelf);
        Assert.False(Host.Drone.GetComponent<DroneMovement>().enabled);
        Assert.Equal(RigidbodyConstraints.FreezeAll, Host.Drone.GetComponent<Rigidbody>().constraints);
        Assert.Equal(1, PlayerPrefs.GetInt("Level_Failed"));
        host.Run("wait 1.5");
        // After 1.5 s the catch camera has zoomed to a 20 degree field of view.
        Assert.Equal(20, drone.cam.GetComponent<Camera>().fieldOfView);
        Play.NoErrors();
    }

    [Fact]
    public void GuardWalksStopsAndTurnsInALoop()
    {
        Host host = Play.Level(21);
        Animator guard = Play.Obj("guard").GetComponent<Animator>();
        // Waits add up from the moment the brief closes: walking by 5 s, standing still by 8 s,
        // turning by 15 s and walking again by 20 s, so the cycle repeats.
        host.Run("wait 5");
        Assert.True(guard.GetBool("walk"));
        host.Run("wait 3");
        Assert.False(guard.GetBool("walk") || guard.GetBool("turn"));
        host.Run("wait 7");
        Assert.True(guard.GetBool("turn") && !guard.GetBool("walk"));
        host.Run("wait 5");
        Assert.True(guard.GetBool("walk"));
        Play.NoErrors();
    }

    [Fact]
    public void PyramidShrinksWhileSomethingStaysAndGrowsBack()
    {
        Host host = Play.Level(31);
        Transform pyramid = Play.Obj("pyramid").transform;
        // One second of contact takes the z scale from 1 to about 0.8; five more would pass 0.1,
        // where it stops. Vector3 == compares within a small tolerance, so that floor is checked
        // this way.
        host.Run("stay pyramid 1");
        Assert.Equal(0.8f, pyramid.localScale.z, 2);
        host.Run("stay pyramid 5");
        Assert.True(pyramid.localScale == new Vector3(0.1f, 0.1f, 0.1f));
        // After the drone leaves, the pyramid regrows at the same rate: 0.1 plus two seconds'
        // worth gives about 0.5, and three more seconds cap it at one.
        host.Run("exit pyramid");
        host.Run("wait 2");
        Assert.Equal(0.5f, pyramid.localScale.z, 1);
        host.Run("wait 3");
        Assert.True(pyramid.localScale == Vector3.one);
        Play.NoErrors();
    }

    [Fact]
    public void MiniCameraButtonFlipsItsState()
    {
        Host host = Play.Level(1);
        Animator mini = Play.Get<miniCamScript>().GetComponent<Animator>();
        // Each call flips the animator's ispress flag.
        host.Run("call miniCamScript.MiniCam");
        Assert.True(mini.GetBool("ispress"));
        host.Run("call miniCamScript.MiniCam");
        Assert.False(mini.GetBool("ispress"));
        Play.NoErrors();
    }
}
