/*
 * Wraps a Tee with a playing handicap and a qualifying flag.
 */
using MideNex.Shared.Enums;
using MideNex.Shared.Extensions;

namespace MideNex.Shared.Models
{
    public class TeeWrapper
    {
        public Tee Tee { get; set; }
        public int PlayingHandicap { get; set; }

        /// <summary>
        /// Derived on every read from Tee through the Name extension; it has no setter.
        /// </summary>
        public string TeeName => Tee.Name();
        public bool IsQualifying { get; set; }
    }
}
