/*
 * Drop-down style picker over a dictionary that maps option keys to display strings. ShowCommand
 * toggles the list. SelectCommand receives a display string, finds its key and hides the list
 * before awaiting the callback supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.GolfGo.Controls
{
	public class PickupViewModel<T> : MvxViewModel, IPickupViewModel
	{
		private Func<T, Task> _select;
		private Dictionary<T, string> _options;
		private bool _showSelection;

		public PickupViewModel(Dictionary<T, string> dictionary, Func<T, Task> select)
		{
			_select = select;
			_options = dictionary;
			ShowCommand = new MvxCommand(ShowSelect);
			SelectCommand = new MvxCommand<string>(Select);
		}

		public List<string> OptionsValues => _options.Values.ToList();

		public IMvxCommand ShowCommand { get; private set; }
		public IMvxCommand<string> SelectCommand { get; private set; }
		public IMvxCommand CancelCommand { get; private set; }

		private void Select(string obj)
		{
			// Matches by display string, so with duplicate strings the first entry wins; an
			// unknown string yields the default pair, and default(T) reaches the callback.
			KeyValuePair<T, string> selectedObj = _options.FirstOrDefault(c => c.Value == obj);
			MvxNotifyTask.Create(async () => await SelectAndUpdate(selectedObj.Key)
					.ConfigureAwait(false));
		}

		public bool ShowSelection
		{
			get => _showSelection;
			set
			{
				_showSelection = value;
				RaisePropertyChanged(() => ShowSelection);
			}
		}

		private void ShowSelect()
		{
			// Toggles, so the same command both opens and closes the list.
			ShowSelection = !_showSelection;
		}

		private async Task SelectAndUpdate(T obj)
		{
			// Hidden before the callback is awaited, so the list closes even while the callback is
			// still running.
			ShowSelection = false;
			await _select.Invoke(obj)
				.ConfigureAwait(false);
		}
	}
}
