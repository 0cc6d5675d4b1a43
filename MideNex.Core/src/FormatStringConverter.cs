/*
 * Inserts the bound string into a composite format passed as the parameter, so "{0} holes" with
 * "9" gives "9 holes".
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace MideNex
{
    public class FormatStringConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            var baseString = parameter?.ToString();

            if(baseString != null)
            {
                // A malformed format such as "{1}" throws FormatException, which is swallowed so
                // the raw value shows instead.
                try
                {
                    return string.Format(baseString, value);
                }
                catch
                {
                }
            }
            
            return value;
        }
    }
}
