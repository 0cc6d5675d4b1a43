/*
 * Defines Start plus an asynchronous boolean event check for a given location.
 */
using System.Threading.Tasks;
namespace MideNex
{
    public interface IEventService
    {
        void Start();
        Task<bool> CheckForEvent(Xamarin.Essentials.Location location);
    }
}
