/*
 * Contract for a filter that exposes only a read-only Title string.
 */
namespace Way.Xam.Mvx.UIHelpers.Helpers
{
    public interface IVerticalFilter
    {
        string Title { get; }
    }
}
