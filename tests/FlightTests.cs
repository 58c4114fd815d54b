using UnityEngine;
using Xunit;

/// <summary>J18 and J38: the drone controllers on an object the test makes, in the splash scene.</summary>
public class FlightTests
{
    [Fact]
    public void DroneMovementFliesWithTheInputAndStaysWhileFrozen()
    {
        Host host = new Host();
        GameObject drone = new GameObject("test drone");
        Rigidbody body = drone.AddComponent<Rigidbody>();
        drone.AddComponent<DroneMovement>();
        Input.SetAxis("Vertical", 1);
        Input.SetButton("up", true);
        host.Frames(30);
        Vector3 moved = drone.transform.position;
        Assert.True(moved.z > 1 && moved.y > 1, moved.ToString());

        Input.SetAxis("Vertical", 0);
        Input.SetButton("up", false);
        Input.SetAxis("Mouse X", 1);
        float speed = body.velocity.magnitude;
        host.Frames(10);
        // With thrust released for ten frames, speed must fall below half its earlier value, while
        // Mouse X alone must yaw the drone so that its forward vector gains an x part.
        Assert.True(body.velocity.magnitude < speed / 2);
        Assert.True(drone.transform.forward.x != 0);

        // FreezeAll includes the three FreezePosition bits, so Rigidbody.Move zeroes each velocity
        // component before moving. The position must therefore stay exactly equal even with
        // Vertical held.
        body.constraints = RigidbodyConstraints.FreezeAll;
        Vector3 frozenAt = drone.transform.position;
        Input.SetAxis("Vertical", 1);
        host.Frames(30);
        Assert.True(drone.transform.position == frozenAt);
        Play.NoErrors();
    }

    [Fact]
    public void DroneScriptPushesTurnsLiftsAndSpinsTheFans()
    {
        Host host = new Host();
        // The fan exists only as a target for the script's fan spinning, which the test later sees
        // as a changed z rotation.
        GameObject fan = new GameObject("fan");
        fan.tag = "fan";
        GameObject drone = new GameObject("test drone");
        drone.AddComponent<Rigidbody>();
        DroneScript script = drone.AddComponent<DroneScript>();
        script.speed = 10;
        script.anim = drone.AddComponent<Animator>();
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Mouse X", 2);
        host.Frames(30);
        Assert.True(drone.transform.position.z > 0);
        Assert.True(drone.transform.forward.x > 0);
        Assert.True(script.anim.GetFloat("Forback") > 0);
        Assert.True(fan.transform.rotation.z != 0);

        float height = drone.transform.position.y;
        Input.SetButton("up", true);
        host.Frames(10);
        Assert.True(drone.transform.position.y > height);
        // Up is released before down is pressed, so the second ten frames measure descent alone.
        Input.SetButton("up", false);
        Input.SetButton("down", true);
        height = drone.transform.position.y;
        host.Frames(10);
        Assert.True(drone.transform.position.y < height);
        Play.NoErrors();
    }
}
