/*
 * Android implementation of INativeFunctions that opens the phone dialer with a number already
 * filled in; the name argument is not used. The intent is started from whichever activity is on
 * top, resolved from the IoC container.
 */
using Android.Content;
using Android.Net;
using MideNex.Common.Attributes;
using MideNex.Shared.Interfaces;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace MideNex.Droid
{
	[RegisterInterfaceAsDynamic]
    public class NativeFunctions : INativeFunctions
    {
        public void MakeCall(string name, string phoneNumber)
        {
            // ActionDial opens the dialer with the number but does not place the call.
            var callIntent = new Intent(Intent.ActionDial, Uri.FromParts("tel", phoneNumber, null));

            IMvxAndroidCurrentTopActivity current = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            
            if (current != null && current.Activity != null)
            {
                current.Activity.StartActivity(callIntent);                
            }
            else
            {
                // With no top activity the request is only logged at debug level.
                Mvx.IoCProvider.Resolve<ILogger>().Debug("Failed to start call intent");
            }
        }
    }
}
