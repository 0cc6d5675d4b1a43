/*
 * Empty subclass of AssemblyReference that adds no members and inherits everything from its base.
 */
using MideNex.Common.Attributes;

namespace MideNex.WHS.Domain
{
    public class WHSDomainAssemblyReference : AssemblyReference
    {
    }
}
