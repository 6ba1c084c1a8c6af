using Xunit;

namespace Lansato.Launcher.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Runs() => Assert.Equal("eu", "lineage-eu".Substring(8));
    }
}
