namespace GoogleMobileAds.Api
{
    // Enum used to describe the types of Native Ads available.
    public enum NativeAdType
    {
        /// <summary>
        /// Only custom templates exist, matching IAdLoaderClient's single loaded event.
        /// </summary>
        CustomTemplate
    };
}
