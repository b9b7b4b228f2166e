/*
 * Query helpers for sorting by a property named at runtime and for cutting a query into one page.
 * OrderBy builds a Queryable sort call as an expression tree so the provider can translate it;
 * GetPage counts rows, lets PageResult clamp the paging figures, then fetches rows.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace EmailServer.DATA
{
    public static class IQueryableExtension
    {
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> query, string columnName, bool ascending = true) where T : class
        {
            // An empty or whitespace name leaves the query unsorted; an unknown property name
            // makes Expression.Property throw.
            if (string.IsNullOrWhiteSpace(columnName))
                return query;

            var param = Expression.Parameter(query.ElementType, string.Empty);

            var property = Expression.Property(param, columnName);

            var lambda = Expression.Lambda(property, param);

            string method = ascending ? "OrderBy" : "OrderByDescending";

            // For a string column "Name" this becomes Queryable.OrderBy<T,string>(query, x =>
            // x.Name), quoted so the lambda stays an expression tree.
            Expression methodCallExpression = Expression.Call(typeof(Queryable), method, new Type[] { query.ElementType, property.Type }, query.Expression, Expression.Quote(lambda));

            return query.Provider.CreateQuery<T>(methodCallExpression);
        }

        public static PageResult<T> GetPage<T>(this IQueryable<T> query, int page, int pageSize) where T : class
        {
            // Counting first lets the requested page be clamped to the real page count before Skip
            // is computed.
            var result = new PageResult<T>(page, pageSize, query.Count());

            try
            {
                if (result.RowCount > 0)
                {
                    result.Results = query.Skip(result.Skip).Take(result.PageSize).ToArray();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }
    }
}
