/*
 * Holds a single member, so CustomTemplate is also the type's default value.
 */
namespace GoogleMobileAds.Api
{
    // Identifies a native ad type.
    public enum NativeAdType
    {
        CustomTemplate,
    };
}
