/*
 * Builds a plain row of title, value and optional texts from the view_td layout, with each
 * property reading or writing its child view's text directly and no visibility rules. CreateLayout
 * must have looked up the views before any property is used. A font size set through FontSize is
 * applied only to the value text, in pixels.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Runtime.InteropServices;

namespace MideNex.Droid
{
    [Register("midenex.droid.CustomDataRow")]
    public class CustomDataRow : CustomRow, IDataRow, IOptional
    {
        public CustomDataRow(Context context) : base(context) { }
        public CustomDataRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CustomDataRow(Context context, IAttributeSet attrs, int defStyle, int defStyleRes) : base(context, attrs, defStyle, defStyleRes) { }
        public CustomDataRow(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        public CustomDataRow(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }


        private CustomTextView _titleView;
        private CustomTextView _valueView;
        private CustomTextView _optionalView;

        /// <summary>
        /// Fills the three view fields by id; Title, Value and Optional dereference them, so they
        /// fail until this has run.
        /// </summary>
        protected override void CreateLayout()
        {
            View.Inflate(Context, Resource.Layout.view_td, this);

            _titleView = FindViewById<CustomTextView>(Resource.Id.Title);
            _valueView = FindViewById<CustomTextView>(Resource.Id.Value);
            _optionalView = FindViewById<CustomTextView>(Resource.Id.Optional);
        }

        public string Title
        {
            get { return _titleView.Text; }
            set { _titleView.Text = value; }
        }

        public string Value
        {
            get { return _valueView.Text; }
            set { _valueView.Text = value; }
        }

        public string Optional
        {
            get { return _optionalView.Text; }
            set { _optionalView.Text = value; }
        }

        protected override float FontSize
        {
            get => base.FontSize;
            set
            {
                base.FontSize = value;

                // A size of zero is stored by the base but not applied, so the value text keeps
                // its current size.
                if (FontSize == 0)
                    return;

                _valueView.SetTextSize(ComplexUnitType.Px, FontSize);
            }
        }
    }
}
