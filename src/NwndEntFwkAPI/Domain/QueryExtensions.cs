namespace NwndEntFwkAPI.Domain
{
    using System.Linq;
    using System.Linq.Dynamic.Core;

    /// <summary>
    /// Sorting shared by the business objects
    /// </summary>
    internal static class QueryExtensions
    {
        /// <summary>
        /// Order by a "Column asc|desc" sort expression; one without a column (blank, or " asc|desc")
        /// orders by the primary key
        /// </summary>
        /// <typeparam name="T">Entity type</typeparam>
        /// <param name="query">Query</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <param name="primaryKey">Primary key column</param>
        /// <returns>Ordered query</returns>
        internal static IQueryable<T> OrderBySortExpression<T>(this IQueryable<T> query, string sortExpression, string primaryKey)
        {
            string expression = (sortExpression ?? string.Empty).Trim();
            if (expression.Length == 0 || sortExpression.StartsWith(" ")) expression = primaryKey + " " + expression;
            return query.OrderBy(expression);
        }
    }
}
