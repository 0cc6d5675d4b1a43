/*
 * One row of up to three tee times. Prepare builds a TeeTimeViewModel for each of the three slots,
 * even when that slot's TeeTime is null, as GroupTeeTimes passes for short rows. It gives each the
 * same course and hole count and returns the row for chaining; TeeTimeViews is not set by Prepare.
 */
using MideNex.GolfGo.Domain.Entities;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MvvmCross.IoC;
using System.Collections.Generic;

namespace MideNex.ViewModels.GolfGo.TeeTimesViewModels
{
	public class TeeTimesRowViewModel : ITeeTimeViewModel
	{
		public List<TeeTimeViewModel> TeeTimeViews { get; internal set; }
		public TeeTimeViewModel Block1 { get; private set; }
		public TeeTimeViewModel Block2 { get; private set; }
		public TeeTimeViewModel Block3 { get; private set; }

		public TeeTimesRowViewModel Prepare(int? holes, Course course, TeeTime teeTime1, TeeTime teeTime2 = null, TeeTime teeTime3 = null)
		{
			Block1 = MvxIoCProvider.Instance.IoCConstruct<TeeTimeViewModel>().Prepare(teeTime1, course, holes);
			Block2 = MvxIoCProvider.Instance.IoCConstruct<TeeTimeViewModel>().Prepare(teeTime2, course, holes);
			Block3 = MvxIoCProvider.Instance.IoCConstruct<TeeTimeViewModel>().Prepare(teeTime3, course, holes);

			return this;
		}
	}
}
