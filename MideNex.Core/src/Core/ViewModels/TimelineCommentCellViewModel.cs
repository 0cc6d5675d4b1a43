/*
 * Drives one comment cell in the timeline. Prepare stores the comment and whether it belongs to
 * the current user, then rebuilds ProfileOpenCommand. That command can run only when a comment
 * with a positive MemberId is set. Running it opens the user's own profile screen for their own
 * comment, or otherwise a friend's profile for the comment's member.
 */
using System;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.Models;
using MideNex.Shared.Models;
using MideNex.ViewModels.Friends;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MideNex.Helpers;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace MideNex.Core.ViewModels
{
    public class TimelineCommentCellViewModel : MvxViewModel, IMvxCellViewModel<TimelineComment>
    {
        [MvxInject]
        public IMvxNavigationService NavigationService { get; set; }

        public TimelineCommentCellViewModel()
        {
            // Building the command here keeps ProfileOpenCommand non-null before Prepare runs. It
            // cannot execute yet because CellModel is still null.
            InitializeCommands();
        }

        
        public IMvxAsyncCommand ProfileOpenCommand { get; private set; }

        public TimelineComment CellModel { get; set; }

        /// <summary>
        /// Throws NullReferenceException if read before Prepare sets CellModel.
        /// </summary>
        public string PhotoUrl => CellModel.PhotoUrl;

        private bool _isMyComment;
        
        public IMvxCellViewModel<TimelineComment> Prepare(TimelineComment item, bool isMyComment)
        {
            _isMyComment = isMyComment;
            CellModel = item;
            InitializeCommands();

            return this;
        }

        private void InitializeCommands()
        {
            ProfileOpenCommand = new MvxAsyncCommand(DoOpenProfile, () => _canOpenProfile);
        }


        /// <summary>
        /// For example, a MemberId of 0 or -1 leaves the command disabled even after Prepare.
        /// </summary>
        private bool _canOpenProfile => CellModel != null && CellModel.MemberId > 0;
        private async Task DoOpenProfile()
        {
            // An own comment opens ProfileOverrideViewModel with no parameter. Any other comment
            // passes its MemberId in a FriendParameter to FriendViewModel.
            if (_isMyComment)
            {
                await NavigationService.Navigate(typeof(ProfileOverrideViewModel)).ConfigureAwait(false);
                return;
            }
            await NavigationService.Navigate<FriendParameter>(typeof(FriendViewModel), new FriendParameter { MemberId = CellModel.MemberId }).ConfigureAwait(false);
        }
    }
}
