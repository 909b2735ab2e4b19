#region
using System.Collections.Generic;
#endregion

namespace GoogleMobileAds.Common
{
    // A client for a Google custom native ad object.
    public interface ICustomNativeTemplateClient
    {
        // Returns the templateID for this native ad so that the developer can rerender it appropriately upon receipt.
        string GetTemplateId();

        // Returns the image asset that was supplied by the developer with the specified key.
        byte[] GetImageByteArray(string key);

        // Gets the set of avaliable asset names that were supplied in the UnifiedNativeAd object.
        List<string> GetAvailableAssetNames();

        // Returns the string asset that was supplied by the developer with the specified key.
        string GetText(string key);

        // Simulates clicking on an NSView associated with a name in the template.
		void PerformClick(string assetName);

        // Indicates to the SDK that an ad impression has occurred.
		void RecordImpression();
    }
}
