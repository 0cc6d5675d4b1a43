/*
 * Contract for asynchronously reading one setting's value as text.
 */
using MideNex.Shared.Domain.Entities;
using System.Threading.Tasks;

namespace MideNex.Shared.Domain.Contracts
{
    public interface ISettingsRepository
    {
        Task<string> GetSetting(Setting setting);
    }
}
