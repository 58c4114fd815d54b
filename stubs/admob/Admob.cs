// Stand-in for the AdMob plug-in: banners print when shown or removed and are kept for the host;
// no interstitial is ever ready.
using System;

namespace admob
{
    public enum AdSize { Banner, MediumRectangle }

    public enum AdPosition { TOP_CENTER, BOTTOM_LEFT }

    public class Admob
    {
        static readonly Admob instance = new Admob();

        /// <summary>The banner on screen, or null.</summary>
        public string banner { get; private set; }

        /// <summary>How often an interstitial was asked for while none was ready.</summary>
        public int interstitialChecks { get; private set; }

        public static Admob Instance() { return instance; }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName)
        {
            banner = instanceName + " " + size + " " + position;
            Console.WriteLine("[Admob] banner shown: " + banner);
        }

        public void removeBanner(string instanceName)
        {
            banner = null;
            Console.WriteLine("[Admob] banner removed: " + instanceName);
        }

        public bool isInterstitialReady()
        {
            interstitialChecks++;
            return false;
        }

        public void showInterstitial() { Console.WriteLine("[Admob] interstitial shown"); }
        public void loadInterstitial() { Console.WriteLine("[Admob] interstitial loading"); }
    }
}
