/*
 * Recycler view that adds a ListDivider decoration when it is constructed, chosen from two
 * optional boolean XML attributes. Every constructor routes into Initialize, and the JNI-handle
 * constructor passes null attributes, so it always gets the default divider. hide_divider wins:
 * when it is true, no decoration is added whatever default_divider says. Otherwise default_divider
 * true uses ListDivider's default drawable, and false uses the dark drawable.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using MvvmCross.DroidX.RecyclerView;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace MideNex.Droid
{
    /// <summary>
    /// Register fixes the Java-side class name that layout XML uses to inflate this view.
    /// </summary>
    [Register("midenex.droid.CustomRecyclerView")]
    public class CustomRecyclerView : MvxRecyclerView
    {
        public CustomRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter)
            : base(context, attrs, defStyle, adapter)
        {
            Initialize(attrs);
        }

        public CustomRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }

        public CustomRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs, 0)
        {
            Initialize(attrs);
        }

        public CustomRecyclerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) 
        {
            Initialize(null);
        }

        private void Initialize(IAttributeSet attrs = null)
        {
            var defaultDivider = true;
            var hideDivider = false;
            
            // Without attributes both defaults stand, which adds the default divider.
            if (attrs != null)
            {
                var styleable = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.CustomRecyclerView, 0, 0);
                try
                {
                    defaultDivider = styleable.GetBoolean(Resource.Styleable.CustomRecyclerView_default_divider, true);
                    hideDivider = styleable.GetBoolean(Resource.Styleable.CustomRecyclerView_hide_divider, false);
                }
                finally
                {
                    // Recycle returns the TypedArray to Android's pool; the finally makes this
                    // happen even if reading an attribute throws.
                    styleable.Recycle();
                }
            }

            if (!hideDivider)
            {
                if (defaultDivider)
                {
                    AddItemDecoration(new ListDivider(Context));    
                }
                else
                {
                    AddItemDecoration(new ListDivider(Context, Resource.Drawable.list_divider_dark));
                }
            }
        }
    }
}
