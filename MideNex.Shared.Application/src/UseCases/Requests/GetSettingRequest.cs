/*
 * Carries the Setting to look up, typed as a request whose handler answers with a string
 * BaseResponse.
 */
using MideNex.Shared.Domain;
using MideNex.Shared.Domain.Entities;

namespace MideNex.Shared.Application.UseCases.Requests
{
    public class GetSettingRequest : IRequest<BaseResponse<string>>
    {
        public readonly Setting Setting;

        public GetSettingRequest(Setting setting)
        {
            Setting = setting;
        }
    }
}
