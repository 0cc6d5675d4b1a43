using FluentValidation;
using MideNex.Shared.Models.ScoreCard;

namespace MideNex.ForeignScorecard.Domain.Entities
{
    /// <summary>
    /// Checks one hole of a foreign score card: a played hole takes at least one stroke.
    /// </summary>
    public class ForeignHoleScoreValidator : AbstractValidator<Score>
    {
        public ForeignHoleScoreValidator()
        {
            RuleFor(s => s.NumberOfStrokes).GreaterThan(0);
        }
    }
}
