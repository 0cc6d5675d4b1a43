/*
 * Base for the registration markers, holding the platform and environment that the attribute
 * filters compare against.
 */
using System;

namespace MideNex.Common.Attributes
{
    public abstract class RegisterInterfaceAttribute : Attribute
    {
        /// <summary>
        /// Either value left unspecified becomes All, so the class registers for every platform or
        /// environment.
        /// </summary>
        protected RegisterInterfaceAttribute() : this(AppEnvironment.All, IoCPlatform.All)
        { }

        protected RegisterInterfaceAttribute(IoCPlatform ioCPlatform) : this(AppEnvironment.All, ioCPlatform)
        { }

        protected RegisterInterfaceAttribute(AppEnvironment appEnvironment) : this(appEnvironment, IoCPlatform.All)
        { }

        protected RegisterInterfaceAttribute(AppEnvironment appEnvironment, IoCPlatform ioCPlatform)
        {
            AppEnvironment = appEnvironment;
            IoCPlatform = ioCPlatform;
        }

        /// <summary>
        /// Set only by the constructor, so it cannot change once built.
        /// </summary>
        public IoCPlatform IoCPlatform { get; }

        public AppEnvironment AppEnvironment { get; }
    }
}
