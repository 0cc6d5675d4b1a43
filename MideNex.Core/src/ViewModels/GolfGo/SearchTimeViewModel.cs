/*
 * Drives a tee-time search screen. It loads the course's loops, picks the first displayed loop,
 * fetches tee times for the chosen date, hour window, player count and holes, and flattens them
 * into hour headers followed by rows of up to three times. Each filter change (holes, players,
 * part of day, day or loop) updates BookingFilter and starts a new load, wrapped in an
 * MvxNotifyTask assigned to Loader; the loader's state drives ShowNoData. The shared _loadVersion
 * counter lets a newer load make an older in-flight one drop its results. Every grouped list is
 * also reported to the tracker as a view-item-list event.
 */
using MideNex.Entities.Ecommerce.EcommerceObjects;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MideNex.GolfGo.Domain.Entitites.Enums;
using MideNex.GolfGo.Domain.Entitites.TeeTimes.Specifications;
using MideNex.ViewModels.GolfGo.Base;
using MideNex.ViewModels.GolfGo.Controls;
using MideNex.ViewModels.GolfGo.TeeTimesViewModels;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace MideNex.ViewModels.GolfGo
{
	public class SearchTimeViewModel : BaseBookingViewModel
	{
		/// <summary>
		/// Tee times per row in GroupTeeTimes; it must match the three slots
		/// TeeTimesRowViewModel.Prepare takes, since GetTeeTimeOrNothing only reads indexes 0 to 2.
		/// </summary>
		const int _itemsPerBlock = 3;
		List<ITeeTimeViewModel> _teeTimes = new List<ITeeTimeViewModel>();
		List<LoopViewModel> _loops = new List<LoopViewModel>();
		DateTime _selectedDate = DateTime.Today;
		MvxNotifyTask _loader;
		/// <summary>
		/// Each load captures this value and compares it again after awaiting, so a load superseded
		/// in the meantime does not write Loops or TeeTimes; volatile because the checks run after
		/// ConfigureAwait(false) continuations, possibly on other threads.
		/// </summary>
		volatile int _loadVersion;
		/// <summary>
		/// Hour window end is exclusive: GetAndGroupTeeTimes uses _selectedHourTo - 1 at 59:59, so
		/// 24 ends at 23:59:59 and the initial 23 ends at 22:59:59 until a part of day is picked.
		/// </summary>
		int _selectedHourFrom = 0;
		int _selectedHourTo = 23;

		[MvxInject] public IGetTeeTimesUseCase GetTeeTimesUseCase { get; set; }
		[MvxInject] public IGetLoopsOfCourseUseCase GetLoopsOfCourseUseCase { get; set; }

		public IMvxCommand SelectLoopCommand { get; private set; }
		public IMvxCommand SelectPreviousDayCommand { get; private set; }
		public IMvxCommand SelectNextDayCommand { get; private set; }

		public MvxNotifyTask Loader
		{
			get
			{
				return _loader;
			}
			set
			{
				// Reset event handler
				SetProperty(ref _loader, value);
				// The handler is removed before being added, so assigning a loader that is already
				// subscribed does not attach it twice.
				if (_loader != null)
				{
					_loader.PropertyChanged -= LoaderPropertyChanged;
					_loader.PropertyChanged += LoaderPropertyChanged;
				}

				// ShowNoData depends on Loader.IsCompleted, so it must be re-evaluated whenever
				// the loader is replaced.
				RaisePropertyChanged(() => ShowNoData);
			}
		}

		/// <summary>
		/// Fires for any property change of the loader task, which includes its completion, so
		/// ShowNoData updates when a load finishes.
		/// </summary>
		void LoaderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged(() => ShowNoData);
		}

		public string CourseOrCityTitle => BookingFilter?.Course?.Name;
		public string DateTitle => _selectedDate.Date == DateTime.Now.Date ? "Vandaag" : _selectedDate.ToString("dddd dd MMMM");
		public string InformationText => "Laden van tijden";
		public string NoDataText => "Er zijn helaas geen tijden beschikbaar";
		/// <summary>
		/// False while a load is running; true only after the current loader has completed with an
		/// empty TeeTimes list.
		/// </summary>
		public bool ShowNoData => Loader != null && Loader.IsCompleted && TeeTimes != null && !TeeTimes.Any();
		public string HeaderImage => BookingFilter?.Course?.ImgUrl;
		public string HolesTitle => $"{(int)BookingFilter.Holes} holes";
		/// <summary>
		/// The plural "s" is added for every value other than OnePlayer.
		/// </summary>
		public string PlayersTitle => $"{(int)BookingFilter.ExpectedPlayers} speler{(BookingFilter.ExpectedPlayers != Players.OnePlayer ? "s" : "")}";
		public List<ITeeTimeViewModel> TeeTimes
		{
			get { return _teeTimes; }
			set
			{
				SetProperty(ref _teeTimes, value);
				RaisePropertyChanged(() => ShowNoData);
			}
		}

		/// <summary>
		/// Write-only; DisplayedLoops is computed from _loops, so it is re-raised on every
		/// assignment.
		/// </summary>
		public List<LoopViewModel> Loops
		{
			set
			{
				_loops = value;
				RaisePropertyChanged(() => DisplayedLoops);
			}
		}

		/// <summary>
		/// Built fresh on each get: exact-type loops first (18-hole loops for EighteenHoles,
		/// otherwise 9-hole ones), then loops allowing either, so FirstOrDefault prefers an exact
		/// match. The LoopViewModel instances are shared, so Select/Deselect on them persists.
		/// </summary>
		public List<LoopViewModel> DisplayedLoops
		{
			get
			{
				var loops = new List<LoopViewModel>();
				if (BookingFilter.Holes == Holes.EighteenHoles)
				{
					loops.AddRange(_loops.Where(cw => cw.Loop.LoopType == Shared.Enums.TeeTimes.LoopType.EighteenHoles));
				}
				else
				{
					loops.AddRange(_loops.Where(cw => cw.Loop.LoopType == Shared.Enums.TeeTimes.LoopType.NineHoles));
				}

				loops.AddRange(_loops.Where(cw => cw.Loop.LoopType == Shared.Enums.TeeTimes.LoopType.NineOrEighteenHoles));

				return loops;
			}
		}

		public PickupViewModel<Holes> PickupHoles { get; internal set; }
		public PickupViewModel<Players> PickupPlayers { get; internal set; }
		public PickupViewModel<PartOfDay> PickupPartOfDay { get; internal set; }

		public SearchTimeViewModel()
		{
			Title = "Starttijden zoeken";

			SelectLoopCommand = new MvxCommand<LoopViewModel>(SelectLoopAndUpdateTimes);
			// Going back is allowed only while the selected date is after today, so the date never
			// moves before today.
			SelectPreviousDayCommand = new MvxAsyncCommand(SelectPreviousDayAndUpdateTimes, () => _selectedDate.Date > DateTime.Now.Date);
			SelectNextDayCommand = new MvxAsyncCommand(SelectNextDayAndUpdateTimes);

			PickupHoles = new PickupViewModel<Holes>(
						new Dictionary<Holes, string>
						{
							{ Holes.NineHoles, "9 holes" },
							{ Holes.EighteenHoles, "18 holes" }
						},
						SelectHolesAndUpdateLoopsAndTimes);

			PickupPlayers = new PickupViewModel<Players>(
						new Dictionary<Players, string>
						{
							{ Players.OnePlayer, "1 speler" },
							{ Players.TwoPlayers, "2 spelers" },
							{ Players.ThreePlayers, "3 spelers" },
							{ Players.FourPlayers, "4 spelers" }
						},
						SelectPlayersAndUpdateTimes);

			PickupPartOfDay = new PickupViewModel<PartOfDay>(
						new Dictionary<PartOfDay, string>
						{
							{ PartOfDay.Full, "Hele dag" },
							{ PartOfDay.Morning, "Ochtend" },
							{ PartOfDay.Afternoon, "Middag" }
						},
						SelectPartOfDayAndUpdateTimes);
		}

		protected override void FilterUpdated()
		{
			base.FilterUpdated();

			// Assumes BookingFilter.Course is set whenever the filter is updated.
			Title = BookingFilter.Course.Name;

			RaiseProperties();
		}

		private void RaiseProperties()
		{
			RaisePropertyChanged(() => HeaderImage);
			RaisePropertyChanged(() => Title);
			RaisePropertyChanged(() => DateTitle);
			RaisePropertyChanged(() => TimeOfDayTitle);
			RaisePropertyChanged(() => HolesTitle);
			RaisePropertyChanged(() => PlayersTitle);
		}

		public override void ViewAppearing()
		{
			base.ViewAppearing();

			// A fresh full load starts every time the view appears.
			Loader = MvxNotifyTask.Create(GetTeeTimesAndLoops);
		}

		public override void ViewDisappearing()
		{
			base.ViewDisappearing();
			// Assumes ViewAppearing ran first, so _loader is not null here.
			_loader.PropertyChanged -= LoaderPropertyChanged;
		}

		internal async Task GetTeeTimesAndLoops()
		{
			// Cleared up front so results from the previous filter don't stay visible while this
			// load runs.
			TeeTimes = new List<ITeeTimeViewModel>();
			var version = ++_loadVersion;

			var loops = await GetLoopsForSelectedCourse().ConfigureAwait(false);

			// A newer load started while the loops were fetched; leave Loops and the filter to it.
			if (version != _loadVersion)
			{
				return;
			}

			Loops = loops;

			// The previous loop is cleared because the new loop list may not contain it, for
			// example after a holes change.
			BookingFilter.ResetLoop();

			var fistLoop = DisplayedLoops.FirstOrDefault();

			// With no displayed loops no tee times are fetched, TeeTimes stays empty and
			// ShowNoData turns true when the task completes.
			if (fistLoop != null)
			{
				SelectLoopViewModel(fistLoop);
				BookingFilter.AddLoop(fistLoop.Loop);

				UpdateFilter();
				await GetAndGroupTeeTimes(fistLoop.Loop).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// The hole count changes which loops are displayed, so the whole load, loops included, is
		/// rerun.
		/// </summary>
		async Task SelectHolesAndUpdateLoopsAndTimes(Holes hole)
		{
			BookingFilter.AddHoles(hole);

			await RaisePropertyChanged(() => HolesTitle).ConfigureAwait(false);

			UpdateFilter();

			Loader = MvxNotifyTask.Create(GetTeeTimesAndLoops);
		}

		async Task SelectPlayersAndUpdateTimes(Players players)
		{
			BookingFilter.AddExpectedPlayers(players);

			await RaisePropertyChanged(() => PlayersTitle).ConfigureAwait(false);

			UpdateFilter();

			Loader = MvxNotifyTask.Create(GetTeeTimesAndLoops);
		}

		/// <summary>
		/// Bumping the version makes any load in flight discard its results; then only tee times
		/// for the tapped loop are fetched, without refetching the loops.
		/// </summary>
		private void SelectLoopAndUpdateTimes(LoopViewModel loop)
		{
			Loader = MvxNotifyTask.Create(async () =>
			{
				_loadVersion++;
				SelectLoopViewModel(loop);
				BookingFilter.AddLoop(loop.Loop);

				UpdateFilter();

				await GetAndGroupTeeTimes(loop.Loop).ConfigureAwait(false);
			});
		}

		internal async Task<List<LoopViewModel>> GetLoopsForSelectedCourse()
		{
			var response = await GetLoopsOfCourseUseCase.Do(new GetLoopsOfCourseRequest(BookingFilter.Course.CourseNumber)).ConfigureAwait(false);
			if (!response.Success)
			{
				// A failed request is treated as a course with no loops.
				return new List<LoopViewModel>();
			}

			return response.Result.Select(cw => MvxIoCProvider.Instance.IoCConstruct<LoopViewModel>().Prepare(cw)).ToList();
		}

		private void SelectLoopViewModel(LoopViewModel selectedloop)
		{
			// Only displayed loops are deselected before the chosen one is selected.
			foreach (var loop in DisplayedLoops)
			{
				loop.Deselect();
			}

			selectedloop.Select();
		}

		public string TimeOfDayTitle
		{
			get
			{
				switch (BookingFilter.PartOfDay)
				{
					case PartOfDay.Morning:
						return "Ochtend";
					case PartOfDay.Afternoon:
						return "Middag";
					default:
						return "Hele dag";
				}
			}
		}

		private async Task SelectPartOfDayAndUpdateTimes(PartOfDay partOfDay)
		{
			BookingFilter.AddPartOfDay(partOfDay);

			await RaisePropertyChanged(() => TimeOfDayTitle).ConfigureAwait(false);

			// Morning gives 00:00:00–11:59:59, Afternoon 12:00:00–23:59:59, and anything else the
			// full day 00:00:00–23:59:59.
			if (partOfDay == PartOfDay.Morning)
			{
				_selectedHourFrom = 0;
				_selectedHourTo = 12;
			}
			else if (partOfDay == PartOfDay.Afternoon)
			{
				_selectedHourFrom = 12;
				_selectedHourTo = 24;
			}
			else
			{
				_selectedHourFrom = 0;
				_selectedHourTo = 24;
			}

			UpdateFilter();

			Loader = MvxNotifyTask.Create(GetTeeTimesAndLoops);
		}

		async Task GetAndGroupTeeTimes(Shared.Models.TeeTimes.Loop loop)
		{
			// The version is read, not incremented, so this fetch belongs to the load that called
			// it.
			var version = _loadVersion;
			var teeTimes = await GetTimes(loop, (int)BookingFilter.ExpectedPlayers, new DateTime(
				_selectedDate.Date.Year,
				_selectedDate.Date.Month,
				_selectedDate.Date.Day,
				_selectedHourFrom, 0, 0),
				new DateTime(
				   _selectedDate.Date.Year,
				   _selectedDate.Date.Month,
				   _selectedDate.Date.Day,
				  _selectedHourTo - 1, 59, 59)).ConfigureAwait(false);

			// A newer load or loop selection started during the fetch; its results win.
			if (version != _loadVersion)
			{
				return;
			}

			TeeTimes = GroupTeeTimes(teeTimes);
		}

		/// <summary>
		/// Returns null for a missing slot, because an hour's last row can hold fewer than three
		/// times.
		/// </summary>
		private TeeTime GetTeeTimeOrNothing(List<TeeTime> teeTimes, int index)
		{
			if (teeTimes.Count > index)
			{
				return teeTimes[index];
			}
			else
			{
				return null;
			}
		}

		async Task<List<TeeTime>> GetTimes(Shared.Models.TeeTimes.Loop loop, int players, DateTime dateFrom, DateTime dateTo)
		{
			if (BookingFilter.Course == null)
			{
				return new List<TeeTime>();
			}

			LinqBuilder.Internal.QuerySpecification<TeeTime> specification = new AllTeeTimesQuery();

			// _selectedDate starts at DateTime.Today and only moves by whole days, so this
			// equality holds exactly on today; only then are times before now excluded.
			if (_selectedDate == DateTime.Today)
			{
				specification = new AllTeeTimesAfterPresentDateTimeQuery();
			}

			var response = await GetTeeTimesUseCase.Do(new GetTeeTimesRequest(specification,
				BookingFilter.Course.CourseNumber,
				loop.Number,
				(int)BookingFilter.Holes,
				players,
				dateFrom,
				dateTo))
				.ConfigureAwait(false);

			// A failed request yields an empty list, which shows the no-data text.
			return response.Success ? response.Result : new List<TeeTime>();
		}

		async Task SelectPreviousDayAndUpdateTimes()
		{
			_selectedDate = _selectedDate.AddDays(-1);
			BookingFilter.AddDate(_selectedDate);
			await RaisePropertyChanged(() => DateTitle);

			Loader = MvxNotifyTask.Create(GetTeeTimesAndLoops);
		}

		async Task SelectNextDayAndUpdateTimes()
		{
			_selectedDate = _selectedDate.AddDays(1);
			BookingFilter.AddDate(_selectedDate);
			await RaisePropertyChanged(() => DateTitle);

			// After moving past today, going back becomes possible, so the command's can-execute
			// state is refreshed.
			if (_selectedDate.Date > DateTime.Now.Date)
			{
				SelectPreviousDayCommand.RaiseCanExecuteChanged();
			}

			Loader = MvxNotifyTask.Create(GetTeeTimesAndLoops);
		}

		/// <summary>
		/// Groups by the hour of each start time, in ascending order, and emits a header plus rows
		/// of three per hour. Example: 08:00, 08:10, 08:20, 08:30, 09:00 gives header 8, row
		/// [08:00, 08:10, 08:20], row [08:30, null, null], header 9, row [09:00, null, null]. Order
		/// within an hour is as returned.
		/// </summary>
		internal List<ITeeTimeViewModel> GroupTeeTimes(List<TeeTime> teeTimes)
		{
			TrackItemList(teeTimes);

			var result = from t in teeTimes
						 group t by t.Time.Hours into c
						 orderby c.Key
						 select c;

			List<ITeeTimeViewModel> responses = new List<ITeeTimeViewModel>();
			foreach (var v in result)
			{
				// Add a separator
				responses.Add(MvxIoCProvider.Instance.IoCConstruct<TeeTimesGroupViewModel>().Prepare(v.Key));

				// Add TeeTimeRows

				for (int i = 0; ; i += _itemsPerBlock)
				{
					// Take never returns null; the loop ends once Skip passes the end of the group
					// and the batch is empty.
					var times = v.Skip(i).Take(_itemsPerBlock).ToList();
					if (times == null || !times.Any())
					{
						break;
					}

					responses.Add(MvxIoCProvider.Instance.IoCConstruct<TeeTimesRowViewModel>()
						.Prepare(
							(int)BookingFilter.Holes,
							BookingFilter.Course,
							GetTeeTimeOrNothing(times, 0),
							GetTeeTimeOrNothing(times, 1),
							GetTeeTimeOrNothing(times, 2)));
				}
			}

			return responses;
		}

		/// <summary>
		/// Builds one tracked item per tee time, in list order. The item id joins the course
		/// number, filter date, start time and loop name, so it needs BookingFilter.Loop, which the
		/// callers set before fetching.
		/// </summary>
		void TrackItemList(List<TeeTime> teeTimes)
		{
			var list = new ViewItemListEvent();
			list.Items = new System.Collections.Generic.List<ViewItem>();
			foreach (var time in teeTimes)
			{
				// TimeSpan custom format, e.g. 8 hours 5 minutes gives "08:05".
				var startTime = time.Time.ToString("hh\\:mm");

				var item = new ViewItem();
				item.ItemId = $"{BookingFilter.Course.CourseNumber}|{BookingFilter.Date:dd-MM-yyyy}|{startTime}|{BookingFilter.Loop.Name.ToLower()}";
				item.ItemName = string.IsNullOrEmpty(startTime) ? "00:00" : startTime;
				item.Price = BookingFilter.Course.Fee;

				item.ItemCategory = $"{BookingFilter.Holes.ToString().ToLower()}/{BookingFilter.Loop.Name.ToLower()}/{BookingFilter.Course.Name.ToLower()}";
				// Exclusivity is reported as the text "true" only when Exclusive equals 1.
				item.ItemCategory2 = time.Exclusive == 1 ? "true" : "false";
				item.Index = teeTimes.IndexOf(time);

				list.Items.Add(item);
			}

			list.ListName = "course detail";

			Tracker.TrackEcommerceEvent(Shared.Enums.Tracker.EcommerceEventType.view_item_list, list, BookingFilter.TrackingProperties);
		}
	}
}
