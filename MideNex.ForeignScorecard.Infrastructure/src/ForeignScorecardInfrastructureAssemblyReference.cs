/*
 * Declares an empty subclass of AssemblyReference that adds no members.
 */
using MideNex.Common.Attributes;

namespace MideNex.ForeignScorecard.Infrastructure
{
    public class ForeignScorecardInfrastructureAssemblyReference : AssemblyReference
    {
    }
}
