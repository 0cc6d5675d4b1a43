/*
 * Marks a class for registration as a dynamic MvvmCross service, built anew on each resolve;
 * constructors that omit platform or environment leave that dimension at All, matching every
 * value.
 */
using System;

namespace MideNex.Common.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterInterfaceAsDynamicAttribute : RegisterInterfaceAttribute
    {
        public RegisterInterfaceAsDynamicAttribute()
        { }

        public RegisterInterfaceAsDynamicAttribute(IoCPlatform ioCPlatform) : base(ioCPlatform)
        { }

        public RegisterInterfaceAsDynamicAttribute(AppEnvironment appEnvironment) : base(appEnvironment)
        { }

        public RegisterInterfaceAsDynamicAttribute(AppEnvironment appEnvironment, IoCPlatform ioCPlatform) : base(appEnvironment, ioCPlatform)
        { }
    }
}
