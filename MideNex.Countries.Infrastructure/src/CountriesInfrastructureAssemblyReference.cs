/*
 * Declares an empty AssemblyReference subclass that adds no members.
 */
using MideNex.Common.Attributes;

namespace MideNex.Countries.Infrastructure
{
    public class CountriesInfrastructureAssemblyReference : AssemblyReference
    {
    }
}
