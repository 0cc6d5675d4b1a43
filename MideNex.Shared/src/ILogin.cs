/*
 * Single-method contract for code that can force the user to log in.
 */
namespace MideNex.Shared
{
    public interface ILogin
    {
        void ForceLogin();
    }
}
