using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using BelraTix;
using BelraTix.Utility;
using DSMInterface;
using DSMUtilities;
using Xunit;

namespace DSM.Tests
{
    /// <summary>
    /// Sign-in and the connection check against the DSM web-service stand-in, through SupportServiceInterface
    /// as the authentication panel and frmDSMInterface call it. The panel's OK button shows a MessageBox on
    /// every outcome, so its calls are made here as AuthenticateForm makes them.
    /// </summary>
    public class SignInTests
    {
        internal static void SignInSeedUser()
        {
            Assert.True(new SupportServiceInterface().SetupSynerexUser("TECH01", "jtech", "tech01pass"));
        }

        private static void BackdateAuthentication(string user, int days)
        {
            string oaDate = DateTime.Now.AddDays(-days).ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture);
            Utilities.UpdateUserDRMAttribute(user, "DSM", "LastAuthenticationDate", oaDate);
        }

        private static Control Find(Control panel, string name)
        {
            return panel.Controls.Find(name, false)[0];
        }

        [Fact]
        public void NewUsersAreSetUpKnownUsersAuthenticateAndWrongCredentialsAreRefusedWithTheirCode()
        {
            TestFiles.LoadTexts();
            File.Delete(TestFiles.ConfigPath("DSMUsers.xml"));
            File.Delete(TestFiles.ConfigPath("TECH01.xml"));
            File.Delete(TestFiles.ConfigPath("DIST01.xml"));

            // No user yet: the panel offers the first-time setup.
            Authentication_Interface panel = new Authentication_Interface();
            panel.SetupFormForUser(Utilities.GetDSMUserName(), false);
            Assert.True(Find(panel, "txtUserID").Enabled);

            SupportServiceInterface sws = new SupportServiceInterface();

            // A non-Synerex user sets up with the setup key; a wrong key is refused with its code.
            Assert.False(sws.SetupNonSynerexUser("DIST01", "dist01pass", "NOT-THE-KEY"));
            Assert.StartsWith("BADKEY:", sws.GetErrorMessage());
            Assert.True(sws.SetupNonSynerexUser("DIST01", "dist01pass", "KEY-DIST01"));
            Assert.True(sws.GetUserInformation("DIST01").IsDistributor);
            Assert.True(sws.AuthenticateNonMTUser("DIST01", "dist01pass"));

            // A Synerex user: DSMUsers.xml gets the user first with LastAuthenticationDate, and the DRM file.
            Assert.True(sws.SetupSynerexUser("TECH01", "jtech", "tech01pass"));
            Assert.Equal("TECH01", Utilities.GetDSMUserName());
            Assert.True(File.Exists(TestFiles.ConfigPath("TECH01.xml")));
            Assert.Contains("InSite", Utilities.GetServiceToolsFromUserDRM("TECH01"));
            Assert.Equal(14, Utilities.GetAuthenticationPeriod("TECH01"));
            Assert.InRange(Utilities.GetLastAuthenticationDate("TECH01", "DSM").Value, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.True(Authentication.CheckAuthenticationPeriod("TECH01"));

            // The panel now shows the known user for re-authentication.
            panel.SetupFormForUser("TECH01", false);
            Assert.Equal("TECH01", Find(panel, "txtUserID").Text);
            Assert.False(Find(panel, "txtUserID").Enabled);

            // Set up again with no user name, it offers the first-time setup again, not the known user's form.
            panel.SetupFormForUser("", false);
            Assert.True(Find(panel, "txtUserID").Enabled);

            // The period stays enforced: a sign-in 15 days ago fails it, a wrong password does not renew
            // it and is refused with the code the panel translates, and the right one renews it.
            BackdateAuthentication("TECH01", 15);
            Assert.False(Authentication.CheckAuthenticationPeriod("TECH01"));
            UserInformation user = sws.GetUserInformation("TECH01");
            Assert.False(sws.AuthenticateADUser(user.TechnicianID, user.ActiveDirectoryName, "wrong-password"));
            string error = sws.GetErrorMessage();
            Assert.StartsWith("BADPASSWORD:", error);
            Assert.NotEqual("", TranslationSupport.getText("AUTH_MESSAGE_" + error.Split(':')[0]));
            Assert.False(Authentication.CheckAuthenticationPeriod("TECH01"));
            Assert.True(sws.AuthenticateADUser(user.TechnicianID, user.ActiveDirectoryName, "tech01pass"));
            Assert.True(Authentication.CheckAuthenticationPeriod("TECH01"));
        }

        [Fact]
        public void ConnectionCheckAnswersForTheSignedInUserAndAnUnreachableServiceThrowsWebException()
        {
            SignInSeedUser();
            ServiceToolPaths tools = ServiceToolPaths.Get("TECH01");
            SupportServiceInterface sws = new SupportServiceInterface();

            Assert.True(sws.CheckConnectionStatusForTool("TECH01", tools.GetServiceToolNames()));
            Assert.False(sws.CheckConnectionStatusForTool("NOBODY", tools.GetServiceToolNames()));

            // frmDSMInterface.CheckConnection counts a WebException as "not connected".
            SupportServiceProxy proxy = (SupportServiceProxy)typeof(SupportServiceInterface)
                .GetField("_service", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sws);
            proxy.Url = new UriBuilder(proxy.Url) { Port = 1 }.Uri.ToString();
            Assert.Throws<WebException>(() => sws.CheckConnectionStatusForTool("TECH01", tools.GetServiceToolNames()));
        }
    }
}
