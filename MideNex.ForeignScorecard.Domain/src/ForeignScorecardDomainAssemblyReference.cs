/*
 * Empty AssemblyReference subclass that gives this domain assembly a type to reference.
 */
using MideNex.Common.Attributes;

namespace MideNex.ForeignScorecard.Domain
{
    public class ForeignScorecardDomainAssemblyReference : AssemblyReference { }
}
