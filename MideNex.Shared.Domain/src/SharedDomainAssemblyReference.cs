/*
 * Empty AssemblyReference subclass declared in this assembly, adding no members.
 */
using MideNex.Common.Attributes;

namespace MideNex.Shared.Domain
{
    public class SharedDomainAssemblyReference : AssemblyReference
    {
    }
}
