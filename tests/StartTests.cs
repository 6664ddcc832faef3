using DSMUtilities;
using Xunit;

namespace DSM.Tests
{
    public class StartTests
    {
        [Fact]
        public void ShippedSettingsAreReadThroughConfigurationData()
        {
            Assert.Equal("DSM", Utilities.ConfigurationData.ApplicationName);
            Assert.Contains("127.0.0.1", Utilities.ConfigurationData.DSMConnectionString);
            Assert.EndsWith("DSMRequestQueue", Utilities.ConfigurationData.requestQueue);
            Assert.Equal(30000, Utilities.ConfigurationData.InternalTimeout);
        }
    }
}
