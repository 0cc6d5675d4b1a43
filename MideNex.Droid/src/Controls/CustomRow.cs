/*
 * Provides an abstract base for row controls built on a RelativeLayout. Every constructor first
 * calls the subclass's CreateLayout. The constructors that receive an attribute set then read the
 * row's styled attributes into FontSize and ShowOptionalWhenValue. Because of this order,
 * CreateLayout runs before those values are parsed.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MideNex.Droid.Controls
{
    public abstract class CustomRow : RelativeLayout
    {
        protected abstract void CreateLayout();

        /// <summary>
        /// Only CreateLayout runs here because there is no attribute set, so FontSize and
        /// ShowOptionalWhenValue keep their type defaults of 0 and false.
        /// </summary>
        public CustomRow(Context context) : base(context)
        {
            CreateLayout();
        }

        public CustomRow(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            CreateLayout();
            ParseAttributes(attrs);
        }

        public CustomRow(Context context, IAttributeSet attrs, int defStyle, int defStyleRes) : base(context, attrs, defStyle, defStyleRes)
        {
            CreateLayout();
            ParseAttributes(attrs);
        }

        public CustomRow(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            CreateLayout();
            ParseAttributes(attrs);
        }

        /// <summary>
        /// This constructor wraps an existing Java peer and, like the Context-only one, skips
        /// attribute parsing.
        /// </summary>
        public CustomRow(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            CreateLayout();
        }

        void ParseAttributes(IAttributeSet attrs)
        {
            // FontSize is reset to 0 even when attrs is null. ShowOptionalWhenValue is only
            // assigned when attributes are present.
            FontSize = 0;
            if (attrs != null)
            {
                var typedArray = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.CustomRow, 0, 0);
                try
                {
                    // Indexes 0 and 1 are positions in the CustomRow styleable array. When an
                    // attribute is absent, its fallback applies: a dimension of 0, or true for the
                    // boolean.
                    FontSize = typedArray.GetDimension(1, 0);
                    ShowOptionalWhenValue = typedArray.GetBoolean(0, true);
                }
                finally
                {
                    // The typed array is recycled in finally so it is returned even if a read
                    // throws.
                    typedArray.Recycle();
                }
            }
        }

        public virtual bool ShowOptionalWhenValue { get; set; }
        protected virtual float FontSize { get; set; }
        public virtual bool Enable { get; set; }
    }
}
