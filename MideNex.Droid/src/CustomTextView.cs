/*
 * Extends the platform text view so that a layout can choose a bold, an italic subtext or the
 * regular custom font through two boolean attributes. Styled text is exposed as a property. Both
 * constructors read the attributes through SetFont.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace MideNex.Droid
{
    /// <summary>
    /// The registered Java name lets layouts use midenex.droid.CustomTextView as an XML tag.
    /// </summary>
    [Register("midenex.droid.CustomTextView")]
    public   class CustomTextView: TextView
    {
        SpannableString _attributedText;

        public CustomTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetFont(attrs);
        }

        public CustomTextView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            SetFont(attrs);
        }

        void SetFont(IAttributeSet attrs)
        {
            bool isBold = false;
            bool isSubtext = false;
            if(attrs != null)
            {
                // The typed array is recycled in finally, so it is released even if reading an
                // attribute throws. With a null attribute set, both flags stay false and the
                // regular font is used.
                var a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.CustomTextView, 0, 0);
                try
                {
                    isBold = a.GetBoolean(Resource.Styleable.CustomTextView_isBold, false);
                    isSubtext = a.GetBoolean(Resource.Styleable.CustomTextView_isSubtext, false);
                }
                finally
                {
                    a.Recycle();
                }
            }

            // isBold wins when both attributes are true.
            if(isBold)
            {
                UIHelper.SetBoldFontType(this, Context);
            }
            else if (isSubtext)
            {
                UIHelper.SetSubtextFontType(this, Context);
            }
            else
            {
                UIHelper.SetRegularFontType(this, Context);
            }
        }

        /// <summary>
        /// The getter returns the stored string, so text set later through Text or TextFormatted is
        /// not reflected here.
        /// </summary>
        public SpannableString AttributedText
        {
            get
            {
                return _attributedText;
            }

            set
            {
                _attributedText = value;
                TextFormatted = _attributedText;
            }
        }
    }
}
