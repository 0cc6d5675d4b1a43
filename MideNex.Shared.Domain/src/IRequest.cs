namespace MideNex.Shared.Domain
{
    /// <summary>
    /// Marks a command message for a request handler.
    /// </summary>
    public interface IRequest
    {
    }

    /// <summary>
    /// Marks a request whose handler answers with a TResponse.
    /// </summary>
    public interface IRequest<out TResponse> : IRequest
    {
    }
}
