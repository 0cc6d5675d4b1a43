/*
 * Extends the platform button with a custom font, an Enable property that also recolors the label,
 * and a Busy state that hides the label while blocking clicks. Every constructor calls SetFont,
 * which applies the regular font through UIHelper and caches the label color that Busy later
 * restores.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Content;

namespace MideNex.Droid
{
    /// <summary>
    /// The registered Java name lets layouts use midenex.droid.CustomButton as an XML tag.
    /// </summary>
    [Register("midenex.droid.CustomButton")]
    public class CustomButton : Button
    {
        bool _enable = false;
        Color _enabledBackgroundColor = new Color(237, 64, 64);
        Color _disabledBackgroundColor = new Color(130, 130, 130);
        int _cachedTextColor = 0;
        Color _disabledTextColor = new Color(200, 200, 200);
        public CustomButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetFont();
        }

        public CustomButton(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            SetFont();
        }
        public CustomButton(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            SetFont();
        }

        /// <summary>
        /// The setter keeps _enable and the view's Enabled in step and switches the label to white
        /// or _disabledTextColor. The getter reads only _enable, so a change made directly to
        /// Enabled is not reflected here.
        /// </summary>
        public bool Enable{
            get { return _enable; }
            set
            {
                _enable = value;
                this.Enabled = _enable;
                this.SetTextColor(value ? Color.White : _disabledTextColor);
            }
        }

        public bool Busy{
            get{
                return !Clickable;
            }
            set
            {
                // Asking a clickable button to stop being busy changes nothing.
                if (Clickable && !value)
                    return;

                // Going busy hides the label by making it transparent. Leaving busy restores
                // _cachedTextColor, which was captured at construction, so a color set later
                // through Enable is not the one brought back.
                if(Clickable)
                    SetTextColor(new Color(ContextCompat.GetColor(Context, Android.Resource.Color.Transparent)));
                else
                    SetTextColor(new Color(_cachedTextColor));

                Clickable = !value;
            }
        }

        void SetFont()
        {
            UIHelper.SetRegularFontType(this, Context);
            // The base constructor has already applied the layout attributes at this point, so the
            // cached color is the one from XML or the theme.
            _cachedTextColor = CurrentTextColor;
        }
    }
}
