/*
 * Minimal outcome contract of a success flag plus descriptive text, implemented by BaseResponse.
 */
namespace MideNex.Shared.Domain
{
    public interface IResponse
    {
        bool Success { get; }
        string Description { get; }
    }
}
