using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Shared.Enums;
using MideNex.Shared.Models;
using MideNex.Shared.Services;

namespace MideNex.Shared.Helpers
{
    public static class TeeHelper
    {
        /// <summary>
        /// Category index of each tee, as the course data numbers its categories: men 8 to 12, women
        /// 13 to 16 (women have no white tee).
        /// </summary>
        private static readonly Dictionary<Tee, int> MenCategories = new Dictionary<Tee, int>
        {
            { Tee.White, 8 },
            { Tee.Yellow, 9 },
            { Tee.Blue, 10 },
            { Tee.Red, 11 },
            { Tee.Orange, 12 },
        };

        private static readonly Dictionary<Tee, int> WomenCategories = new Dictionary<Tee, int>
        {
            { Tee.Yellow, 13 },
            { Tee.Blue, 14 },
            { Tee.Red, 15 },
            { Tee.Orange, 16 },
        };

        /// <summary>
        /// Above this handicap a player is advised one tee further forward.
        /// </summary>
        private const decimal HighHandicap = 36m;

        public static string GetNameForTee(Tee tee)
        {
            switch (tee)
            {
                case Tee.White:
                    return "Wit";
                case Tee.Yellow:
                    return "Geel";
                case Tee.Blue:
                    return "Blauw";
                case Tee.Red:
                    return "Rood";
                case Tee.Orange:
                    return "Oranje";
                case Tee.OnBaan:
                    return "Op de baan";
                default:
                    return "Geen tee";
            }
        }

        /// <summary>
        /// Women play the women's categories, everyone else the men's. A tee that has no category
        /// for the gender throws KeyNotFoundException.
        /// </summary>
        public static int DetermineCategoryByTeeAndGender(Tee tee, Gender gender)
        {
            return CategoriesFor(gender)[tee];
        }

        /// <summary>
        /// Men play from yellow and women from red; with a handicap above 36 blue and orange.
        /// </summary>
        public static Tee GetPredeterminedTeeForPlayer(Gender gender, decimal handicap)
        {
            if (gender == Gender.Female)
                return handicap > HighHandicap ? Tee.Orange : Tee.Red;

            return handicap > HighHandicap ? Tee.Blue : Tee.Yellow;
        }

        /// <summary>
        /// The tees of the loop that have a category for the gender, in tee order, with the
        /// category's playing handicap and qualifying flag.
        /// </summary>
        public static async Task<List<TeeWrapper>> GetAvailableTeesForLoop(int courseId, int loopId, Gender gender, bool onlyQualifying)
        {
            var loop = await new LoopService().GetLoop(courseId, loopId).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
            var tees = new List<TeeWrapper>();

            foreach (var tee in CategoriesFor(gender).OrderBy(t => t.Key))
            {
                var category = loop.Categories?.FirstOrDefault(c => c.CategoryIndex == tee.Value);

                if (category == null || (onlyQualifying && !category.IsQualifying))
                    continue;

                tees.Add(new TeeWrapper
                {
                    Tee = tee.Key,
                    PlayingHandicap = category.PlayingHandicap,
                    IsQualifying = category.IsQualifying
                });
            }

            return tees;
        }

        private static Dictionary<Tee, int> CategoriesFor(Gender gender)
        {
            return gender == Gender.Female ? WomenCategories : MenCategories;
        }
    }
}
