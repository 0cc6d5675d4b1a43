/*
 * Adds nothing; it gives the AssemblyReference base a concrete type inside this assembly.
 */
using MideNex.Common.Attributes;

namespace MideNex
{
    public class  CoreAssemblyReference : AssemblyReference
    {
    }
}
