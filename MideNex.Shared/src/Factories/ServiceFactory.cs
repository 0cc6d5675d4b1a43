/*
 * Supplies swappable delegates that build the course and score card services, defaulting to the
 * concrete Services classes.
 */
using System;
using MideNex.Shared.Interfaces.Services;

namespace MideNex.Shared.Factories
{
    public class ServiceFactory
    {
        public static Func<ICourseService> CreateCourseService = () => new Services.CourseService();
        public static Func<IScoreCardService> CreateScoreCardService = () => new Services.ScoreCardService();
    }
}
