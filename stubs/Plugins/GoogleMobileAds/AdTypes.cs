// Stands in for the Google Mobile Ads API types the ad client interfaces name (no ads are shown).
namespace GoogleMobileAds.Api
{
	public class AdSize { }

	public class AdRequest { }
}
