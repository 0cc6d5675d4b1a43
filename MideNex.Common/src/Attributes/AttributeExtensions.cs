/*
 * Filters sequences of types by a registration attribute found on the type or its base classes,
 * lazily yielding only the matching types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MideNex.Common.Attributes
{
    public static class AttributeExtensions
    {
        public static IEnumerable<Type> WithAttributeProperty<TAttribute>(this IEnumerable<Type> types, Func<TAttribute, bool> func) where TAttribute : Attribute
        {
            foreach (var classType in types)
            {
                // Passing true for inherit means a subclass of an attributed class also passes the
                // filter.
                var attribute = classType.GetCustomAttribute(typeof(TAttribute), true);
                if (attribute != null && func((TAttribute)attribute))
                {
                    yield return classType;
                }
            }
        }

        public static IEnumerable<Type> WithPlatformAttribute<TAttribute>(this IEnumerable<Type> types, IoCPlatform platform, AppEnvironment appEnvironment) where TAttribute : RegisterInterfaceAttribute
        {
            // A dimension matches when equal or when the attribute holds All; e.g. an attribute
            // with (Development, iOS) is excluded for iOS in Production.
            return types.WithAttributeProperty((TAttribute a) =>
                (a.IoCPlatform == platform || a.IoCPlatform == IoCPlatform.All) &&
                (a.AppEnvironment == appEnvironment || a.AppEnvironment == AppEnvironment.All));
        }
    }
}
