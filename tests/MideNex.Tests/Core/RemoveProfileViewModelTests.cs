/*
 * Checks that typing the exact confirmation word enables the delete button and raises
 * PropertyChanged for ButtonEnabled, which a bound layout needs in order to refresh.
 */
using System.Collections.Generic;
using MideNex.Core.ViewModels;
using Xunit;

namespace MideNex.Tests.Core
{
    public class RemoveProfileViewModelTests
    {
        [Fact]
        public void Typing_the_confirmation_word_announces_the_enabled_button_to_the_layout()
        {
            var viewModel = new RemoveProfileViewModel();
            var announced = new List<string>();
            viewModel.PropertyChanged += (s, e) => announced.Add(e.PropertyName);

            // Case matters: the account test expects the lower-case word to leave the button
            // disabled.
            viewModel.UserInput = "DELETE";

            Assert.True(viewModel.ButtonEnabled);
            Assert.Contains(nameof(RemoveProfileViewModel.ButtonEnabled), announced);
        }
    }
}
