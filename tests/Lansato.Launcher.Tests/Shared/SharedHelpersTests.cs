/*
 * Covers small shared helpers through direct calls: the startup argument parser, an embedded
 * config read through EmbeddedConfigProvider, region extraction from game keys, quote doubling for
 * cmd arguments, and two FileSystemHelper path checks. Only the last test touches the disk, in a
 * fresh temp folder that it deletes afterwards.
 */
using System;
using System.IO;
using Lansato.Launcher.Shared.Extensions;
using Lansato.Launcher.Shared.Services;
using Lansato.Launcher.Shared.Utils;
using Lansato.Launcher.Tests.Hosting;
using Xunit;

namespace Lansato.Launcher.Tests.Shared
{
    public class SharedHelpersTests
    {
        /// <summary>
        /// Binds the generic provider to the embedded resource named Shared.test.conf.
        /// </summary>
        private class TestConfig : EmbeddedConfigProvider<TestConfig>
        {
            public TestConfig() : base("Shared.test.conf") { }
        }

        [Theory]
        [InlineData("/G", "tanks-eu")]
        [InlineData("tcpport", "7000")]
        [InlineData("/f", null)]
        [InlineData("/x", null)]
        public void StartupParameterValueFollowsItsName(string name, string expected)
        {
            // Names match case-insensitively ("/G" finds "/g", "tcpport" finds "tcpPort"), and the
            // value is the next argument. "/f" is last, so it exists but has no value.
            var args = new[] { "/g", "tanks-eu", "tcpPort", "7000", "/f" };
            var parser = new StartupParametersParser();
            Assert.Equal(expected, parser.GetParameterValue(args, name));
            Assert.Equal(name != "/x", parser.ParameterExists(args, name));
        }

        [Fact]
        public void EmbeddedConfigSkipsCommentsAndGivesNullForAbsentKey()
        {
            var config = new TestConfig();
            Assert.Equal("value", config.Get("key"));
            Assert.Equal("http://127.0.0.1/list?a=b", config.Get("url"));
            // The text of a commented line cannot be read as a key.
            Assert.Null(config.Get("# comment"));
            Assert.Null(config.Get("absent"));
        }

        [Theory]
        [InlineData("tanks-eu", "eu")]
        [InlineData("a-b-ru", "ru")]
        [InlineData("tanks", "")]
        [InlineData(" ", "")]
        [InlineData(null, "")]
        public void RegionIsThePartAfterTheLastDash(string gameKey, string expected)
        {
            // Per the cases, only the text after the last dash counts ("a-b-ru" gives "ru"), and a
            // key with no dash, blank or null gives an empty string.
            Assert.Equal(expected, LauncherRegionHelper.GetRegionByGameKey(gameKey));
        }

        [Fact]
        public void EscapeCmdInQuotesPartDoublesQuotes()
        {
            // Each quote becomes two: the single quote becomes a pair and the pair becomes four.
            Assert.Equal("a\"\"b\"\"\"\"c", "a\"b\"\"c".EscapeCmdInQuotesPart());
        }

        [Fact]
        public void IsValidPathNeedsARootedPathWithoutInvalidCharacters()
        {
            var temp = Path.GetTempPath();
            Assert.True(FileSystemHelper.IsValidPath(Path.Combine(temp, "game"), true));
            Assert.False(FileSystemHelper.IsValidPath(null, false));
            Assert.False(FileSystemHelper.IsValidPath(" ", false));
            Assert.False(FileSystemHelper.IsValidPath(Path.Combine("relative", "game"), false));
            // An embedded NUL character makes an otherwise rooted path invalid.
            Assert.False(FileSystemHelper.IsValidPath(temp + "ga\0me", false));
        }

        [Fact]
        public void FindExistingDirectoryInPathGivesTheNearestExistingFolder()
        {
            var folder = TestSite.NewTempFolder();
            try
            {
                Assert.Equal(folder, FileSystemHelper.FindExistingDirectoryInPath(folder));
                // For a path whose deeper parts don't exist, the nearest existing ancestor is
                // returned.
                Assert.Equal(folder, FileSystemHelper.FindExistingDirectoryInPath(Path.Combine(folder, "a", "b")));
                // Empty input gives null.
                Assert.Null(FileSystemHelper.FindExistingDirectoryInPath(""));
            }
            finally
            {
                // A non-recursive delete would throw if the helper had created subfolders.
                Directory.Delete(folder);
            }
        }
    }
}
