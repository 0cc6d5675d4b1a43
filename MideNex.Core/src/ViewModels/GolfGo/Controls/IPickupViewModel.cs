/*
 * Picker view model: commands to show, to select a string option and to cancel, plus the option
 * values and a ShowSelection flag.
 */
using System.Collections.Generic;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.GolfGo.Controls
{
    public interface IPickupViewModel : IMvxViewModel
    {
        IMvxCommand ShowCommand { get; }
        IMvxCommand<string> SelectCommand { get; }
        IMvxCommand CancelCommand { get; }

        List<string> OptionsValues { get; }

        bool ShowSelection { get; }
    }
}
