/*
 * Hour header in the tee-time list: Prepare turns an hour into a TimeSpan, and Title formats it
 * without padding, e.g. 8 becomes "8:00".
 */
using MideNex.GolfGo.Domain.Entities;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using System;

namespace MideNex.ViewModels.GolfGo.TeeTimesViewModels
{
	public class TeeTimesGroupViewModel : ITeeTimeViewModel
	{
		TimeSpan _hour;

		public string Title => _hour.ToString("h\\:mm");

		public TeeTimesGroupViewModel Prepare(int hour)
		{
			_hour = new TimeSpan(hour, 0, 0);

			return this;
		}
	}
}
