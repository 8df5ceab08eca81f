/*
 * Pairs a cloud service response code with its resulting anchor.
 */
namespace GoogleARCore.CrossPlatform
{
    public struct CloudAnchorResult
    {
        public CloudServiceResponse Response;
        public XPAnchor Anchor;
    }
}
