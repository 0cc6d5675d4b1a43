/*
 * Shows and hides one modal progress indicator on the current top activity. From Lollipop on it
 * uses a transparent ProgressDialog with a custom layout; earlier versions get an AlertDialog
 * holding an older layout. Show and Dismiss both post their work to the UI thread, and
 * _dialogVisible records the latest Show or Dismiss, which IsVisible reports.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using MideNex.Common.Attributes;
using MideNex.Shared.Interfaces;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace MideNex.Droid
{
	[RegisterInterfaceAsDynamic]
    public class ProgressIndicatorService : IProgressIndicator
    {
        /// <summary>
        /// Each read resolves the top activity afresh, so two uses within one method can see
        /// different activities.
        /// </summary>
        private Activity CurrentTop => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        private ProgressDialog _dialog;
        
        private AlertDialog _dialogOld;

        private bool _dialogVisible;
        
        public void Show()
        {
            Show(string.Empty);
        }

        public void Show(string status)
        {
            if (CurrentTop == null)
            {
                return;
            }
            
            CurrentTop.RunOnUiThread(()=>
            {
                // When a ProgressDialog is already showing, Show does nothing, so repeated calls
                // do not stack dialogs.
                if (_dialog != null && _dialog.IsShowing)
                {
                    return;
                }

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    _dialog = new ProgressDialog(CurrentTop, Resource.Style.TransparentBackgroundProgressDialog);
                    try
                    {
                        _dialog.Show();
                    }
                    catch (Exception)
                    {
                    }
                    _dialog.SetCancelable(false);
                    _dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    _dialog.SetContentView(Resource.Layout.view_progress_indicator);
                }
                else
                {
                    _dialogOld = new AlertDialog.Builder(CurrentTop).Create();

                    // This path shows a dialog only when the top activity has a content view and
                    // the layout inflates.
                    if (CurrentTop.FindViewById<ViewGroup>(Resource.Id.content) != null)
                    {
                        View content = LayoutInflater.From(CurrentTop).Inflate(Resource.Layout.view_progress_indicator_old, null);

                        if (content != null)
                        {
                            _dialogOld.SetView(content);
                            _dialogOld.Show();
                        }
                    }
                }
                
                _dialogVisible = true;
            });
        }

        public void Dismiss()
        {
            try
            {
                if (CurrentTop != null)
                {
                    CurrentTop.RunOnUiThread(()=>
                    {
                        // The newer dialog is checked first; the older one is dismissed only when
                        // no newer dialog exists.
                        if (_dialog != null)
                        {
                            _dialog.Dismiss();
                            _dialogVisible = false;
                        }
                        else if (_dialogOld != null)
                        {
                            _dialogOld.Dismiss();
                            _dialogVisible = false;
                        }
                    });
                }
            }
            catch (Exception e)
            {
                // Only exceptions raised while posting are caught here; the lambda runs later on
                // the UI thread, outside this try.
                Mvx.IoCProvider.Resolve<ILogger>().Error(e, nameof(ProgressIndicatorService), nameof(Dismiss));
            }
        }

        /// <summary>
        /// Reports the flag set by Show and Dismiss, not the dialog's own IsShowing.
        /// </summary>
        public bool IsVisible => _dialogVisible;
    }
}
