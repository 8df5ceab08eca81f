/*
 * Selects all trackables, only new ones, or only updated ones.
 */
namespace GoogleARCore
{
    public enum TrackableQueryFilter
    {
        All = 0,
        New = 1,
        Updated = 2,
    }
}
