/*
 * Derives an Android assembly marker from the shared base, adding no members.
 */
namespace MideNex.Droid
{
    public class AndroidAssemblyReference : Common.Attributes.AssemblyReference
    {
        public AndroidAssemblyReference() : base()
        {
        }
    }
}
