/*
 * Empty subclass of the shared AssemblyReference base, giving this assembly a concrete type to
 * point at.
 */
namespace MideNex.Countries.Application
{
    public class CountriesApplicationAssemblyReference : MideNex.Common.Attributes.AssemblyReference
    {
        public CountriesApplicationAssemblyReference() { }
    }
}
