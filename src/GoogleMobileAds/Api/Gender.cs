namespace GoogleMobileAds.Api
{
    // Generic options for using setGender()

    public enum Gender
    {
        /// <summary>
        /// Unknown is listed first, so it is the enum's default value of zero.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
