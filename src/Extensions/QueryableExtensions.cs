/*
 * Query helpers for Entity Framework and LINQ. They page a query after counting it, sort by a
 * property named at run time, filter by a list of values, export rows to a spreadsheet through a
 * GridView, and show the SQL a query will run. Paging and sorting return new queries that the
 * caller can combine, and the database runs nothing until the query is enumerated or counted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Web.UI.WebControls;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class QueryableExtensions
    {
        //*********************************************************************
        // Page
        //*********************************************************************
        /// <summary>
        /// This extension method takes an IQueryable and returns an IQueryable with pagination set.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <param name="orderBy"></param>
        /// <param name="isAscending"></param>
        /// <param name="totalRows"></param>
        /// <returns></returns>
        public static IQueryable<T> Page<T, TResult>(this IQueryable<T> query, int pageNumber, int pageSize,
            Expression<Func<T, TResult>> orderBy, bool isAscending, out int totalRows)
        {
            // Any zero or negative page size falls back to 20 rows per page.
            if (pageSize <= 0) pageSize = 20;

            // Calculate the total number of records (needed for paging)
            totalRows = query.Count();

            // Reset the page number when everything fits on one page or the page number is invalid.
            if (totalRows <= pageSize || pageNumber <= 0) pageNumber = 1;

            // order the query (required for paging)
            if (isAscending)
                query = query.OrderBy(orderBy);
            else
                query = query.OrderByDescending(orderBy);

            // Set the paging
            return query
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize);
        }

        //*********************************************************************
        // SortBy
        //*********************************************************************
        /// <summary>
        /// <para>Adds SortBy and SortByDescending methods to IQuerable.</para>
        /// <para>The method takes an IQueryable and a string value containing
        ///  only the the property name of the EF object.</para>
        /// <para>The expression will set the sort expression dynamically so that
        /// some extra programming doesn't have to be done to perform
        /// sorting with expressions.</para>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="sortExpression"></param>
        /// <param name="sortDirection"></param>
        /// <returns></returns>
        public static IQueryable<T> SortBy<T>(this IQueryable<T> source, string sortExpression, SortDirection sortDirection)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // A null or empty name leaves the query unchanged. That lets an unsorted grid pass an
            // empty sort expression straight through.
            if (sortExpression.IsNullOrEmpty())
                return source;

            // The method name is chosen by string and resolved on Queryable below. Descending
            // becomes OrderByDescending, which replaces any earlier ordering instead of adding to
            // it.
            var sortMethodName = "OrderBy";

            if (sortDirection == SortDirection.Descending)
                sortMethodName += "Descending";

            // Create a parameter to pass into the Lambda expression (Entity => Entity.OrderByField).
            var parameter = Expression.Parameter(typeof(T), string.Empty);

            // Create the order by property or field expression. 
            var property = Expression.PropertyOrField(parameter, sortExpression);
            // For "Name", this builds x => x.Name, and its return type becomes the second type
            // argument of the generic sort call.
            var sort = Expression.Lambda(property, parameter);

            // Build the order by expression.          
            var call = Expression.Call(
                typeof(Queryable),
                sortMethodName,
                new[] { typeof(T), property.Type },
                source.Expression,
                Expression.Quote(sort));

            // Run it against the datacontext.            
            return (IQueryable<T>)source.Provider.CreateQuery(call);
        }

        //*********************************************************************
        // ToExcel
        //*********************************************************************
        /// <summary>
        /// Will take an IQueryable collection and export it to an Excel spreadsheet.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="fileName"></param>
        public static void ToExcel(this IQueryable data, string fileName)
        {
            var stringWriter = new System.IO.StringWriter();
            using (var htw = new System.Web.UI.HtmlTextWriter(stringWriter))
            {
                var dataGrid = new System.Web.UI.WebControls.GridView();
                dataGrid.DataSource = data;
                // DataBind enumerates the query, so the database work happens here.
                dataGrid.DataBind();

                dataGrid.RenderControl(htw);

                string finalString = stringWriter.ToString();
                // The HTML table markup is read while the writer is still open, and passed with
                // fileName to the string overload of ToExcel.
                finalString.ToExcel(fileName);
            }
        }

        //*********************************************************************
        // TraceSQL
        //*********************************************************************
        /// <summary>
        /// Extension method for the IQueryable interface.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string TraceSQL<T>(this IQueryable<T> source)
        {
            // The cast requires an Entity Framework ObjectQuery. Any other IQueryable, such as a
            // LINQ to Objects query, throws InvalidCastException here.
            var objQuery = (ObjectQuery)source;

            // ToTraceString returns the store command text without running the query.
            return objQuery.ToTraceString();
        }

        //*********************************************************************
        // WhereIn
        //*********************************************************************
        /// <summary>
        /// Generates a filter expression (WHERE in an Entity Framework query).
        /// This method determines if an item that corresponds with the value of the selector
        /// property exists within the collection passed in the second parameter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="query"></param>
        /// <param name="selector"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static IQueryable<T> WhereIn<T, TValue>(this ObjectQuery<T> query, Expression<Func<T, TValue>> selector, IEnumerable<TValue> collection)
        {
            // The selector's own parameter is reused for the new lambda, so the references to it
            // inside selector.Body stay bound.
            ParameterExpression p = selector.Parameters.Single();

            // An empty collection becomes a filter that is always false, so the query returns no
            // rows instead of failing on the Aggregate below.
            if (!collection.Any())
            {
                return query.Where(x => false);
            }

            // The collection is enumerated by Any, Count and Select, so a lazy sequence is
            // evaluated several times. The Or chain nests one level deeper for each value, hence
            // the cap of 3000.
            if (collection.Count() > 3000)
                throw new ArgumentException("Collection too large - execution will cause stack overflow", "collection");

            // Each constant is typed as TValue so that its type matches the selector body, which
            // Expression.Equal requires, including for nullable types.
            IEnumerable<Expression> equals = collection.Select(value => Expression.Equal(selector.Body, Expression.Constant(value, typeof(TValue))));
            // For x => x.Id and {1, 2, 3}, this builds ((x.Id == 1 | x.Id == 2) | x.Id == 3) as
            // the Where body.
            Expression body = equals.Aggregate((accumulate, equal) => Expression.Or(accumulate, equal));

            return query.Where(Expression.Lambda<Func<T, bool>>(body, p));
        }
    }
}
