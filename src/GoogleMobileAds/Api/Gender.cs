/*
 * Gender values for ad targeting; Unknown is first, so it is the default.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    };
}
