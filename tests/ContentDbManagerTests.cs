using System;
using System.Data.SqlClient;
using System.Linq;
using SPDbFileExtractor.Framework.Code;
using SPDbFileExtractor.Framework.Entities;
using Xunit;

namespace SPDbFileExtractor.Tests
{
    public class ContentDbManagerTests
    {
        private static readonly string Content = StandIn.ConnectionString("Content");
        private static readonly Guid RootSite = new Guid("5a000000-0000-0000-0000-000000000001");
        private static readonly Guid RootWeb = new Guid("be000000-0000-0000-0000-000000000001");
        private static readonly Guid Documents = new Guid("11000000-0000-0000-0000-000000000001");
        private static readonly Guid Report = new Guid("d0000000-0000-0000-0000-000000000001");
        private static readonly Guid Big = new Guid("d0000000-0000-0000-0000-000000000003");

        [Fact]
        public void VerifyDbVersionAcceptsA2010ContentDatabase()
        {
            Assert.True(ContentDbManager.VerifyDbVersion(Content));
        }

        [Theory]
        [InlineData("Version15")]
        [InlineData("MissingTable")]
        public void VerifyDbVersionRejectsOtherDatabases(string database)
        {
            // Each name must have a script in data, since a missing one makes the login fail with
            // a SqlException and the test would throw instead of seeing false.
            Assert.False(ContentDbManager.VerifyDbVersion(StandIn.ConnectionString(database)));
        }

        [Fact]
        public void VerifyDbVersionThrowsOnABlankConnectionStringOrAFailedLogin()
        {
            Assert.Throws<ArgumentNullException>(() => ContentDbManager.VerifyDbVersion(" "));
            SqlException error = Assert.Throws<SqlException>(() => ContentDbManager.VerifyDbVersion(StandIn.ConnectionString("Unknown")));
            Assert.Contains("Cannot open database", error.Message);
        }

        [Fact]
        public void GetSitesReturnsEverySiteWithItsOwner()
        {
            // Sorting by URL fixes the order, as the query's row order is not asserted, so index 0
            // is the root site.
            Site[] sites = ContentDbManager.GetSites(Content).OrderBy(s => s.FullUrl).ToArray();

            Assert.Equal(new[] { "/", "/sites/b" }, sites.Select(s => s.FullUrl));
            Assert.Equal(RootSite, sites[0].SiteId);
            Assert.Equal(new DateTime(2012, 1, 2, 3, 4, 5), sites[0].Created);
            Assert.Equal("DOM\\alice", sites[0].Owner);
            Assert.Null(sites[1].Owner);
        }

        [Fact]
        public void GetWebsReturnsTheWebsOfOneSite()
        {
            Web[] webs = ContentDbManager.GetWebs(Content, RootSite).OrderBy(w => w.FullUrl).ToArray();

            Assert.Equal(new[] { "Root", "Sub" }, webs.Select(w => w.ToString()));
            Assert.Null(webs[0].ParentWebId);
            Assert.Equal(RootWeb, webs[1].ParentWebId);
            Assert.Equal("DOM\\bob", webs[1].CreatedBy);
        }

        [Fact]
        public void GetListsReturnsDocumentLibrariesWithTheirFileCount()
        {
            List list = Assert.Single(ContentDbManager.GetLists(Content, RootWeb));

            Assert.Equal(Documents, list.ListId);
            Assert.Equal("Documents", list.Title);
            // Four is the number of files the unfiltered GetItems case below lists in this
            // library.
            Assert.Equal(4, list.ItemCount);
        }

        [Theory]
        [InlineData(null, null, "Documents/2012/Report.txt|Documents/Archive/Big.bin|Documents/O'Brien.txt|Documents/Отчёт.txt")]
        [InlineData("REPORT", null, "Documents/2012/Report.txt")]
        [InlineData(null, "Archive", "Documents/Archive/Big.bin")]
        [InlineData("O'Brien", "", "Documents/O'Brien.txt")]
        [InlineData("Отчёт", null, "Documents/Отчёт.txt")]
        public void GetItemsReturnsTheFilesThatMatchTheFilters(string fileNameFilter, string dirFilter, string expected)
        {
            var items = ContentDbManager.GetItems(Content, Documents, fileNameFilter, dirFilter);

            // Ordinal order keeps the expected order fixed: after Documents/, '2' sorts before
            // 'A', 'A' before 'O', and the Latin 'O' before the Cyrillic 'О'.
            Assert.Equal(expected.Split('|'), items.Select(i => i.ToString()).OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public void GetItemVersionsReturnsNewestFirst()
        {
            var versions = ContentDbManager.GetItemVersions(Content, Report);

            Assert.Equal(new[] { 1024, 512 }, versions.Select(v => v.UIVersion));
            Assert.Equal(new[] { 2, 1 }, versions.Select(v => v.InternalVersion));
            Assert.Equal(new[] { "DOM\\bob", "DOM\\alice" }, versions.Select(v => v.CreatedBy));
            Assert.Equal(new DateTime(2012, 3, 1, 11, 30, 0), versions[0].Created);
        }

        [Fact]
        public void GetItemContentReturnsTheBytesOfOneVersion()
        {
            Assert.Equal("one", System.Text.Encoding.ASCII.GetString(ContentDbManager.GetItemContent(Content, Report, 1).Content));
            Assert.Equal("two", System.Text.Encoding.ASCII.GetString(ContentDbManager.GetItemContent(Content, Report, 2).Content));
            Assert.Equal(Enumerable.Repeat((byte)'b', 9000), ContentDbManager.GetItemContent(Content, Big, 1).Content);
            Assert.Null(ContentDbManager.GetItemContent(Content, Report, 3));
        }

        [Fact]
        public void ValidateConnectionStringOpensOnlyAnExistingDatabase()
        {
            Assert.True(Utils.ValidateConnectionString(Content));
            Assert.False(Utils.ValidateConnectionString(StandIn.ConnectionString("Unknown")));
        }
    }
}
