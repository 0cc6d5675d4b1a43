/*
 * Pairs one Preferences enum value with whether that preference is switched on.
 */
using MideNex.Shared.Enums;

namespace MideNex.Shared.Models
{
    public class MemberPreference
    {
        public Preferences PreferenceId { get; set; }
        public bool Enabled { get; set; }
    }
}
