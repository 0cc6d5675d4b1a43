/*
 * Derives from AssemblyReference and adds nothing, giving a type that lives in this domain
 * assembly.
 */
using MideNex.Common.Attributes;

namespace MideNex.GolfGo.Domain
{
    public class GolfGoDomainAssemblyReference:AssemblyReference
    {
        public GolfGoDomainAssemblyReference():base()
        { }
    }
}
