using System;
using System.IO;
using BelraTix;
using BelraTix.Utility;
using DSMUtilities;
using Xunit;

namespace DSM.Tests
{
    public class StartTests
    {
        [Fact]
        public void ShippedSettingsAndTextsAreLoaded()
        {
            // These values come from the shipped settings file. Changing that file breaks these
            // asserts.
            Assert.Equal("DSM", Utilities.ConfigurationData.ApplicationName);
            Assert.Contains("127.0.0.1", Utilities.ConfigurationData.DSMConnectionString);
            Assert.EndsWith("DSMRequestQueue", Utilities.ConfigurationData.requestQueue);
            Assert.Equal(30000, Utilities.ConfigurationData.InternalTimeout);

            TestFiles.LoadTexts();
            // The toggles read their captions back to know their state.
            Assert.NotEqual("", TranslationSupport.getText("SYSTRAY_CONNECT"));
            Assert.NotEqual(TranslationSupport.getText("SYSTRAY_CONNECT"), TranslationSupport.getText("SYSTRAY_DISCONNECT"));
            Assert.NotEqual(TranslationSupport.getText("RBNORB_BTN_ENABLE"), TranslationSupport.getText("RBNORB_BTN_DISABLE"));
        }

        [Fact]
        public void TextsLoadAgainAndAMissingTextFileIsReported()
        {
            // LoadTexts runs first, so LoadStrings is checked as a reload.
            TestFiles.LoadTexts();
            Assert.True(TranslationSupport.LoadStrings());

            string texts = TestFiles.ConfigPath("ENDSMGUI.dat");
            // The file is moved, not deleted, so the finally block can put it back for other
            // tests.
            File.Move(texts, texts + ".away");
            try
            {
                Assert.False(TranslationSupport.LoadStrings());
            }
            finally
            {
                File.Move(texts + ".away", texts);
            }
        }

        [Fact]
        public void UserAttributeIsReadAndUpdatedInTheEncryptedUsersFile()
        {
            TestFiles.WriteUser("TechA", "<AutoConnect>False</AutoConnect>");

            // User and application names match regardless of case.
            Assert.Equal("False", Utilities.GetUserAttribute("techa", "dsm", "AutoConnect"));
            // A missing attribute and a missing user both give an empty string.
            Assert.Equal("", Utilities.GetUserAttribute("TechA", "DSM", "PastDueUsesLeft"));
            Assert.Equal("", Utilities.GetUserAttribute("Other", "DSM", "AutoConnect"));

            Utilities.UpdateUserDRMAttribute("TechA", "DSM", "AutoConnect", "True");
            // Updating an attribute the user lacks adds it.
            Utilities.UpdateUserDRMAttribute("TechA", "DSM", "PastDueUsesLeft", "3");

            Assert.Equal("True", Utilities.GetUserAttribute("TechA", "DSM", "AutoConnect"));
            Assert.Equal("3", Utilities.GetUserAttribute("TechA", "DSM", "PastDueUsesLeft"));
        }

        [Fact]
        public void AuthenticationPeriodIsTheSmallestToolPeriodLeavingOutDSM()
        {
            // DSM's period and the non-numeric "n/a" are left out. Of 30 and 14, the smallest is
            // 14.
            TestFiles.WriteDRM("TechP", "DSM", "1", "MiraCal", "30", "InSite", "14", "Lars II", "n/a");
            Assert.Equal(14, Utilities.GetAuthenticationPeriod("TechP"));

            TestFiles.WriteDRM("TechP", "DSM", "1");
            // With only DSM listed, no period is found and -1 is returned.
            Assert.Equal(-1, Utilities.GetAuthenticationPeriod("TechP"));
        }

        [Fact]
        public void AuthenticationPeriodIsEnforced()
        {
            TestFiles.WriteDRM("TechP", "MiraCal", "7");
            TestFiles.WriteUser("TechP", "<LastAuthenticationDate>" + OADate(DateTime.Now.AddDays(-6)) + "</LastAuthenticationDate>");
            // With a 7-day period, 6 days since the last authentication passes, 8 days fails, and
            // no recorded date fails.
            Assert.True(Authentication.CheckAuthenticationPeriod("TechP"));

            TestFiles.WriteUser("TechP", "<LastAuthenticationDate>" + OADate(DateTime.Now.AddDays(-8)) + "</LastAuthenticationDate>");
            Assert.False(Authentication.CheckAuthenticationPeriod("TechP"));

            TestFiles.WriteUser("TechP", "");
            Assert.False(Authentication.CheckAuthenticationPeriod("TechP"));
        }

        private static string OADate(DateTime date)
        {
            // The invariant culture writes the OLE date with '.' as the decimal point whatever the
            // machine's culture.
            return date.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
