/*
 * Declares an empty concrete subclass of AssemblyReference that lives in this application
 * assembly.
 */
using MideNex.Common.Attributes;

namespace MideNex.GolfGo.Application
{
    public class GolfGoApplicationAssemblyReference : AssemblyReference
    {
        public GolfGoApplicationAssemblyReference()
        {
        }
    }
}
