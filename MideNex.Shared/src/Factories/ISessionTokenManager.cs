/*
 * Exposes the current session token and a way to request a logout.
 */
using System.Threading.Tasks;

namespace MideNex.Shared.Factories
{
    public interface ISessionTokenManager
    {
        string SessionToken { get; }
        Task RequestLogout();
    }
}
