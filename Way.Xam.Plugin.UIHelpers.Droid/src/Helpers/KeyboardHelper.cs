using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Way.Xam.Plugin.UIHelpers.Droid.Helpers
{
	public static class KeyboardHelper
	{
		/// <summary>
		/// Uses the window token of any attached view; a detached view has no token and the
		/// keyboard stays open.
		/// </summary>
		public static void HideKeyboard(Context context, View rootView)
		{
			InputMethodManager imm = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
			imm.HideSoftInputFromWindow(rootView.WindowToken, HideSoftInputFlags.None);
		}

		public static void ShowKeyboard(Context context, View focusView)
		{
			InputMethodManager inputManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
			// Forced display keeps the keyboard open even after focus moves away, until it is
			// hidden explicitly.
			// Toggling is used only when the show request was not accepted, so a keyboard that
			// was just shown is not closed again.
			if (!inputManager.ShowSoftInput(focusView, ShowFlags.Forced))
				inputManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
		}
	}
}
