/*
 * Looks up one setting's value through the settings repository and wraps it in a BaseResponse; any
 * exception from the lookup is caught and returned as a response carrying a new SettingsException
 * instead of propagating.
 */
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Shared.Application.UseCases.Requests;
using MideNex.Shared.Domain;
using MideNex.Shared.Domain.Contracts;
using MideNex.Shared.Domain.Entities;

namespace MideNex.Shared.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class GetSettingUseCase : IGetSettingUseCase, IAsyncRequestHandler<GetSettingRequest, BaseResponse<string>>
    {
        private readonly ISettingsRepository _settingRepository;

        public GetSettingUseCase(ISettingsRepository settingRepository)
        {
            _settingRepository = settingRepository;
        }

        public async Task<BaseResponse<string>> Do(GetSettingRequest message)
        {
            try
            {
                // ConfigureAwait(false) lets the rest of the method run without resuming on the
                // captured context.
                var value = await _settingRepository.GetSetting(message.Setting).ConfigureAwait(false);

                return new BaseResponse<string>(value);
            }
            catch
            {
                // The bare catch drops the original exception, so callers only ever see a generic
                // SettingsException.
                return new BaseResponse<string>(new SettingsException());
            }
        }
    }
}
