/*
 * Extends the platform text input with the regular custom font. For a field whose input type marks
 * it as a password at construction, it turns off the text selection action bar and suggestions.
 * Initialize runs from every constructor after the base constructor has applied the layout
 * attributes, so the input type it checks is the one from XML. Changing InputType later does not
 * update the flag.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MideNex.Droid
{
    /// <summary>
    /// The registered Java name lets layouts use midenex.droid.CustomEditTextView as an XML tag.
    /// </summary>
    [Register("midenex.droid.CustomEditTextView")]
    public class CustomEditTextView : EditText
    {
        bool _wasOriginallyPasswordField;
        Color _textColor;
        Color _hintTextColor;

        public CustomEditTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public CustomEditTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        public CustomEditTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        void Initialize()
        {
            // Compares the input type's hash code, which for this int-backed enum is its numeric
            // value, with exactly 129. An input type that carries any extra flag leaves the flag
            // false.
            _wasOriginallyPasswordField = this.InputType.GetHashCode() == 129;

            if (_wasOriginallyPasswordField)
            {
                this.CustomSelectionActionModeCallback = new ActionModeCallbackInterceptor();
            }

            SetFont();
        }

        public void SetFont()
        {
            UIHelper.SetRegularFontType(this, Context);
        }

        /// <summary>
        /// The getter returns only the color last set through this property, not the view's current
        /// text color.
        /// </summary>
        public Color FullTextColor
        {
            get { return _textColor; }
            set
            {
                _textColor = value;
                SetTextColor(_textColor);
            }
        }

        public Color HintTextColor
        {
            get { return _hintTextColor; }
            set
            {
                _hintTextColor = value;
                base.SetHintTextColor(_hintTextColor);
            }
        }

        /// <summary>
        /// Suggestions stay on for every field that was not detected as a password at construction.
        /// </summary>
        public override bool IsSuggestionsEnabled
        {
            get { return !_wasOriginallyPasswordField; }
        }

        /// <summary>
        /// Every callback returns false, so OnCreateActionMode refuses the mode and no cut, copy or
        /// paste bar appears on selection.
        /// </summary>
        class ActionModeCallbackInterceptor : Java.Lang.Object, ActionMode.ICallback
        {
            public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
            {
                return false;
            }

            public bool OnCreateActionMode(ActionMode mode, IMenu menu)
            {
                return false;
            }

            public void OnDestroyActionMode(ActionMode mode)
            {
            }

            public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
            {
                return false;
            }
        }
    }
}
