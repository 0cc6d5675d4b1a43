/*
 * Setting keys with explicit values 2 and 3, passed to ISettingsRepository.
 */
namespace MideNex.Shared.Domain.Entities
{
    public enum Setting
    {
        TeeTimeUrl = 2,
        ShowHandicap = 3
    }
}
