/*
 * Wraps a timeline record for one list cell: Prepare stores the record and the reactions action,
 * and Id, MemberId, Text, PhotoUrl and Created read straight from that record. Prepare must run
 * before any of those properties is read. The call to action, its command and the score card
 * result items are set separately, and each raises a property change notification through
 * SetProperty.
 */
using System;
using System.Collections.Generic;
using MideNex.Shared.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace MideNex.Core.PresentableModels.Timeline
{
    /// <summary>
    /// One cell of the timeline, built from a Timeline; ReactionsCommand opens its reactions
    /// through the action given to Prepare.
    /// </summary>
    public class BasePresentableTimelineItem : MvxNotifyPropertyChanged
    {
        private Shared.Models.Timeline _timeline;
        private Action<BasePresentableTimelineItem> _goToReactions;
        private TimelineCallToAction _callToAction;
        private IMvxAsyncCommand _callToActionCommand;
        private List<ScoreCardResultItem> _scoreCardResultItems;

        public BasePresentableTimelineItem()
        {
            // CanExecute reports false until Prepare has supplied a non-null reactions action.
            ReactionsCommand = new MvxCommand(() => _goToReactions(this), () => _goToReactions != null);
        }

        public void Prepare(Shared.Models.Timeline timeline, Action<BasePresentableTimelineItem> goToReactions)
        {
            _timeline = timeline;
            _goToReactions = goToReactions;
        }

        /// <summary>
        /// Reads through _timeline, so this and the next four properties throw if Prepare has not
        /// run or was given a null record.
        /// </summary>
        public int Id => _timeline.Id;

        public int MemberId => _timeline.MemberId;

        public string Text => _timeline.Text;

        public string PhotoUrl => _timeline.PhotoUrl;

        public DateTime Created => _timeline.Created;

        public IMvxCommand ReactionsCommand { get; }

        public TimelineCallToAction CallToAction
        {
            get { return _callToAction; }
            set { SetProperty(ref _callToAction, value); }
        }

        public IMvxAsyncCommand CallToActionCommand
        {
            get { return _callToActionCommand; }
            set { SetProperty(ref _callToActionCommand, value); }
        }

        public List<ScoreCardResultItem> ScoreCardResultItems
        {
            get { return _scoreCardResultItems; }
            set { SetProperty(ref _scoreCardResultItems, value); }
        }
    }
}
