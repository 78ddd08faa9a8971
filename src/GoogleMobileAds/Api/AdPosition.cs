namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a position on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top is zero, so an unset AdPosition means Top.
        /// </summary>
        Top = 0,
        Bottom = 1,
    }
}
