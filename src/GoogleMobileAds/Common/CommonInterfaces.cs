/*
 * Contracts between the public ad API and the platform ad clients. Banner and interstitial clients
 * create, load, show and destroy ads from an ad unit id and an AdRequest, and report events
 * through the IAdListener Fire methods. Interstitials can also forward purchase checks and results
 * to an IInAppPurchaseListener, together with an Android public key.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
	internal interface IAdListener {
		void FireAdLoaded();
		void FireAdFailedToLoad(string message);
		void FireAdOpened();
		void FireAdClosing();
		void FireAdClosed();
		void FireAdLeftApplication();
	}

	internal interface IGoogleMobileAdsBannerClient {
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
		void LoadAd(AdRequest request);
		void ShowBannerView();
		void HideBannerView();
		void DestroyBannerView();
	}

	internal interface IGoogleMobileAdsInterstitialClient {
		void CreateInterstitialAd(string adUnitId);
		void LoadAd(AdRequest request);
		bool IsLoaded();
		void ShowInterstitial();
		void DestroyInterstitial();
		void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);
	}

	internal interface IInAppPurchaseListener {
		void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);
		bool FireIsValidPurchase(string sku);
	}
}
