/*
 * Asynchronous handler contracts: one runs a request with no result, one maps a request to its
 * typed response, one produces a response without any input, and one yields an observable stream
 * of responses.
 */
using System;
using System.Threading.Tasks;

namespace MideNex.Shared.Domain
{
    public interface IAsyncRequestHandler<in TRequest> where TRequest : IRequest
    {
        Task Do(TRequest message);
    }

    public interface IAsyncRequestHandler<TRequest, TResponse> where TRequest : IRequest<TResponse> where TResponse : IResponse
    {
        Task<TResponse> Do(TRequest message);
    }

    public interface IAsyncResponseHandler<TResponse> where TResponse : IResponse
    {
        Task<TResponse> Do();
    }

    public interface IObservableRequestHandler<TRequest, TResponse> where TRequest : IRequest<TResponse>
                                              where TResponse : IResponse
    {
        Task<IObservable<TResponse>> Do(TRequest message);
    }
}
