/*
 * A settings-style row that combines a title label, an on/off switch and a progress spinner, all
 * inflated from one layout. CreateLayout inflates that layout into the row, looks up the three
 * child views and hides the spinner. Every property after that reads or writes those children, so
 * they need CreateLayout to have run first. Enable and IsEnabled both set the switch's enabled
 * state, so whichever is set last decides it. IsBusy only shows or hides the spinner and leaves
 * the switch usable.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Android.Widget;

namespace MideNex.Droid
{
    /// <summary>
    /// Register gives the type a fixed Java class name, so layout XML can refer to it as
    /// midenex.droid.CustomSwitchDataRow.
    /// </summary>
    [Register("midenex.droid.CustomSwitchDataRow")]
    public class CustomSwitchDataRow : CustomRow
    {
        protected CustomTextView _titleView;
        protected SwitchCompat _switch;
        protected ProgressBar _progress;

        bool _isBusy;
        /// <summary>
        /// Mirrors only the last IsEnabled write; changes made through Enable are not reflected
        /// here.
        /// </summary>
        bool _isEnabled;

        public CustomSwitchDataRow(Context context) : base(context)
        {

        }

        public CustomSwitchDataRow(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        public CustomSwitchDataRow(Context context, IAttributeSet attrs, int defStyle, int defStyleRes) : base(context, attrs, defStyle, defStyleRes)
        {

        }

        public CustomSwitchDataRow(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }

        public CustomSwitchDataRow(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        protected override void CreateLayout()
        {
            // Passing this as the root attaches the inflated children directly to the row, so the
            // FindViewById calls below can find them.
            Inflate(Context, Resource.Layout.layout_data_row_switch, this);
            this._titleView = FindViewById<CustomTextView>(Resource.Id.titleTextView);
            this._switch = FindViewById<SwitchCompat>(Resource.Id.SwitchButton);
            this._progress = FindViewById<ProgressBar>(Resource.Id.progressBar);
            // The spinner starts hidden, which matches IsBusy's default of false.
            _progress.Visibility = ViewStates.Gone;
        }

        public SwitchCompat CheckButton
        {
            get
            {
                return this._switch;
            }
            set
            {
            }
        }

        public string Title
        {
            get
            {
                return this._titleView.Text;
            }
            set
            {
                this._titleView.Text = value;
            }
        }

        /// <summary>
        /// Passes straight through to the switch; the row keeps no copy of the checked state.
        /// </summary>
        public bool Checked { get { return this._switch.Checked; } set { this._switch.Checked = value; } }

        public override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                base.Enable = value;

                // Unlike IsEnabled, which touches only the switch, Enable also greys out the
                // title.
                this._titleView.Enabled = value;
                this._switch.Enabled = value;
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                ShowProgress(value);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                _switch.Enabled = value;
            }
        }

        private void ShowProgress(bool showProgress)
        {
            if (showProgress)
            {
                _progress.Visibility = ViewStates.Visible;
            }
            else
            {
                // Gone removes the spinner from the layout entirely, where Invisible would leave a
                // blank gap.
                _progress.Visibility = ViewStates.Gone;
            }
        }
    }
}
