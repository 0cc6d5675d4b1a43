/*
 * Carries the name of a selected view model as one settable string.
 */
namespace MideNex
{
    public class SelectVmBundle
    {
        public string SelectedViewModel { get; set; }
    }
}
