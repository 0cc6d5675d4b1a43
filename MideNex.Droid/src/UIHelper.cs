/*
 * Static helpers for Android views. They hide the soft keyboard, apply custom fonts from assets
 * through a process-wide cache, convert a DateTime to epoch milliseconds, decode an image file at
 * a reduced size, and map a tracked screen value to a fragment class name. The three named font
 * helpers build an asset path from two string resources and all go through SetFontType, which
 * loads each path once and reuses the Typeface afterwards.
 */
using MvvmCross.Platforms.Android.Views;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.App;
using Android.Graphics;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MideNex.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace MideNex.Droid
{
    public static class UIHelper
    {
        public static void HideKeyboard(MvxActivity context)
        {
            InputMethodManager inputMethodManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
            View currentFocusedView = context.CurrentFocus;
            // With nothing focused there is no window token to pass, so the keyboard is left as it
            // is.
            if (currentFocusedView != null)
            {
                inputMethodManager.HideSoftInputFromWindow(currentFocusedView.WindowToken, 0);
            }
        }

        /// <summary>
        /// Keyed by the full asset path. Entries are only ever added, and a path whose load threw
        /// is never added, so it is tried again on its next use.
        /// </summary>
        private static Dictionary<string, Typeface> _fontCache = new Dictionary<string, Typeface>();

        public static Typeface SetFontType(string fontFamily, TextView textView, Context context, TypefaceStyle style)
        {
            // A null path or view skips all work and returns null. An exception while loading or
            // applying the font is logged and also returns null.
            if (fontFamily != null && textView != null)
            {
                try
                {
                    Typeface typeface;
                    _fontCache.TryGetValue(fontFamily, out typeface);
                    if (typeface == null)
                    {
                        typeface = Typeface.CreateFromAsset(context.Assets, fontFamily);
                        _fontCache.Add(fontFamily, typeface);
                    }
                    textView.SetTypeface(typeface, style);
                    return typeface;
                }
                catch (Exception e)
                {
                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<ILogger>().Error(e, $"Failed to set font {fontFamily} {style}");
                }
            }

            return null;
        }

        public static Typeface SetFontType(string fontFamily, TextView textView, Context context)
        {
            return SetFontType(fontFamily, textView, context, TypefaceStyle.Normal);
        }

        public static Typeface SetRegularFontType(TextView textView, Context context)
        {
            var fontsDirectory = context.Resources.GetString(Resource.String.default_fonts_path);
            var regularFontFileName = context.Resources.GetString(Resource.String.default_font_file_regular);
            string fontFamily = $"{fontsDirectory}/{regularFontFileName}";
            return SetFontType(fontFamily, textView, context, TypefaceStyle.Normal);
        }

        public static Typeface SetBoldFontType(TextView textView, Context context)
        {
            var fontsDirectory = context.Resources.GetString(Resource.String.default_fonts_path);
            var boldFontFileName = context.Resources.GetString(Resource.String.default_font_file_bold);
            string fontFamily = $"{fontsDirectory}/{boldFontFileName}";
            // The bold look comes from the bold font file; the style passed is Normal.
            return SetFontType(fontFamily, textView, context, TypefaceStyle.Normal);
        }
        public static Typeface SetSubtextFontType(TextView textView, Context context)
        {
            var fontsDirectory = context.Resources.GetString(Resource.String.default_fonts_path);
            var regularFontFileName = context.Resources.GetString(Resource.String.default_font_file_regular);
            string fontFamily = $"{fontsDirectory}/{regularFontFileName}";
            // Subtext uses the regular file and requests the Italic style.
            return SetFontType(fontFamily, textView, context, TypefaceStyle.Italic);
        }

        static readonly DateTime Epoch = new DateTime(1970, 1, 1);
        public static long ToLinuxEpochTimestamp(this DateTime self)
        {
            // Converts to UTC first, then counts milliseconds since the Unix epoch, and the cast
            // drops any fraction. For example, 1500.7 ms after the epoch gives 1500.
            return (long)self.ToUniversalTime().Subtract(Epoch).TotalMilliseconds;
        }

        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            // First we get the dimensions of the file on disk
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            // With InJustDecodeBounds set, this call only fills OutWidth and OutHeight and decodes
            // no pixels.
            BitmapFactory.DecodeFile(fileName, options);


            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;
            int inSampleSize = 1;

            if (outHeight > height || outWidth > width)
            {
                // The shorter side sets the divisor. A 4000 by 3000 image with a 1000 by 1000
                // target is wider than tall, so 3000 / 1000 gives a sample size of 3. An image
                // within both limits keeps 1 and is decoded at full size.
                inSampleSize = outWidth > outHeight
                                   ? outHeight / height
                                   : outWidth / width;
            }


            options.InSampleSize = inSampleSize;


            // The same options object serves the real decode, so the sample size set above applies
            // to it.
            options.InJustDecodeBounds = false;
            Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName, options);

            return resizedBitmap;
        }

        public static string EventScreenName(Shared.TrackView trackView)
        {
            switch (trackView)
            {
                case Shared.TrackView.Golfen:
                    return nameof(ScoreCardFragment);
                case Shared.TrackView.Mijnspel:
                    return nameof(MyGameFragment);
                case Shared.TrackView.Profiel:
                    return nameof(ProfileFragment);
                case Shared.TrackView.VriendenTijdlijn:
                    return nameof(TimeLineFragment);
                case Shared.TrackView.VriendenMijnvrienden:
                    return nameof(FriendsFragment);

            }

            // Any value without a case above maps to null.
            return null;
        }
    }
}
