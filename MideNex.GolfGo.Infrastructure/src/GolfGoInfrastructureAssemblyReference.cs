/*
 * Declares an empty AssemblyReference subclass whose type identifies this infrastructure assembly.
 */
using MideNex.Common.Attributes;

namespace MideNex.GolfGo.Infrastructure
{
    public class GolfGoInfrastructureAssemblyReference : AssemblyReference
    {
    }
}
