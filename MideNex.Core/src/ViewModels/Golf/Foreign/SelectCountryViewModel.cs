/*
 * Lets the user pick a country by searching and hands the chosen country back as the navigation
 * result, which is how ForeignScoreCardViewModel receives it. Each search term goes to the
 * injected countries use case and replaces the item list, and a failed call leaves the list empty.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MideNex.Countries.Application.Contracts.UseCases;
using MideNex.Countries.Application.UseCases.Requests;
using MideNex.Shared;
using MideNex.Shared.Models.Course;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.Golf.Foreign
{
    public class SelectCountryViewModel : BaseSearchViewModel<Country>, IMvxViewModelResult<Country>
    {
        [MvxInject] 
        public IGetCountriesUseCase GetCountriesUseCase { get; set; }

        public SelectCountryViewModel()
        {
            Title = "Selecteer land";
            _minimumCharacters = 2;
        }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        protected override void ItemSelected(Country item)
        {
            // Closing with the item completes the caller's awaited Navigate call with that
            // country.
            NavigationService.Close(this, item);
        }

        protected override async Task Search(string searchTerm, CancellationToken token)
        {
            var countryResponse = await GetCountriesUseCase.Do(new GetCountriesRequest(searchTerm)).ConfigureAwait(false);
            if (countryResponse.Success)
            {
                Items = countryResponse.Result.ToList();
            }
            else
            {
                Items = new System.Collections.Generic.List<Country>();
            }
        }

        protected override async Task SearchCleared()
        {
            SearchText = string.Empty;
        }
    }
}
