/*
 * Declares an empty type deriving from AssemblyReference, adding no members of its own.
 */
using MideNex.Common.Attributes;

namespace MideNex.Shared.Infrastructure
{
    public class SharedInfrastructureAssemblyReference : AssemblyReference
    {
    }
}
