/*
 * Empty marker type for this assembly, deriving from AssemblyReference.
 */
using MideNex.Common.Attributes;

namespace MideNex.Users.Infrastructure
{
    public class UsersInfrastructureAssemblyReference : AssemblyReference
    {
    }
}
