/*
 * Lets the player pick a tee for a chosen course loop before a score card is created. Prepare
 * stores the course id and loop from the navigation parameter, and Initialize must come after it:
 * it loads the member's profile and handicap, asks TeeHelper for the loop's tees by gender and for
 * a suggested tee from gender and handicap, and wraps each available tee as a PresentableTee
 * flagged when it matches the suggestion. Choosing a tee through SelectTeeCommand stores it and at
 * once runs ProceedCommand, which navigates to score-card creation with the course, loop, chosen
 * tee and playing handicap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Helpers;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Enums;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex
{
    public class SelectTeeViewModel : BaseLoadingViewModel, IMvxViewModel<CourseParameter>
    {
        private int _courseId;
        private Shared.Models.Course.Loop _loop;
        private PresentableTee _selectedTee;
        /// <summary>
        /// Stays null unless the suggested tee is among the tees offered for this loop.
        /// </summary>
        private Tee? _teeSuggestion;
        private List<PresentableTee> _presentableTees;

        [MvxInject] public IAccountService AccountService { get; set; }
        [MvxInject] public IHandicapService HandicapService { get; set; }

        public IMvxCommand ProceedCommand { get; private set; }

        public SelectTeeViewModel()
        {
            TrackId = TrackView.ScoreCardTeeSelecteren;
            Title = "Selecteer tee";
            ProceedCommand = new MvxAsyncCommand(NavigateToCreate);
            // The tee is stored before Execute because NavigateToCreate reads _selectedTee to
            // build its parameter.
            SelectTeeCommand = new MvxCommand<PresentableTee>((tee) =>
            {
                SelectedTee = tee;
                ProceedCommand.Execute();
            });
        }

        public IMvxCommand SelectTeeCommand { get; internal set; }

        /// <summary>
        /// Must run before Initialize, which reads _loop.Id and _courseId.
        /// </summary>
        public void Prepare(CourseParameter parameter)
        {
            _courseId = parameter.CourseId;
            _loop = parameter.Loop;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // This text stays visible until the PresentableTees setter clears it or an error
            // message replaces it.
            InformationText = "De tee's worden opgehaald...";
            ShowLoadingIndicator = true;

            try
            {
                var profile = await AccountService.GetProfileAsync(Settings.MemberGuidId);
                var handicap = await HandicapService.GetHandicapAsync(Settings.MemberId);
                var availableTees = await TeeHelper.GetAvailableTeesForLoop(
                                                                _courseId, _loop.Id,
                                                                profile.Gender, false);

                var teeSuggestion = TeeHelper.GetPredeterminedTeeForPlayer(profile.Gender, handicap.Handicap);

                // Each wrapper is built through the IoC container so its injected members are
                // filled; the flag passed to Prepare is true only for the tee equal to the
                // suggestion.
                PresentableTees = availableTees.Select(c =>
                    Mvx.IoCProvider.IoCConstruct<PresentableTee>().Prepare(c, c.Tee == teeSuggestion)).ToList();

                await RaisePropertyChanged(() => PresentableTees);

                // TeeSuggestion is published only when the suggestion is actually offered for this
                // loop.
                if (availableTees.Select(s => s.Tee).Contains(teeSuggestion))
                {
                    TeeSuggestion = teeSuggestion;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the profile, handicap or tee lookups is logged and turned into
                // the user-facing error text, and PresentableTees is not assigned.
                LogManager.Error(ex, nameof(SelectTeeViewModel), nameof(Initialize));
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetTees);
            }
            finally
            {
                // The indicator is hidden on both success and failure.
                ShowLoadingIndicator = false;
            }
        }

        private async Task NavigateToCreate()
        {
            // A new parameter carries the course and loop forward together with the selected tee's
            // wrapper and playing handicap.
            await NavigationService.Navigate<CourseParameter>(typeof(ViewModels.Golf.ScoreCardCreateViewModel),
                                                              new CourseParameter
                                                              {
                                                                  CourseId = _courseId,
                                                                  Loop = _loop,
                                                                  Tee = _selectedTee.TeeWrapper,
                                                                  PlayingHandicap = _selectedTee.PlayingHandicap,
                                                              })
                                  .ConfigureAwait(false);
        }

        public PresentableTee SelectedTee
        {
            get => _selectedTee;
            set => SetProperty(ref _selectedTee, value);
        }

        public Tee? TeeSuggestion
        {
            get => _teeSuggestion;
            set
            {
                _teeSuggestion = value;
                RaisePropertyChanged(() => TeeSuggestion);
            }
        }

        public List<PresentableTee> PresentableTees
        {
            get => _presentableTees;
            set
            {
                _presentableTees = value;
                RaisePropertyChanged(() => PresentableTees);
                // Content is shown only when at least one tee exists; with an empty list the
                // informational text is left unchanged.
                ShowContent = PresentableTees.Any();

                if (PresentableTees.Any())
                {
                    InformationText = string.Empty;
                }
            }
        }
    }
}
