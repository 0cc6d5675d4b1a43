/*
 * Colors the status bar of an activity's window, but only on Lollipop or later; on older Android
 * versions the call does nothing.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Way.Xam.Plugin.UIHelpers.Droid
{
	public static class ActivityHelpers
	{
		public static void SetStatusBar(Activity activity, Color color)
		{
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
				activity.Window.SetStatusBarColor(color);
			}
		}
		
	}
}
