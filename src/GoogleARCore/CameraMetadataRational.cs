/*
 * A rational camera metadata value stored as an integer numerator and denominator.
 */
namespace GoogleARCore
{
    public struct CameraMetadataRational
    {
        public int Numerator;
        public int Denominator;
    }
}
