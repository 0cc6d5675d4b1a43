/*
 * Holds a session token that can be read and replaced.
 */
namespace MideNex.Shared.Interfaces
{
    public interface ISessionParameters
    {
        string SessionToken { get; set; }
    }
}
