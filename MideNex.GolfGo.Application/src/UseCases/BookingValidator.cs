/*
 * Defines FluentValidation rules for a Booking, tagging each failing rule with an error code from
 * "1" to "7".
 */
using FluentValidation;
using MideNex.GolfGo.Domain.Entitites.Booking;

namespace MideNex.GolfGo.Application.UseCases
{
    public class BookingValidator : AbstractValidator<Booking>
    {
        /// <summary>
        /// This field is public, static and mutable, and its value is read when a validator is
        /// constructed. Changing it therefore affects only validators built afterwards.
        /// </summary>
        public static int MinPhoneNumberLength = 7;
        public BookingValidator()
        {   
            RuleFor(b => b.Booker)
                .NotNull().WithErrorCode("1");
            // A CourseNumber of 0 fails with code 2.
            RuleFor(b => b.CourseNumber)
                .NotEqual(0)
                .WithErrorCode("2");
            RuleFor(b => b.LoopNumbers)
                .NotEmpty()
                .WithErrorCode("3");
            // UtcNow is read once, when the validator is constructed. Any Date earlier than that
            // instant fails with code 4.
            RuleFor(b => b.Date)
                .GreaterThanOrEqualTo(System.DateTime.UtcNow)
                .WithErrorCode("4");
            RuleFor(b => b.Consent)
                .Equal(true)
                .WithErrorCode("5");
            // An empty value and one shorter than MinPhoneNumberLength (7 by default) both report
            // code 6.
            RuleFor(b => b.PhoneNumber)
                .NotEmpty()
                .WithErrorCode("6")
                .MinimumLength(MinPhoneNumberLength)
                .WithErrorCode("6");
            RuleFor(b => b.Booker.PlayerType)
                .NotNull()
                .WithErrorCode("7");
        }
    }
}
