// Stand-in for the Unity Ads service: no ad is ever ready, and Show prints that it was asked.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() { return false; }
        public static void Show() { Console.WriteLine("[Advertisement] Show"); }
    }
}
