using MideNex.Common.Attributes;
using Android.App;
using Android.Net;
using Android.OS;
using Android.Content;
using System;
using MideNex.Core.Interfaces;

namespace MideNex.Droid.Services
{
    [RegisterInterfaceAsDynamic]
    public class OpenStore : IOpenStore
    {
        public OpenStore() { }

        public void ReviewApp()
        {
            Intent intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse($"market://details?id={Application.Context.ApplicationInfo.PackageName}"));
            OpenIntent(intent);
        }
        /// <summary>
        /// Returns false instead of throwing when no installed app handles the intent; ReviewApp
        /// ignores the result.
        /// </summary>
        bool OpenIntent(Intent intent)
        {
            try
            {
                intent.SetFlags(ActivityFlags.ClearTop);
                // SetFlags overwrites the flags, so only NewTask is set; NewTask is needed to
                // start an activity from the application context, which is not an activity.
                intent.SetFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
                return true;
            }
            catch (ActivityNotFoundException)
            {
                return false;
            }
        }
    }
}
