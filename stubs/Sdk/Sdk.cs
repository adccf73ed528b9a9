// Stand-ins for the ad and Play Games SDK types the game's files name. Ads are not served here:
// an interstitial only prints that it was shown.
namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = request != null; }

        public void Show()
        {
            if (loaded)
                UnityEngine.Engine.Print("ad: interstitial " + adUnitId);
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}
