using System;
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

        [Fact]
        public void UserAttributeIsReadAndUpdatedInTheEncryptedUsersFile()
        {
            TestFiles.WriteUser("TechA", "<AutoConnect>False</AutoConnect>");

            Assert.Equal("False", Utilities.GetUserAttribute("techa", "dsm", "AutoConnect"));
            Assert.Equal("", Utilities.GetUserAttribute("TechA", "DSM", "PastDueUsesLeft"));
            Assert.Equal("", Utilities.GetUserAttribute("Other", "DSM", "AutoConnect"));

            Utilities.UpdateUserDRMAttribute("TechA", "DSM", "AutoConnect", "True");
            Utilities.UpdateUserDRMAttribute("TechA", "DSM", "PastDueUsesLeft", "3");

            Assert.Equal("True", Utilities.GetUserAttribute("TechA", "DSM", "AutoConnect"));
            Assert.Equal("3", Utilities.GetUserAttribute("TechA", "DSM", "PastDueUsesLeft"));
        }

        [Fact]
        public void AuthenticationPeriodIsTheSmallestToolPeriodLeavingOutDSM()
        {
            TestFiles.WriteDRM("TechP", "DSM", "1", "MiraCal", "30", "InSite", "14", "Lars II", "n/a");
            Assert.Equal(14, Utilities.GetAuthenticationPeriod("TechP"));

            TestFiles.WriteDRM("TechP", "DSM", "1");
            Assert.Equal(-1, Utilities.GetAuthenticationPeriod("TechP"));
        }
    }
}
