/*
 * Subclasses ProfileViewModel without adding members or changing its construction.
 */
namespace MideNex.Core.ViewModels
{
    public class ProfileOverrideViewModel : ProfileViewModel
    {
        public ProfileOverrideViewModel()
			: base()
        {

        }
    }
}
