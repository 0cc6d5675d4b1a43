/*
 * Two-segment toggle view that inflates two labels, starts with the first selected and, on a tap
 * on its inner layout, runs SwitchViewCommand when it can execute. A tap does not change the
 * selection itself. The selection changes only when FirstSegmentOpen is set, which marks one
 * segment selected and the other not and animates their elevation.
 */
using Android;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Commands;
using System;

namespace MideNex.Droid
{
    public class BaseSegmentedControl : LinearLayout
    {
        private LinearLayout _layout;
        protected CustomTextView _segment1;
        protected CustomTextView _segment2;
        bool _firstSegmentOpen;

        /// <summary>
        /// Both constructors build the layout at once, so the segments exist before any label or
        /// state property is set.
        /// </summary>
        public BaseSegmentedControl(Context context, IAttributeSet attrs) : base(context, attrs, 0)
        {
            CreateLayout();
        }

        public BaseSegmentedControl(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            CreateLayout();
        }

        protected void CreateLayout()
        {
            Inflate(Context, Resource.Layout.segmentedcontrol, this);

            _layout = FindViewById<LinearLayout>(Resource.Id.segmentedcontrol_layout);
            _segment1 = FindViewById<CustomTextView>(Resource.Id.segmentedcontrol_segment1);
            _segment2 = FindViewById<CustomTextView>(Resource.Id.segmentedcontrol_segment2);

            // Setting the property rather than the field applies the selected state and elevation
            // to both segments at start.
            FirstSegmentOpen = true;

            _layout.Click += SwitchState;
        }

        void SwitchState(object sender, System.EventArgs e)
        {
            // With no command, or one that cannot execute, a tap does nothing.
            if (SwitchViewCommand != null && SwitchViewCommand.CanExecute())
            {
                SwitchViewCommand.Execute();
            }            
        }        

        public MvxCommand SwitchViewCommand { get; set; }

        public string Segment1Label
        {
            get
            {
                return _segment1.Text;
            }
            set
            {
                _segment1.Text = value;
            }
        }
        public string Segment2Label
        {
            get
            {
                return _segment2.Text;
            }
            set
            {
                _segment2.Text = value;
            }
        }

        protected void SetSelected(CustomTextView segment, bool selected)
        {
            segment.Selected = selected;

            // Elevation needs Lollipop or later; older versions only change Selected. Selecting
            // animates elevation from 0 to 4 over 200 ms, deselecting from 4 to 0.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                var from = selected ? 0 : 4;
                var to = selected ? 4 : 0;

                var objectAnimatorRow = ObjectAnimator.OfFloat(segment, "elevation", from, to);
                objectAnimatorRow.SetDuration(200);
                objectAnimatorRow.Start();
            }
        }

        public bool FirstSegmentOpen
        {
            get
            {
                return _firstSegmentOpen;
            }
            set
            {
                _firstSegmentOpen = value;

                SetSelected(_segment1, value);
                // The second segment takes the opposite of the first's Selected state, so exactly
                // one of the two is selected after each set.
                SetSelected(_segment2, !_segment1.Selected);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The click handler is removed before base disposal so the layout no longer calls back
            // into this view.
            _layout.Click -= SwitchState;

            base.Dispose(disposing);
        }
    }
}
