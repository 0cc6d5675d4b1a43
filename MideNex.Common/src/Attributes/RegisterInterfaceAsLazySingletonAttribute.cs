/*
 * Marks a class for registration as a lazy singleton, created on first resolve and then shared;
 * any platform or environment left out of the constructor defaults to All, matching every value.
 */
using System;

namespace MideNex.Common.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterInterfaceAsLazySingletonAttribute : RegisterInterfaceAttribute
    {
        public RegisterInterfaceAsLazySingletonAttribute()
        { }

        public RegisterInterfaceAsLazySingletonAttribute(IoCPlatform ioCPlatform) : base(ioCPlatform)
        { }

        public RegisterInterfaceAsLazySingletonAttribute(AppEnvironment appEnvironment) : base(appEnvironment)
        { }

        public RegisterInterfaceAsLazySingletonAttribute(AppEnvironment appEnvironment, IoCPlatform ioCPlatform) : base(appEnvironment, ioCPlatform)
        { }
    }
}
