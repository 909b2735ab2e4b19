#region
using System;

using GoogleMobileAds.Api;
#endregion

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Order of use is create, load, wait for OnAdLoaded or check IsLoaded, show, then destroy.
    /// LoadAd returns nothing, so its outcome arrives only through the events. Calling
    /// ShowInterstitial before a load completes does nothing.
    /// </summary>
    public interface IInterstitialClient
    {
        // Raised when an ad is loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad fails to load into the interstitial ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad opens an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when an ad leaves the application (e.g., because the user
        // clicked on an ad that lead to the App Store).
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Raised when the user returned from the app after an ad has opened.
        event EventHandler<EventArgs> OnAdClosed;

        // Creates an interstitial ad with the specified ad unit ID where ads
        // fetched for this interstitial ad will use the specified ad unit ID.
        void CreateInterstitialAd(string adUnitId);

        // Loads a new ad. Wait for the OnLoaded event to arrive before calling show.
        void LoadAd(AdRequest request);

        // Whether or not an ad is loaded and ready to be displayed.
        bool IsLoaded();

        // Shows the interstitial ad. This will have no effect if an ad is not already
        // loaded into the interstitial ad.
        void ShowInterstitial();

        // Destroys the interstitial ad.
        void DestroyInterstitial();
    }
}
