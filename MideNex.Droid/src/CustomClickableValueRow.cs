/*
 * Builds a tappable row with a title, a value text exposed as ClickButton, an optional hint text
 * and an image that appears only while the value is blank. CreateLayout inflates the layout and
 * stores the child views, and every property below reads or writes those stored views. Value,
 * Optional and ShowOptionalWhenValue work together so the hint is cleared or hidden once a value
 * is present, unless ShowOptionalWhenValue is true. Enable and FontSize first update the base row
 * and then apply the change to the child views.
 */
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
    /// <summary>
    /// Register exposes the class to Android under this Java name, so layout XML can refer to it.
    /// </summary>
    [Register("midenex.droid.CustomClickableValueRow")]
    public class CustomClickableValueRow : CustomRow, IDataRow, IOptional, IClickableDataRow
    {
        public CustomClickableValueRow(Context context) : base(context) { }
        public CustomClickableValueRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CustomClickableValueRow(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }


        private CustomTextView _titleView;
        private ImageView _areaImage;
        private CustomTextView _optionalView;

        public CustomTextView ClickButton { get; set; }

        /// <summary>
        /// Inflates view_td_clickable into this row and caches the child views by id; the
        /// properties dereference these fields, so they stay null until this has run.
        /// </summary>
        protected override void CreateLayout()
        {
            View.Inflate(Context, Resource.Layout.view_td_clickable, this);

            _titleView = FindViewById<CustomTextView>(Resource.Id.Title);
            _areaImage = FindViewById<ImageView>(Resource.Id.AreaImage);
            _optionalView = FindViewById<CustomTextView>(Resource.Id.Optional);
            ClickButton = FindViewById<CustomTextView>(Resource.Id.Value);
            CheckArea();
        }

        /// <summary>
        /// Shows the image only as a placeholder for an empty value: "" or "  " gives Visible, "5"
        /// gives Gone.
        /// </summary>
        private void CheckArea()
        {
            if (!string.IsNullOrWhiteSpace(ClickButton.Text))
            {
                _areaImage.Visibility = ViewStates.Gone;
            }
            else
            {
                _areaImage.Visibility = ViewStates.Visible;
            }
        }

        public virtual string Title
        {
            get { return _titleView.Text; }
            set { _titleView.Text = value; }
        }

        public string Value
        {
            get { return ClickButton.Text; }
            set
            {
                ClickButton.Text = value;
                CheckArea();
                // With ShowOptionalWhenValue false and a non-blank value, the hint text is
                // cleared; a blank value makes the hint view visible again; a non-blank value with
                // the flag true leaves the hint untouched.
                if (!ShowOptionalWhenValue && !string.IsNullOrWhiteSpace(Value))
                    _optionalView.Text = string.Empty;
                else if (string.IsNullOrWhiteSpace(Value))
                    _optionalView.Visibility = ViewStates.Visible;
            }
        }

        public string Optional
        {
            get { return _optionalView.Text; }
            set
            {
                // New hint text is dropped while a value is shown, unless ShowOptionalWhenValue is
                // true.
                if (string.IsNullOrWhiteSpace(Value) || ShowOptionalWhenValue)
                    _optionalView.Text = value;
            }
        }

        public override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                base.Enable = value;
                _titleView.Enabled = value;
                ClickButton.Enabled = value;
                _areaImage.Enabled = value;
            }
        }

        public override bool ShowOptionalWhenValue
        {
            get { return base.ShowOptionalWhenValue; }
            set
            {
                base.ShowOptionalWhenValue = value;
                // The null check skips the visibility update while the views have not been looked
                // up; Invisible hides the hint but keeps its space in the layout.
                if (_optionalView != null)
                    _optionalView.Visibility = value || string.IsNullOrWhiteSpace(Value) ? ViewStates.Visible : ViewStates.Invisible;
            }
        }

        protected override float FontSize
        {
            get => base.FontSize;
            set
            {
                base.FontSize = value;

                // Zero counts as unset: the base keeps it, but the value text keeps its current
                // size; other sizes are applied in pixels.
                if (FontSize == 0)
                    return;

                ClickButton.SetTextSize(ComplexUnitType.Px, FontSize);
            }
        }
    }
}
