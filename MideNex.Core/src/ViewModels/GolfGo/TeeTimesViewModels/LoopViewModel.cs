/*
 * Wraps a Loop for a selectable list: Prepare stores the loop and returns the instance for
 * chaining, Title shows its name, and Select/Deselect set Selected with change notification.
 */
using MideNex.Shared.Models.TeeTimes;
using MvvmCross.ViewModels;
using Way.Xam.Mvx.UIHelpers.Helpers;

namespace MideNex.ViewModels.GolfGo.TeeTimesViewModels
{
	public class LoopViewModel : MvxViewModel, IVerticalFilter
	{
		public Loop Loop { get; private set; }
		bool _selected;

		public bool Selected
		{
			get { return _selected; }
			set
			{
				SetProperty(ref _selected, value);
			}
		}

		public string Title => Loop?.Name;

		public LoopViewModel Prepare(Loop loop)
		{
			Loop = loop;

			return this;
		}

		public void Select()
		{
			Selected = true;
		}

		public void Deselect()
		{
			Selected = false;
		}
	}
}
