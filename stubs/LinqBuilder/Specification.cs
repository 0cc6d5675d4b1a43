// Stands in for LinqBuilder (1.x specification API): ISpecification<T>, the QuerySpecification<T> base of the app's queries, and ExeSpec to run one over a list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace LinqBuilder
{
    public interface ISpecification<TEntity> where TEntity : class
    {
        Expression<Func<TEntity, bool>> AsExpression();
    }

    public static class SpecificationExtensions
    {
        public static IEnumerable<TEntity> ExeSpec<TEntity>(this IEnumerable<TEntity> collection, ISpecification<TEntity> specification)
            where TEntity : class
        {
            return collection.Where(specification.AsExpression().Compile());
        }
    }
}

namespace LinqBuilder.Internal
{
    public abstract class QuerySpecification<TEntity> : ISpecification<TEntity> where TEntity : class
    {
        protected QuerySpecification()
        {
        }

        public abstract Expression<Func<TEntity, bool>> AsExpression();
    }
}
