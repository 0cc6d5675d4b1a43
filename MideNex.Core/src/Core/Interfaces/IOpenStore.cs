/*
 * Single-method contract through which callers invoke ReviewApp.
 */
namespace MideNex.Core.Interfaces
{
    public interface IOpenStore
    {
        void ReviewApp();
    }
}
