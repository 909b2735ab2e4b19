#region
using System;

using GoogleMobileAds.Api;
#endregion

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Create the view with one of the CreateBannerView overloads before loading into it. LoadAd
    /// returns nothing, so success or failure is learned only from OnAdLoaded or OnAdFailedToLoad.
    /// Handlers may run after DestroyBannerView if a load was still pending.
    /// </summary>
    public interface IBannerClient
    {
        // Raised when an ad is loaded into the banner view.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad fails to load into the banner view.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad opens an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when an ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when an ad leaves the application (e.g., to go to the browser).
		event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a new banner view using the specified ad size, position
        // and where ads fetched for this banner view will use the specified
        // ad unit ID.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a new banner view with a size of {width, height} positioned
        // at {x, y} where ads fetched for this banner view will use the
        // specified ad unit ID.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Loads a new ad into the banner view.
        void LoadAd(AdRequest request);

        // Shows the banner view on the screen. This will have no effect if an ad is not
        // already loaded into the banner view.
        void ShowBannerView();

        // Hides the banner view from the screen.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }
}
