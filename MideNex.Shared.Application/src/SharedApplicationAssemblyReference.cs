/*
 * Subclasses AssemblyReference with no members, giving this assembly a concrete marker type.
 */
using MideNex.Common.Attributes;

namespace MideNex.Shared.Application
{
    public class SharedApplicationAssemblyReference : AssemblyReference
    {
        public SharedApplicationAssemblyReference() { }
    }
}
