using MideNex.Common.Attributes;

namespace MideNex.WHS.Application
{
    /// <summary>
    /// Marker type that identifies this application assembly through its base class.
    /// </summary>
    public class WHSApplicationAssemblyReference : AssemblyReference
    {
        public WHSApplicationAssemblyReference() : base()
        { }
    }
}
