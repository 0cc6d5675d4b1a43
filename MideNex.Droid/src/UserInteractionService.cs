/*
 * Implements the app's user dialogs by building platform alert dialogs on whichever activity
 * MvvmCross reports as the top one. Each method hands its work to that activity's RunOnUiThread,
 * so it can be called from a background thread. Each method reports the chosen button through an
 * optional callback. No dialog sets a cancel listener, so closing a dialog without pressing a
 * button calls none of the callbacks.
 */
using System;
using MvvmCross;
using MvvmCross.Base;
using MideNex.Core.Interfaces;
using Android.Content;
using Android.App;
using Android.OS;
using MvvmCross.Platforms.Android;
using MideNex.Common.Attributes;
using Android.Views;
using Android.Runtime;
using MideNex.Shared.Interfaces;

namespace MideNex.Droid
{
    [RegisterInterfaceAsDynamicAttribute]
    public class UserInteractionService : IUserInteraction
    {

        public UserInteractionService()
        {
        }

        Activity CurrentTop
        {
            // Resolved from the IoC container on every read rather than cached. Each use therefore
            // gets the activity that is on top at that moment, including the second read inside
            // each UI thread lambda.
            get { return MvxSingleton<MvvmCross.IoC.IMvxIoCProvider>.Instance.Resolve<IMvxAndroidCurrentTopActivity>().Activity; }
        }


        public void Confirm(string message, Action okClicked, string title = null, string okButton = "OK", string cancelButton = "Cancel")
        {
            CurrentTop.RunOnUiThread(() =>
            {
                new AlertDialog.Builder(CurrentTop)
                    .SetTitle(title)
                       .SetMessage(message)
                       .SetPositiveButton(okButton, (sender, e) =>
                       {
                           // okClicked runs only for the positive button; the negative button's
                           // handler is empty.
                           if (okClicked != null)
                               okClicked();
                       })
                       .SetNegativeButton(cancelButton, (sender, e) =>
                       {

                       })
                       .Show();
            });
        }

        public void Confirm(string message, Action<bool> okClicked, string title = null, string okButton = "OK", string cancelButton = "Cancel")
        {
            CurrentTop.RunOnUiThread(() =>
            {
                new AlertDialog.Builder(CurrentTop)
                    .SetTitle(title)
                       .SetMessage(message)
                       .SetNeutralButton(cancelButton, (sender, e) =>
                       {
                           // In this overload, cancel sits on the neutral button and reports
                           // false, while the positive button reports true.
                           if (okClicked != null)
                               okClicked(false);
                       })
                       .SetPositiveButton(okButton, (sender, e) =>
                       {
                           if (okClicked != null)
                               okClicked(true);
                       })
                       .Show();
            });
        }

        public void MultipleChoiceAlert(string message, Action<int> answer, string title, string buttonA, string buttonB, string cancelButton)
        {
            CurrentTop.RunOnUiThread(() => {
                var builder = new AlertDialog.Builder(CurrentTop);
                builder.SetTitle(title);
                builder.SetMessage(message);
                // The answer index follows the button: 0 for buttonA on the neutral slot, 1 for
                // buttonB on the positive slot and 2 for cancelButton on the negative slot.
                builder.SetNeutralButton(buttonA, (sender, e) =>
                {
                    if (answer != null)
                        answer(0);
                });
                builder.SetPositiveButton(buttonB, (sender, e) =>
                {
                    if (answer != null)
                        answer(1);
                });
                builder.SetNegativeButton(cancelButton, (sender, e) =>
                {
                    if (answer != null)
                        answer(2);
                });
                builder.Show();
            });
        }

        public void Alert(string message, Action done = null, string title = "", string okButton = "OK")
        {
            CurrentTop.RunOnUiThread(() =>
                {
                    // Only Alert catches exceptions from building or showing its dialog and logs
                    // them instead of letting them escape on the UI thread. Its title defaults to
                    // an empty string, not null.
                    try
                    {
                        new AlertDialog.Builder(CurrentTop)
                           .SetTitle(title)
                           .SetMessage(message)
                           .SetPositiveButton(okButton, (sender, e) =>
                           {
                               if (done != null)
                                   done();
                           })
                           .Show();
                    }
                    catch (Exception e)
                    {
                        MvxSingleton<MvvmCross.IoC.IMvxIoCProvider>.Instance.Resolve<MideNex.Shared.Interfaces.ILogger>().Error(e, "UserInteractionService", "Alert");
                    }
                });
        }


    }
}
