/*
 * A LinqBuilder course specification whose expression is the constant true, so it accepts every
 * course and filters nothing.
 */
using System;
using System.Linq.Expressions;

namespace MideNex.GolfGo.Domain.Entities.Courses.Specifications
{
    public class AllCoursesQuery:LinqBuilder.Internal.QuerySpecification<Course>
    {
        public AllCoursesQuery():base()
        { }

        public override Expression<Func<Course, bool>> AsExpression()
        {
            return course => true;
        }
    }
}
