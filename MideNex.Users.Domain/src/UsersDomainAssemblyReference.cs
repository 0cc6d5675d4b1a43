/*
 * Marker type for the users domain assembly; it adds nothing to AssemblyReference.
 */
using MideNex.Common.Attributes;

namespace MideNex.Users.Domain
{
    public class UsersDomainAssemblyReference : AssemblyReference
    {
        public UsersDomainAssemblyReference() : base()
        { }
    }
}
