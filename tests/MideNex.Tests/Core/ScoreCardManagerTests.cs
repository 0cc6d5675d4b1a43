/*
 * Feeds ConvertScoreCardResults one card in several states and compares its item texts, in order
 * and by count, with the expected fragments. A non-qualifying card gives no items. A qualifying
 * approved card gives a handicap line plus the birdie and hole-in-one lines. A registered card
 * gives only the handicap line.
 */
using System.Collections.Generic;
using System.Linq;
using MideNex.Core.Services;
using MideNex.Shared.Enums;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Models.ScoreCard;
using Xunit;

namespace MideNex.Tests.Core
{
    public class ScoreCardManagerTests
    {
        [Theory]
        [InlineData(false, 55, 55, ScoreCardStatus.Approved, "")]
        [InlineData(true, 55, 55, ScoreCardStatus.Approved, "niet gelukt|*2 birdies*|*1 hole-in-one*")]
        [InlineData(true, 55, 54, ScoreCardStatus.Approved, "Mijn handicap wordt|*2 birdies*|*1 hole-in-one*")]
        [InlineData(true, 54, 55, ScoreCardStatus.Approved, "Mijn handicap wordt|*2 birdies*|*1 hole-in-one*")]
        [InlineData(true, 36, 35, ScoreCardStatus.Registered, "Mijn handicap wordt")]
        public void Only_a_qualifying_card_gives_results_and_a_registered_one_only_its_handicap(bool qualifying, int before, int after, ScoreCardStatus status, string expected)
        {
            // The four holes give two birdies (3 on par 4, 4 on par 5), one hole-in-one (1 on par
            // 3) and one par.
            Score S(int par, int strokes) => new Score { Hole = new Hole { Par = par }, NumberOfStrokes = strokes };
            var card = new ScoreCard
            {
                IsQualifying = qualifying, HandicapBeforeScoreCard = before, HandicapAfterApproval = after, Status = status,
                Scores = new List<Score> { S(4, 3), S(5, 4), S(3, 1), S(4, 4) }
            };

            var texts = new ScoreCardManager().ConvertScoreCardResults(card).Select(i => i.Text).ToList();

            // An empty expectation splits into zero fragments, so the non-qualifying case requires
            // no items at all.
            var fragments = expected.Split('|', System.StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(fragments.Length, texts.Count);
            Assert.All(fragments.Zip(texts), p => Assert.Contains(p.First, p.Second));
        }
    }
}
