/*
 * Wraps a Loop for display; Prepare stores it and returns this for chaining, and must run before
 * the pass-through properties are read.
 */
namespace MideNex.ViewModels.Golf
{
    using MideNex.Shared.Models.Course;

    public class LoopViewModel
    {
        public Loop Loop { get; private set; }

        public LoopViewModel Prepare(Loop loop)
        {
            Loop = loop;
            return this;
        }

        public string Name => Loop.Name;
        public string NonQualifyingLabel => Loop.CanPlayQualifying ? "" : "non-qualifying";
        public int Id => Loop.Id;
    }
}
