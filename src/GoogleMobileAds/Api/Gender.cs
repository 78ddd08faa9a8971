namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represent a person's gender for the purpose of targeting an advertisement. 
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is zero, so an unset gender means Unknown.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2,
    }
}
