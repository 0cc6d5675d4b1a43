/*
 * Finds the category of a course loop that matches a tee and gender, by loading the loop through a
 * new LoopService and matching the index that TeeHelper derives.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Shared.Enums;
using MideNex.Shared.Helpers;
using MideNex.Shared.Models.Course;

namespace MideNex.Shared.Services
{
    public class CategoryService
    {
        public async Task<Category> GetCategory(int courseId, int loopId, Tee tee, Gender gender)
        {
            var loopService = new LoopService();
            var loop = await loopService.GetLoop(courseId, loopId);

            if (loop is null)
            {
                return null;
            }

            // A missing loop, any exception from the index lookup or search, and no matching
            // category all give null, so callers cannot tell these cases apart.
            try
            {
                var categoryIndex = TeeHelper.DetermineCategoryByTeeAndGender(tee, gender);

                return loop.Categories.FirstOrDefault(category => category.CategoryIndex == categoryIndex);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
