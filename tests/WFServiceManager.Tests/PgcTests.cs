/*
 * Reads four static properties of WFServiceManager.Pgc from the loaded exe by reflection and
 * compares each with a fixed expected string.
 */
using Xunit;

namespace WFServiceManager.Tests
{
    public class PgcTests
    {
        [Fact]
        public void InfoWindowAndLogFileReadTheProductAttributes()
        {
            // Program.Get throws if the type is missing, because GetType is asked to throw.
            Assert.Equal("WF Service Manager", Program.Get("WFServiceManager.Pgc", "ProductName"));
            Assert.Equal("1.0.0.0", Program.Get("WFServiceManager.Pgc", "ProductVersion"));
            Assert.Equal("Copyright © Sample Software Ltd", Program.Get("WFServiceManager.Pgc", "CopyRightsDetail"));
            Assert.Equal("Sample Software Ltd", Program.Get("WFServiceManager.Pgc", "CompanyName"));
        }
    }
}
