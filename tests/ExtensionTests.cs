/*
 * Checks the framework's extension methods one area per test: boolean labels, image bytes, Web
 * Forms control lookup and visibility, integer helpers, list selection, conversions to tables and
 * HTML, entity properties, repeater items, typed session and view state, and stream and builder
 * helpers. Each test builds its own objects, including a hand-made HttpContext and session, so the
 * tests share no state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Objects.DataClasses;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using WELVOVIO.Framework.Core.Extensions;
using Xunit;

namespace WELVOVIO.Framework.Core.Tests
{
    public class ExtensionTests
    {
        /// <summary>
        /// Space-joined text lets several results be compared in one string assertion.
        /// </summary>
        static string Join<T>(IEnumerable<T> items) => string.Join(" ", items);

        [Fact]
        public void BooleanTexts()
        {
            Assert.Equal("Active Inactive Yes No", Join(new[] { true.ToActiveInactive(), false.ToActiveInactive(), true.ToYesNo(), false.ToYesNo() }));
        }

        [Fact]
        public void BytesResizeKeepingTheAspect()
        {
            var ms = new MemoryStream();
            new Bitmap(40, 20).Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            var png = ms.ToArray();
            // Resizing to the image's own size returns the same array instance, not a re-encoded
            // copy.
            Assert.Same(png, png.Resize(40, 20));
            // A 40x20 image fitted into 20x20 keeps its 2:1 aspect: the width reaches the limit
            // and the height becomes 10.
            Assert.Equal(new Size(20, 10), png.Resize(20, 20).ToImage().Size);
            // A red image of the same target size first: none of its pixels may show through the transparent one.
            var red = new Bitmap(40, 20);
            using (var g = Graphics.FromImage(red)) g.Clear(Color.Red);
            var redMs = new MemoryStream();
            red.Save(redMs, System.Drawing.Imaging.ImageFormat.Png);
            // A red source keeps a high red channel at (5,5) after resizing, which shows the
            // sample point lies inside the drawn image.
            Assert.True(((Bitmap)redMs.ToArray().Resize(20, 20).ToImage()).GetPixel(5, 5).R > 200);
            // The blank bitmap is transparent, so its resized pixel must stay low in red.
            Assert.True(((Bitmap)png.Resize(20, 20).ToImage()).GetPixel(5, 5).R < 50);
            Assert.Equal(Convert.ToBase64String(png), png.ToBase64());
            // Bytes that are not an image, and an empty array, give null instead of an exception.
            Assert.Null(new byte[] { 1 }.ToImage());
            Assert.Null(new byte[0].ToImage());
        }

        [Fact]
        public void ControlsAreFoundAndShown()
        {
            var page = new Page();
            var panel = new Panel { ID = "outer" };
            // "other" has no ID, so lookups by name can only ever find "inner".
            Label inner = new Label { ID = "Inner", Text = "x" }, other = new Label();
            page.Controls.Add(panel);
            panel.Controls.Add(inner);
            panel.Controls.Add(other);
            // All<Label> reaches into nested containers and returns the labels in tree order.
            Assert.Equal(new[] { inner, other }, page.All<Label>());
            // The control with ID outer is a Panel, so the typed lookup gives null instead of a
            // cast error.
            Assert.Null(page.FindControl<Label>("outer"));
            Assert.Same(inner, page.FindControl<Label>(l => l.Text == "x"));
            // ID matching ignores case: "inner" and "INNER" both find the control whose ID is
            // Inner.
            Assert.Same(inner, page.FindControlRecursive("inner"));
            // A control with a matching ID but the wrong type is not returned.
            Assert.Null(page.FindControlRecursive<TextBox>("inner"));
            Assert.Same(inner, page.FindControlRecursive<Label>("INNER"));
            page.SetVisibility(false, "inner");
            // The predicate overload gives each listed control the predicate's result, so the
            // panel becomes visible and other is hidden.
            page.SetVisibility(c => c == panel, panel, other);
            Assert.Equal(new[] { false, true, false }, new Control[] { inner, panel, other }.Select(c => c.Visible));
            // With no flag, the listed controls are shown.
            page.SetVisibility(inner);
            Assert.True(inner.Visible);
        }

        [Fact]
        public void NumberRules()
        {
            // 0 and 1 are not prime; 25 is checked separately as the square of a prime.
            Assert.Equal(new[] { 2, 3, 5, 7 }, Enumerable.Range(0, 10).Where(i => i.IsPrime()));
            Assert.False(25.IsPrime());
            // Both bounds are inclusive: 1 and 5 are in range, 0 and 6 are not.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Enumerable.Range(0, 7).Where(i => i.InRange(1, 5)));
            // Negative values are covered: -4 is even and -3 is odd.
            Assert.True((-4).IsEven() && (-3).IsOdd() && !(-3).IsEven());
            Assert.Equal(42, "42".TryParse());
            // A value beyond Int32's range counts as a failed parse, so the given default 7 comes
            // back.
            Assert.Equal(7, "99999999999".TryParse(7));
        }

        [Fact]
        public void ListItemsAreSelectedByTextOrValue()
        {
            var list = new ListBox();
            // The values are a lower-case boolean, a mixed-case boolean, a number and an empty
            // string, to show how each SelectByValue overload matches text.
            list.Items.AddRange(new[] { new ListItem("a", "true"), new ListItem("b", "False"), new ListItem("c", "7"), new ListItem("d", "") });
            Func<string> selected = () => Join(list.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Text));
            list.SelectByText("b");
            Assert.Equal("b", selected());
            // Earlier selections are cleared: after selecting b, only a remains selected.
            list.SelectByValue(true);
            Assert.Equal("a", selected());
            // false selects b, c and d, every item except the one whose value is "true".
            list.SelectByValue(false);
            Assert.Equal("b c d", selected());
            list.SelectByValue(7);
            Assert.Equal("c", selected());
            // A null int? matches the item whose value is empty.
            list.SelectByValue((int?)null);
            Assert.Equal("d", selected());
            // The string overload is case-sensitive: "false" does not match "False", so nothing is
            // selected.
            list.SelectByValue("false");
            Assert.Equal("", selected());
            var drop = new DropDownList();
            drop.Items.AddRange(new[] { new ListItem("a", "1"), new ListItem("b", "7") });
            // On a single-selection DropDownList, the match sets SelectedIndex.
            drop.SelectByValue(7);
            Assert.Equal(1, drop.SelectedIndex);
        }

        class Person
        {
            [Description("Full name")] public string Name { get; set; }
            public int? Age { get; set; }
        }

        [Fact]
        public void ListsBecomeTablesAndMarkup()
        {
            var source = new List<int> { 1, 2, 2, 3 };
            // The shuffled result keeps every item, duplicates included; the next line shows
            // Randomize empties the source list.
            Assert.Equal(new[] { 1, 2, 2, 3 }, source.Randomize().OrderBy(i => i));
            Assert.Empty(source);
            var table = new List<Person> { new Person { Name = "Ann", Age = 3 }, new Person { Name = "Bo" } }.ToDataTable();
            // A null int? becomes DBNull in the table.
            Assert.Equal(DBNull.Value, table.Rows[1]["Age"]);
            // The table is named after the type, and the Description attribute replaces the Name
            // column's name; Age keeps its property name.
            Assert.Equal("Person Full name Age Ann 3", Join(new object[] { table.TableName }.Concat(table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)).Concat(table.Rows[0].ItemArray)));
            var words = new List<string> { "a", "b" };
            // true gives an ordered list, and the second argument becomes its class.
            Assert.Equal("<ol class=\"m\"><li>a</li><li>b</li></ol>", words.ToHTMLList(true, "m"));
            Assert.Equal("<ul><li>a</li><li>b</li></ul>", words.ToHTMLList());
            // An empty list gives no markup at all, not an empty ul.
            Assert.Equal("", new List<string>().ToHTMLList());
            // A br follows every item, the last one included.
            Assert.Equal("a<br />b<br />", words.ToHTMLString());
        }

        class Entity
        {
            public DayOfWeek Day { get; set; }
            public EntityKey Key { get; set; }
            public EntityCollection<EntityObject> Many { get; set; }
            public EntityReference<EntityObject> One { get; set; }
            public string Text { get; set; }
            public object Any { get; set; }
        }

        [Fact]
        public void EntityPropertiesAreRecognised()
        {
            // Enum, EntityKey, EntityCollection and EntityReference properties count as entity
            // properties; string and object properties do not.
            Assert.Equal("Day Key Many One", Join(typeof(Entity).GetProperties().Where(p => p.IsEntityObject()).Select(p => p.Name)));
        }

        [Fact]
        public void RepeaterDataRowsOnly()
        {
            // Only Item and AlternatingItem count as data rows; Header does not.
            Assert.Equal(new[] { true, true, false }, new[] { ListItemType.Item, ListItemType.AlternatingItem, ListItemType.Header }.Select(t => new RepeaterItem(0, t).IsItemOrAlternatingItem()));
        }

        [Fact]
        public void SessionValuesAreTyped()
        {
            var context = new HttpContext(new HttpRequest("", "http://h/", ""), new HttpResponse(TextWriter.Null));
            // The session is attached by hand because no request pipeline runs in the test.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s", new SessionStateItemCollection(), null, 1, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            var session = context.Session;
            // A missing key gives the type's default, or the default that is passed in.
            Assert.Equal(0, session.Get<int>("n"));
            Assert.Equal(5, session.Get("n", 5));
            session.Set("n", 3);
            Assert.Equal(3, session.Get<int>("n"));
            // A stored int is not converted to long; asking for the wrong type fails with a cast
            // error.
            Assert.Throws<InvalidCastException>(() => session.Get<long>("n"));
            // Ensure stores a new instance on first use and returns the stored one after that.
            Assert.Same(session.Ensure<List<int>>("l"), session.Ensure<List<int>>("l"));
        }

        [Fact]
        public void StateBagValuesAreTyped()
        {
            var bag = new StateBag();
            Assert.Equal(5, bag.Get("n", 5));
            bag.Set("n", 3);
            Assert.Equal(3, bag.Get<int>("n"));
            // Ensure stores its instance in the bag, so a plain Get returns the same object.
            Assert.Same(bag.Ensure<List<int>>("l"), bag.Get<List<int>>("l"));
        }

        [Fact]
        public void StreamsAndBuildersWorkByLine()
        {
            var bytes = Encoding.ASCII.GetBytes("ab\r\n\ncd-0123456789");
            Assert.Equal(bytes, new MemoryStream(bytes).ReadAllBytes());
            var stream = new MemoryStream(bytes);
            // Lines end at CRLF or at a lone LF. The empty line between them comes back as an
            // empty string, and reading past the end gives null.
            Assert.Equal(new[] { "ab", "", "cd-0123456789", null }, Enumerable.Range(0, 4).Select(i => stream.ReadLineAsAsciiString()));
            var sb = new StringBuilder();
            sb.AppendLineFormat("{0}-{1}", 1, 2);
            // The expectation uses Environment.NewLine, so it holds on any platform.
            Assert.Equal("1-2" + Environment.NewLine, sb.ToString());
        }
    }
}
