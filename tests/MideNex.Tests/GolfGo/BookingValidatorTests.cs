/*
 * Builds a valid booking and breaks one value per case. The validator must then report exactly
 * that case's error code, or none for the complete booking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideNex.GolfGo.Application.UseCases;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Shared.Domain.Entities;
using Xunit;

namespace MideNex.Tests.GolfGo
{
    public class BookingValidatorTests
    {
        [Theory]
        [InlineData("complete", null)]
        [InlineData("no course", "2")]
        [InlineData("no loops", "3")]
        [InlineData("in the past", "4")]
        [InlineData("no consent", "5")]
        [InlineData("no phone", "6")]
        [InlineData("6 digit phone", "6")]
        [InlineData("booker of no kind", "7")]
        public void A_booking_fails_only_on_the_broken_value_with_its_code(string change, string code)
        {
            // A booker with a null player type fails with code 7.
            var booker = new Player(1, "Piet", "Ede", null, change == "booker of no kind" ? (PlayerType?)null : PlayerType.Greenfee);
            // A date one minute in the past fails with 4. A missing phone and the six-digit
            // "061234" both fail with 6, while seven digits pass.
            var booking = new Booking(booker)
                .AddCourse(change == "no course" ? 0 : 12)
                .AddLoops(change == "no loops" ? new List<int>() : new List<int> { 1 })
                .AddDate(change == "in the past" ? DateTime.UtcNow.AddMinutes(-1) : DateTime.UtcNow.AddDays(1))
                .SetConsent(change != "no consent")
                .AddPhoneNumber(change == "no phone" ? null : change == "6 digit phone" ? "061234" : "0612345");

            // Codes are made distinct, so repeated errors of one kind count once.
            var codes = new BookingValidator().Validate(booking).Errors.Select(e => e.ErrorCode).Distinct();

            Assert.Equal(code == null ? new string[0] : new[] { code }, codes);
        }
    }
}
