/*
 * Represents one hole's score on a scorecard for display and editing, and writes every stroke
 * change straight into the wrapped Score. A change to NumberOfStrokes, whether from the add and
 * subtract commands or from text entry, updates the Score and announces the derived display
 * properties. It then runs the optional store command with the hole index and the update command
 * with this instance. CreatePresentableScores builds a whole card, numbering holes from a start
 * index and wiring both callbacks; editing is gated by CanChangeScore.
 */
using MideNex.Shared.Models.ScoreCard;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace MideNex
{
    public class PresentableScore : MvxNotifyPropertyChanged
    {
        private bool _canChangeScore;

        public PresentableScore(Score score, int holeIndex, bool isMyCard = true, bool isEditable = false)
        {
            HoleIndex = holeIndex;
            Score = score;
            IsMyCard = isMyCard;
            IsEditable = isEditable;
            // Runs the setter with the value already stored, so derived properties are announced
            // once. The callbacks are still null here, because the object initializer assigns them
            // only after the constructor returns.
            NumberOfStrokes = score.NumberOfStrokes;

            // From an empty hole the first tap jumps to par rather than to 1: with par 4, 0
            // becomes 4, then 5, 6 and so on, with no upper bound.
            AddStrokeCommand = new MvxCommand(() =>
            {
                if (CanAddStroke)
                {
                    if (NumberOfStrokes == 0)
                    {
                        NumberOfStrokes = Score.Hole.Par;
                    }
                    else
                    {
                        NumberOfStrokes += 1;
                    }
                }
            });

            // CanSubstractStroke requires a positive count, so this command stops at 0: 1 becomes
            // 0 and a further tap does nothing.
            SubstractStrokeCommand = new MvxCommand(() =>
            {
                if (CanSubstractStroke)
                {
                    NumberOfStrokes -= 1;
                }
            });

            // Holes that already have strokes start editable; CreatePresentableScores also unlocks
            // the first hole regardless.
            CanChangeScore = score.NumberOfStrokes > 0;
        }

        public Score Score { get; }

        public bool IsMyCard { get; }

        public bool IsEditable { get; }

        public int NumberOfStrokes
        {
            get
            {
                return Score.NumberOfStrokes;
            }
            set
            {
                // The Score is updated before the callbacks, so the store and update commands see
                // the new count.
                UpdateScore(value);

                if (StoreCurrentScorecardCommand != null)
                {
                    StoreCurrentScorecardCommand.Execute(HoleIndex);
                }

                if (UpdateCommand != null)
                {
                    UpdateCommand.Execute(this);
                }
            }
        }

        public Color TextColor
        {
            get
            {
                if (!CanChangeScore)
                {
                    return Colors.Silver;
                }

                return Colors.PrimaryBlue;
            }
        }

        /// <summary>
        /// The null checks on the commands matter because the constructor reaches here before
        /// either command exists.
        /// </summary>
        private void UpdateScore(int numberOfStrokes)
        {
            Score.NumberOfStrokes = numberOfStrokes;
            RaisePropertyChanged(() => NumberOfStrokes);
            RaisePropertyChanged(() => NumberOfStrokesText);
            RaisePropertyChanged(() => NumberOfStrokesSeperateHint);

            RaisePropertyChanged(() => SubstractStrokeCommand);
            RaisePropertyChanged(() => AddStrokeCommand);
            
            RaisePropertyChanged(() => CanSubstractStroke);
            RaisePropertyChanged(() => CanAddStroke);
            RaisePropertyChanged(() => CanChangeScore);
            RaisePropertyChanged(() => TextColor);

            AddStrokeCommand?.RaiseCanExecuteChanged();
            SubstractStrokeCommand?.RaiseCanExecuteChanged();
        }

        public string CorrectedStrokes
        {
            get
            {
                return Score.AdjustedStrokes.ToString();
            }
        }

        /// <summary>
        /// For example, 6 strokes gives "6 &gt; "; NumberOfStrokesText uses the same form when
        /// IsAdjusted is true.
        /// </summary>
        public string Correction
        {
            get
            {
                return $"{Score.NumberOfStrokes} > ";
            }
        }

        public bool IsAdjusted
        {
            get
            {
                return Score.AdjustedStrokes != Score.NumberOfStrokes && !IsEditable;
            }
        }

        /// <summary>
        /// Par 4 with personal par 5 gives "+1", personal par 3 gives "-1", and equal pars give an
        /// empty string.
        /// </summary>
        public string PersonParText
        {
            get
            {
                if (Score.Hole.PersonalPar < Score.Hole.Par)
                {
                    return $"-{Score.Hole.Par - Score.Hole.PersonalPar}";
                }
                else if (Score.Hole.PersonalPar > Score.Hole.Par)
                {
                    return $"+{Score.Hole.PersonalPar - Score.Hole.Par}";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string NumberOfStrokesSeperateHint
        {
            get
            {
                if (!IsBelowMinimumNumberOfStrokes(NumberOfStrokes))
                {
                    return $"{NumberOfStrokes}";
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                NumberOfStrokesText = value;
            }
        }

        public string HintText
        {
            get
            {
                return "-";
            }
        }

        /// <summary>
        /// An adjusted, read-only score shows as "6 &gt; "; otherwise a positive count shows as
        /// digits and 0 shows as null rather than empty.
        /// </summary>
        public string NumberOfStrokesText
        {
            get
            {
                if (IsAdjusted)
                {
                    return $"{NumberOfStrokes} > ";
                }
                else
                {
                    if (!IsBelowMinimumNumberOfStrokes(NumberOfStrokes))
                    {
                        return $"{NumberOfStrokes}";
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            set
            {
                // Text input goes through the full NumberOfStrokes setter: "7" stores 7, while
                // empty or non-numeric text such as "x" stores 0 and clears the hole.
                if (int.TryParse(value, out int intValue))
                {
                    NumberOfStrokes = intValue;
                }
                else
                {
                    NumberOfStrokes = 0;
                }
            }
        }

        public Color CorrectionTextColor
        {
            get
            {
                return Colors.PrimaryBlueLight;
            }
        }

        public bool ShowYellowOrRedCircle
        {
            get
            {
                return ShowRedCircle || ShowYellowCircle;
            }
        }

        public int HoleIndex { get; }

        public bool ShowRedCircle
        {
            get
            {
                return Score.IsBirdie;
            }
        }

        public bool ShowYellowCircle
        {
            get
            {
                return Score.IsEagle || Score.IsAlbatros || Score.IsHoleInOne;
            }
        }

        public MvxCommand AddStrokeCommand { get; internal set; }

        public MvxCommand SubstractStrokeCommand { get; internal set; }

        public bool CanChangeScore
        {
            get { return _canChangeScore; }
            // Dependent names are raised as strings, so renaming CanSubstractStroke, CanAddStroke
            // or TextColor means updating these literals too.
            set { _canChangeScore = value; RaisePropertyChanged("CanChangeScore"); RaisePropertyChanged("CanSubstractStroke");
                RaisePropertyChanged("CanAddStroke");
                RaisePropertyChanged("TextColor");
            }
        }

        public bool CanSubstractStroke
        {
            get { return NumberOfStrokes > 0 && CanChangeScore; }
        }

        public bool CanAddStroke
        {
            get { return CanChangeScore; }
        }

        /// <summary>
        /// Private, so only the object initializer in CreatePresentableScores sets these; scores
        /// built directly through the constructor never call back.
        /// </summary>
        private MvxCommand<PresentableScore> UpdateCommand { get; set; }
        private MvxCommand<int> StoreCurrentScorecardCommand { get; set; }

        public void ResetScore()
        {
            CanChangeScore = false;
        }

        /// <summary>
        /// With startIndex 1 and three scores, the holes get indexes 1, 2 and 3; a null list throws
        /// from ToList.
        /// </summary>
        public static ObservableCollection<PresentableScore> CreatePresentableScores(
            List<Score> scores,
            MvxCommand<PresentableScore> updateCommand = null,
            MvxCommand<int> storeCurrentScorecardCommand = null,
            bool isMyCard = true,
            bool isEditable = false,
            int startIndex = 1)
        {
            var presentableScores = new ObservableCollection<PresentableScore>();
            int idx = startIndex;

            foreach (var score in scores.ToList())
            {
                presentableScores.Add(new PresentableScore(score, idx, isMyCard, isEditable)
                {
                    UpdateCommand = updateCommand,
                    StoreCurrentScorecardCommand = storeCurrentScorecardCommand
                });

                idx++;
            }

            // Only the first hole is forced editable, and later holes stay locked unless already
            // scored. An empty list returns an empty collection.
            if (presentableScores != null && presentableScores.Any())
            {
                presentableScores.First().CanChangeScore = true;
            }

            return presentableScores;
        }

        private bool IsBelowMinimumNumberOfStrokes(int? value)
        {
            if (value == null || value <= 0)
            {
                return true;
            }

            return false;
        }

    }
}
