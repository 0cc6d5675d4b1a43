/*
 * A WebView that will not scroll itself. Overscroll requests apply no offset, and ScrollTo and
 * ComputeScroll are emptied, so the content offset stays where it is. The four constructors only
 * forward to WebView, including the JNI-handle one the runtime uses to wrap an existing Java
 * instance.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Webkit;

namespace MideNex.Droid.Controls
{
   /// <summary>
   /// Register fixes the Java class name, so layout XML must use
   /// midenex.droid.CustomNoScrollWebView.
   /// </summary>
   [Register("midenex.droid.CustomNoScrollWebView")]
    public class CustomNoScrollWebView : WebView
    {
        public CustomNoScrollWebView(Context context) : base(context) { }

        public CustomNoScrollWebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public CustomNoScrollWebView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public CustomNoScrollWebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Returning false without calling base means no overscroll offset is applied, so pulling
        /// past an edge does not shift the content.
        /// </summary>
        protected override bool OverScrollBy(int deltaX, int deltaY, int scrollX, int scrollY, int scrollRangeX, int scrollRangeY, int maxOverScrollX, int maxOverScrollY, bool isTouchEvent)
        {
            return false;
        }
        /// <summary>
        /// The empty body discards every call that would move the scroll position.
        /// </summary>
        public override void ScrollTo(int x, int y)
        {
        }

        /// <summary>
        /// Left empty so a running fling or scroll animation never advances the scroll offset.
        /// </summary>
        public override void ComputeScroll()
        {
        }
    }
}
