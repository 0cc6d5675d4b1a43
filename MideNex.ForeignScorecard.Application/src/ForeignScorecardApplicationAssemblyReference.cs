/*
 * Carries no members; only inherits from AssemblyReference in this assembly.
 */
using MideNex.Common.Attributes;

namespace MideNex.ForeignScorecard.Application
{
    public class ForeignScorecardApplicationAssemblyReference : AssemblyReference
    {
    }
}
