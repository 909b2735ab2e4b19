#region
using System;

using GoogleMobileAds.Api;
#endregion

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// LoadAd returns nothing; the result arrives only through the two events below.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Raised when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a custom native template ad is received.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a new ad.
        void LoadAd(AdRequest request);
    }
}
