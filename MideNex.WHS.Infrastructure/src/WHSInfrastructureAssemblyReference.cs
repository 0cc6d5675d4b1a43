/*
 * Empty AssemblyReference subclass that gives this infrastructure assembly a type to point at.
 */
using MideNex.Common.Attributes;

namespace MideNex.WHS.Infrastructure
{
    public class WHSInfrastructureAssemblyReference : AssemblyReference { }

}
