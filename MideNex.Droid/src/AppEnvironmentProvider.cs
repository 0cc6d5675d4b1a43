/*
 * Reads the app environment name from an Android string resource at construction and exposes it as
 * an enum; a null resource value leaves the property at the enum's default.
 */
using Android.Content;
using MideNex.Common;
using MideNex.Common.Extensions;

namespace MideNex.Droid
{
    public class AppEnvironmentProvider : IAppEnvironmentProvider
    {
        public AppEnvironmentProvider(Context context)
        {
            var value = context.GetString(Resource.String.AppEnvironment);
            if (value.IsNotNull())
                AppEnvironment = value.ToEnum<AppEnvironment>();
        }
        public AppEnvironment AppEnvironment { get; }
    }
}
