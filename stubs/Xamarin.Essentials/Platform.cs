// Stands in for Xamarin.Essentials Platform: Init takes the Android activity and its saved state, which nothing here needs.
namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(object activity, object bundle)
        {
        }
    }
}
