/*
 * Reads an XML attribute of an element as a string, float, int or bool, and returns the caller's
 * default when the attribute is missing or, for the typed readers, when it does not parse.
 */
using System;
using System.Xml.Linq;

namespace MideNex.Shared.Extensions
{
    public static class XElementExtensions
    {
        public static string GetAttributeValue(this XElement node, string attribute, string defaultValue = "")
        {
            var attr = node.Attribute(attribute);

            if (attr != null)
            {
                var attrValue = attr?.Value;
                // An empty attribute yields "" and not the default.
                return  attrValue != null ? attrValue : defaultValue;
            }

            return defaultValue;
        }


        public static float GetFloatAttribute(this XElement node, string attribute, float defaultValue = 0)
        {
            var attr = node.Attribute(attribute);

            if (attr != null)
            {
                // float.TryParse follows the current culture's number separators, so the same
                // attribute text can read differently on different devices.
                if (float.TryParse(attr?.Value, out var result))
                    return result;
            }

            return defaultValue;
        }


        public static int GetIntAttribute(this XElement node, string attribute, int defaultValue = 0)
        {
            var attr = node.Attribute(attribute);

            if (attr != null)
            {
                // A non-integer such as "3.5", or a number outside the int range, fails TryParse
                // and gives the default.
                if (int.TryParse(attr?.Value, out var result))
                    return result;
            }

            return defaultValue;
        }

        public static bool GetBoolAttribute(this XElement node, string attribute, bool defaultValue = false)
        {
            var attr = node.Attribute(attribute);

            if (attr != null)
            {
                // bool.TryParse accepts only "true" or "false", in any letter case and with
                // surrounding whitespace, so "1" gives the default.
                if (bool.TryParse(attr?.Value, out var result))
                    return result;
            }

            return defaultValue;
        }
    }
}
