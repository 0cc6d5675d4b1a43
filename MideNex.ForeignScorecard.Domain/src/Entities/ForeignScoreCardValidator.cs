/*
 * Validation rules for a ForeignScoreCard, each check tagged with a string error code where one is
 * given; each hole score is checked by a nested ForeignHoleScoreValidator.
 */
using FluentValidation;
using MideNex.Shared.Models.ScoreCard;

namespace MideNex.ForeignScorecard.Domain.Entities
{
    public class ForeignScoreCardValidator : AbstractValidator<ForeignScoreCard>
    {
        public ForeignScoreCardValidator()
        {
            RuleFor(s => s.Country).NotNull().WithErrorCode("908");
            RuleFor(s => s.CourseName).NotEmpty().WithErrorCode("907");
            RuleFor(s => s.LoopName).NotEmpty().WithErrorCode("906");
            // No error code is given here, so failures keep FluentValidation's default codes.
            RuleFor(s => s.Holes).NotEqual(0).NotEmpty();
            RuleFor(s => s.Tee).NotNull();
            // Both ends are inclusive: 20 and 90 pass, while 19.9 fails with code 901.
            RuleFor(s => s.CourseRate).InclusiveBetween(20, 90).WithErrorCode("901");
            RuleFor(s => s.SlopeRate).InclusiveBetween(55, 155).WithErrorCode("902");
            RuleFor(s => s.Par).InclusiveBetween(27, 90).WithErrorCode("903");
            // Marker is required only on qualifying cards.
            RuleFor(s => s.Marker).NotEmpty().When(c => c.IsQualifying).WithErrorCode("904");
            RuleFor(s => s.Stableford).NotEmpty().WithErrorCode("905");
            RuleForEach(c => c.HoleScores).SetValidator(new ForeignHoleScoreValidator()!);
        }
    }
}
