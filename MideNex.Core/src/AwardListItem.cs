/*
 * Holds one shelf of awards for a list view: a title, subtitle, motivation text and the
 * AwardOnShelf entries shown on it. Setters raise change notifications so bound views refresh, and
 * replacing Awards also refreshes the derived count. Tapping an entry goes through
 * SelectAwardCommand, which hands off to that entry's own NavigateToAward command.
 */
using MideNex.Shared.Enums.Awards;
using MideNex.Shared.Interfaces;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Collections.Generic;

namespace MideNex
{
    public class AwardListItem : MvxNotifyPropertyChanged
    {
        public void AwardsListItem()
        {
        }

        public AwardShelfType ShelfType { get; set; }

        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        private string _subTitle;
        public string SubTitle
        {
            get
            {
                return _subTitle;
            }
            set
            {
                _subTitle = value;
                RaisePropertyChanged(() => SubTitle);
            }
        }

        private string _motivation;
        public string Motivation
        {
            get
            {
                return _motivation;
            }
            set
            {
                _motivation = value;
                RaisePropertyChanged(() => Motivation);
            }
        }

        private List<AwardOnShelf> _awards;
        public List<AwardOnShelf> Awards
        {
            get
            {
                return _awards;
            }
            set
            {
                _awards = value;
                // NumberOfAwards is computed from _awards and has no setter, so it is raised here;
                // without this a bound count keeps its old value.
                RaisePropertyChanged(() => NumberOfAwards);
                RaisePropertyChanged(() => Awards);
            }
        }

        public int NumberOfAwards
        {
            get
            {
                // With no list set this reports 1, not 0; an empty list reports 0.
                if (_awards == null)
                {
                    return 1;
                }
                return _awards.Count;
            }
        }

        /// <summary>
        /// The command does no work of its own: it runs the passed entry's NavigateToAward, and
        /// that command decides whether navigation happens.
        /// </summary>
        private MvxCommand<AwardOnShelf> _selectAwardCommand = new MvxCommand<AwardOnShelf>((obj) =>
        {
            obj.NavigateToAward.Execute();
        });
        public MvxCommand<AwardOnShelf> SelectAwardCommand
        {
            get
            {
                return _selectAwardCommand;
            }
        }
        public AwardListItem() : base()
        {
        }
    }
}
