using MideNex.Shared.Application.UseCases.Requests;
using MideNex.Shared.Domain;

namespace MideNex.Shared.Application.UseCases
{
    /// <summary>
    /// Reads one setting; its value comes back as a string.
    /// </summary>
    public interface IGetSettingUseCase : IAsyncRequestHandler<GetSettingRequest, BaseResponse<string>>
    {
    }
}
