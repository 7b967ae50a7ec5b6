/*
 * Tests the paging lists, configuration reads, password encryption, machine addresses, connection
 * string building and event raising. The paging tests trace page bounds and counts for sources of
 * different kinds and for sizes of zero or below. The configuration test needs the test
 * configuration file to hold the JobsSetting and JobsDb entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using WELVOVIO.Framework.Core.Collections;
using WELVOVIO.Framework.Core.Common;
using Xunit;

namespace WELVOVIO.Framework.Core.Tests
{
    public class CommonTests
    {
        [Fact]
        public void PagesCountARemainderAsAPage()
        {
            var items = Enumerable.Range(1, 7).ToList();
            // Page index 2 of size 3 over 1..7 holds only 7; TotalCount is 7 and TotalPages is 3
            // (7/3 rounded up). The result is the same for a queryable, a plain enumerable and a
            // list.
            foreach (var p in new[] { new PagedList<int>(items.AsQueryable(), 2, 3), new PagedList<int>(items.Select(i => i), 2, 3), new PagedList<int>(items, 2, 3) })
                Assert.Equal(new[] { 7, 7, 3 }, p.Concat(new[] { p.TotalCount, p.TotalPages }));
            // Six items in pages of three fill exactly two pages, with no extra page.
            Assert.Equal(2, new PagedList<int>(items.Take(6), 0, 3).TotalPages);
            // A size of zero or below gives one page holding all seven items.
            foreach (var size in new[] { -1, 0 })
            {
                var all = new PagedList<int>(items, 0, size);
                Assert.Equal(new[] { 7, 1 }, new[] { all.Count, all.TotalPages });
                var wall = new WCFPagedList<int>(items, 0, size);
                Assert.Equal(new[] { 7, 1 }, new[] { wall.Data.Count(), wall.TotalPages });
            }
            // Index 1 is the second page, 4 to 6; the counts still cover all seven items.
            var w = new WCFPagedList<int>(items, 1, 3);
            Assert.Equal(new[] { 4, 5, 6, 7, 3 }, w.Data.Concat(new[] { w.TotalCount, w.TotalPages }));
            // A null source gives empty data and zero counts instead of throwing.
            w = new WCFPagedList<int>((IEnumerable<int>)null, 0, 3);
            Assert.Equal(new[] { 0, 0 }, w.Data.Concat(new[] { w.TotalCount, w.TotalPages }));
        }

        [Fact]
        public void WcfPagedListSurvivesADataContractRoundTrip()
        {
            var serializer = new DataContractSerializer(typeof(WCFPagedList<int>));
            var stream = new MemoryStream();
            // Ten items at index 1 of size 4 give 5 to 8; the counts, index and size must all come
            // back after the round trip.
            serializer.WriteObject(stream, new WCFPagedList<int>(Enumerable.Range(1, 10), 1, 4));
            stream.Position = 0;
            var w = (WCFPagedList<int>)serializer.ReadObject(stream);
            Assert.Equal(new[] { 5, 6, 7, 8, 10, 3, 1, 4 }, w.Data.Concat(new[] { w.TotalCount, w.TotalPages, w.PageIndex, w.PageSize }));
        }

        [Fact]
        public void ConfigReadsTheTestConfigFile()
        {
            Assert.Equal("on", Config.GetAppSettingsValue("JobsSetting"));
            Assert.Equal("on", Config.GetWebAppSettingsValue("JobsSetting"));
            Assert.Equal("Data Source=x", Config.GetAppSettingsConnectionString("JobsDb"));
            Assert.Equal("Data Source=x", Config.GetWebConfigConnectionString("JobsDb"));
            // A missing connection string gives an empty string, not null.
            Assert.Equal("", Config.GetAppSettingsConnectionString("JobsMissing"));
            Assert.Equal("", Config.GetWebConfigConnectionString("JobsMissing"));
        }

        [Fact]
        public void DecryptsWithTheSamePasswordOnly()
        {
            // Non-ASCII text must round-trip, and a different password must throw.
            var secret = Cryptography.Encrypt("tëxt", "pw");
            Assert.Equal("tëxt", Cryptography.Decrypt(secret, "pw"));
            Assert.Throws<CryptographicException>(() => Cryptography.Decrypt(secret, "other"));
        }

        [Fact]
        public void MachineHasAddresses()
        {
            // Depends on the machine having at least one address.
            Assert.NotEmpty(DNSUtility.GetIPAddresses());
        }

        [Fact]
        public void BuildsASqlServerConnectionString()
        {
            Assert.Equal("Data Source=srv;Initial Catalog=db;Persist Security Info=True;User ID=u;Password=p;", new DatabaseConnectionInfo("srv", "db", "u", "p").Build());
        }

        [Fact]
        public void RaisesOnlyToAHandler()
        {
            var seen = "";
            EventHelper.Raise("a", s => seen += s);
            EventHelper.Raise<EventArgs>((o, e) => seen += o, "b", EventArgs.Empty);
            // Raise returns the handler's result; seen is abc by then, so the length is 3.
            Assert.Equal(3, EventHelper.Raise("c", s => (seen += s).Length));
            // A null handler is not called, and the Func form then gives default, 0.
            EventHelper.Raise("x", (Action<string>)null);
            EventHelper.Raise(null, "x", EventArgs.Empty);
            Assert.Equal(0, EventHelper.Raise("x", (Func<string, int>)null));
            Assert.Equal("abc", seen);
        }
    }
}
