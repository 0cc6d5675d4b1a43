/*
 * Fetches the configuration as a read-only collection of Property entries.
 */
using MideNex.Shared.Responses.ConfigurationService;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
    public interface IConfigurationService
    {
        Task<ReadOnlyCollection<Property>> GetConfigAsync();
    }
}
