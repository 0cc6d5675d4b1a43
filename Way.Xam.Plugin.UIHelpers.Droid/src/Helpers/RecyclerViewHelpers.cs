/*
 * Loads a drawable resource through ContextCompat and attaches it to the RecyclerView as a
 * DividerDecorator, so the drawable appears between items.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Way.Xam.Plugin.UIHelpers.Droid.Decorators;
using AndroidCore = AndroidX.Core.Content;

namespace Way.Xam.Plugin.UIHelpers.Droid.Helpers
{
	public static class RecyclerViewHelpers
	{
		public static void AddDivider(this RecyclerView recycler, Context context, int drawableResourceId)
		{
			var divider = new DividerDecorator(AndroidCore.ContextCompat.GetDrawable(context, drawableResourceId));
			recycler.AddItemDecoration(divider);
		}
	}
}
