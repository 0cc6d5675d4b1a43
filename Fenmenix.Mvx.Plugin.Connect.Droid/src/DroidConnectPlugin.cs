/*
 * Provides Android handling for dialing and map navigation. A phone number opens the system dialer
 * from the current top activity. An address becomes a URL-encoded geo query that is passed to the
 * base class's navigation.
 */
using Android.Content;
using Android.Net;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android;
using System;
using System.Net;

namespace Fenmenix.Mvx.Plugin.Connect.Droid
{
    public class DroidConnectPlugin : ConnectPlugin
    {
        public override void MakeCall(string name, string number)
        {
            // ActionDial only opens the dialer with the number filled in, so no call is placed.
            // Removing "(0)" turns "+44 (0)20 1234" into "+44 20 1234".
            Intent intent = new Intent(Intent.ActionDial, Android.Net.Uri.FromParts("tel", number.Replace("(0)", string.Empty), null));

            var activity = MvvmCross.Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();

            // Without a current activity there is nothing to start the intent from, so the failure
            // is logged instead.
            if (activity != null && activity.Activity != null)
                activity.Activity.StartActivity(intent);
            else
                ConnectLogger.Instance.Error("Failed to start call intent");
        }

        public override void NavigateLocation(string address)
        {
            base.NavigateLocation($"geo:0,0?q={WebUtility.UrlEncode(address)}");
        }
    }
}
