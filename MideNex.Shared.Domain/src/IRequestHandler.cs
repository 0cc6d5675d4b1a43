namespace MideNex.Shared.Domain
{
    /// <summary>
    /// Command handlers
    /// </summary>    
    public interface IRequestHandler<in TRequest> where TRequest : IRequest
    {
        /// <summary>
        /// Command handler that returns nothing, so failures must surface as exceptions.
        /// </summary>
        void Do(TRequest message);
    }

    /// <summary>
    /// Command handler that returns the result of the command
    /// </summary>  
    public interface IRequestHandler<in TRequest, out TResponse> where TRequest : IRequest<TResponse> where TResponse : IResponse
    {
        TResponse Do(TRequest message);
    }

    public interface IResponseHandler<out TResponse> where TResponse : IResponse
    {
        /// <summary>
        /// Produces a response without any request input.
        /// </summary>
        TResponse Do();
    }
}
