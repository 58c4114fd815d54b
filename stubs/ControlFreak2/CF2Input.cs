// Replacement for the ControlFreak2 input asset's CF2Input: axes and buttons read the engine
// stand-in's Input, which the host feeds; CalibrateTilt takes the present tilt as zero.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        /// <summary>The device tilt that counts as level, set by CalibrateTilt.</summary>
        public static Vector3 tiltZero { get; private set; }

        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static bool GetButton(string name) { return Input.GetButton(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }

        public static void CalibrateTilt() { tiltZero = Input.acceleration; }
    }
}
