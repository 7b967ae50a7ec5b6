/*
 * Tests the queryable extensions: paging with ordering and a total count, sorting by a property
 * name, Excel export to the current response, and SQL generation on an Entity Framework set.
 * Numbers holds 45 down to 1, so any ascending result proves that an ordering was applied. The SQL
 * test uses EntityFixture.Items, whose connection is never opened.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using WELVOVIO.Framework.Core.Extensions;
using Xunit;

namespace WELVOVIO.Framework.Core.Tests
{
    public class QueryableTests
    {
        static readonly IQueryable<int> Numbers = Enumerable.Range(1, 45).Reverse().AsQueryable();

        static int[] Page(int number, int size, bool ascending)
        {
            int total;
            // total is the count of all 45 rows, taken before paging.
            var rows = Numbers.Page(number, size, n => n, ascending, out total).ToArray();
            Assert.Equal(45, total);
            return rows;
        }

        [Fact]
        public void PageOrdersCountsAndSkips()
        {
            // Pages start at 1: page 2 of size 10 in ascending order is 11 to 20.
            Assert.Equal(Enumerable.Range(11, 10), Page(2, 10, true));
            Assert.Equal(new[] { 45, 44, 43 }, Page(1, 3, false));
            // A size of 0 falls back to 20 per page, so page 2 is 21 to 40.
            Assert.Equal(Enumerable.Range(21, 20), Page(2, 0, true));
            // Page 0 is treated as page 1.
            Assert.Equal(new[] { 1, 2, 3 }, Page(0, 3, true));
            // With size 45 there is only one page, so page 7 still returns all 45 rows.
            Assert.Equal(45, Page(7, 45, true).Length);
        }

        [Fact]
        public void SortByOrdersByTheNamedProperty()
        {
            var items = new[] { new Item { Id = 1, Name = "b" }, new Item { Id = 2, Name = "c" }, new Item { Id = 3, Name = "a" } }.AsQueryable();
            Assert.Equal(new[] { 3, 1, 2 }, items.SortBy("Name", SortDirection.Ascending).Select(i => i.Id));
            Assert.Equal(new[] { 2, 1, 3 }, items.SortBy("Name", SortDirection.Descending).Select(i => i.Id));
            // An empty property name returns the query object unchanged.
            Assert.Same(items, items.SortBy("", SortDirection.Descending));
            Assert.Throws<ArgumentNullException>(() => ((IQueryable<Item>)null).SortBy("Name", SortDirection.Ascending));
        }

        [Fact]
        public void ToExcelSendsTheTableAsADownload()
        {
            var body = new StringWriter();
            var response = new HttpResponse(body);
            // Mono's web.config lookup, made when the grid renders, needs the application's virtual path.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // ToExcel writes to the current response; the finally clears the static so it does not
            // leak into other tests.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), response);
            try { new[] { new Item { Id = 7, Name = "Ann" } }.AsQueryable().ToExcel("items.xls"); }
            finally { HttpContext.Current = null; }
            // Rows render as table cells in property order, Id then Name.
            Assert.Contains("<td>7</td><td>Ann</td>", body.ToString());
            Assert.Equal("attachment; filename=items.xls", response.Headers["Content-Disposition"]);
            Assert.Equal("application/vnd.ms-excel", response.ContentType);
        }

        [Fact]
        public void WhereInAndTraceSQLOnAnObjectQuery()
        {
            Assert.Contains("WHERE [Extent1].[Id] IN (7,9)", EntityFixture.Items.WhereIn(i => i.Id, new[] { 7, 9 }).TraceSQL());
            // An empty list becomes an always-false condition instead of an empty IN list.
            Assert.Contains("WHERE 1 = 0", EntityFixture.Items.WhereIn(i => i.Id, new int[0]).TraceSQL());
            // 3000 values are accepted; one more throws ArgumentException.
            EntityFixture.Items.WhereIn(i => i.Id, Enumerable.Range(0, 3000));
            Assert.Throws<ArgumentException>(() => EntityFixture.Items.WhereIn(i => i.Id, Enumerable.Range(0, 3001)));
            // TraceSQL needs an Entity Framework query; a LINQ-to-Objects query fails its cast.
            Assert.Throws<InvalidCastException>(() => Numbers.TraceSQL());
        }
    }
}
