// Stand-in for the AR SDK's anchor type (GoogleARCore.CrossPlatform.XPAnchor): empty, as no AR runs here.
namespace GoogleARCore.CrossPlatform
{
    public class XPAnchor
    {
    }
}
