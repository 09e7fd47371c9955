/*
 * Seven fixed anchors: four corners, top and bottom edges, and center.
 */
namespace GoogleMobileAds.Api
{
    // Specifies the absolute position for a banner ad.
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
    };
}
