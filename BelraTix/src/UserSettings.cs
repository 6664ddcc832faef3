using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelraTix.Utility;
using DSMUtilities;
using DSMInterface;

namespace BelraTix
{
    public partial class UserSettings : UserControl
    {
        string _userName = "";

        public UserSettings()
        {
            this.InitializeComponent();
            this.DisplayStrings();
        }

        // translate all strings to current language
        private void DisplayStrings()
        {
            lblUserID.Text = TranslationSupport.getText("USERSETTINGS_LBL_USERID");
            lblServiceProvider.Text = TranslationSupport.getText("USERSETTINGS_LBL_SERVICEPROVIDER");
            lblServiceToolsAssigned.Text = TranslationSupport.getText("USERSETTINGS_LBL_SERVICETOOLS");
            lblCurrentDSMVersion.Text = TranslationSupport.getText("USERSETTINGS_LBL_DSMVERSION");
            lblServerConnection.Text = TranslationSupport.getText("USERSETTINGS_LBL_LASTCONNECTION");
            chkAutoConnection.Text = TranslationSupport.getText("USERSETTINGS_CHK_AUTOCONNECT");
            lblNextRequiredConnection.Text = TranslationSupport.getText("USERSETTINGS_LBL_NEXTCONNECTION");
        }

        // setup the user settings - this is called when we every open
        // up the settings panel
        public void SetupUserSettings(string userName, List<string> serviceTools  ) 
        {
            _userName = userName;
            
            // create a class for user data
            UserInformation ui = UserInformation.GetUserInformationFromXML(userName);            

            if(ui != null)
            {
                // user id
                lblUserIDText.Text = ui.TechnicianID; 
            
                // service provider
                lblServiceProviderText.Text = "";
                lblServiceToolsText.Text = "";
                lblServiceProviderText.Text = "";

                foreach(string service in serviceTools)
                {
                    if (lblServiceToolsText.Text.Length > 0)
                    {
                        lblServiceToolsText.Text += ", ";
                    }
                    lblServiceToolsText.Text += service;
                }

                foreach (Utilities.ServiceProvider provider in ui.ServiceProviders)
                {
                    if (lblServiceProviderText.Text.Length > 0)
                    {
                        lblServiceProviderText.Text += ", ";
                    }
                    lblServiceProviderText.Text += provider.ServiceProviderID;
                }

                // dsm version
                lblDSMVersionText.Text = Utilities.SoftwareVersion;

                // last server connection
                DateTime lastConnection = ui.LastServerConnection;
                int period = Utilities.GetAuthenticationPeriod(userName);


                if (lastConnection != DateTime.MinValue)
                {
                    lblServerConnectionText.Text = lastConnection.ToString();
                }
                else
                {
                    lblServerConnectionText.Text = TranslationSupport.getText("USERSETTINGS_MESSAGE_UNKNOWN");
                }

                // next connection
                Nullable<DateTime> lastAuthenticationDate = Utilities.GetLastAuthenticationDate(userName, "DSM");
                if (lastAuthenticationDate == null)
                {
                    // With no recorded authentication, authentication is already demanded, so the
                    // next required connection is now.
                    lblNextRequiredConnectionText.Text = DateTime.Now.ToString();
                }
                else if (period == -1)
                {
                    // An unlimited period (-1) requires no further connection, so no date is shown.
                    lblNextRequiredConnectionText.Text = TranslationSupport.getText("USERSETTINGS_MESSAGE_UNLIMITED");
                }
                else
                {
                    // The next required connection is the last DSM authentication plus the
                    // authentication period in days. For example, authenticated on the 1st with a
                    // 30-day period gives the 31st.
                    lblNextRequiredConnectionText.Text = lastAuthenticationDate.Value.AddDays(period).ToString();
                }

                chkAutoConnection.Enabled = true;
                // The handler is detached while Checked is set from the stored value, so filling
                // the form does not write the same setting back.
                chkAutoConnection.CheckedChanged -= new EventHandler(chkAutoConnection_CheckedChanged);
                chkAutoConnection.Checked = Authentication.CheckConnectOnStartup(userName);
                chkAutoConnection.CheckedChanged += new EventHandler(chkAutoConnection_CheckedChanged);
            }
            else
            {
                // no valid user has been setup yet, display generic options
                lblUserIDText.Text = "";
                lblServiceProviderText.Text = "";
                lblServiceToolsText.Text = "";
                lblServerConnectionText.Text = TranslationSupport.getText("USERSETTINGS_MESSAGE_UNKNOWN");
                // Nothing of an earlier user is left on screen.
                lblNextRequiredConnectionText.Text = "";
                chkAutoConnection.CheckedChanged -= new EventHandler(chkAutoConnection_CheckedChanged);
                chkAutoConnection.Checked = false;
                chkAutoConnection.CheckedChanged += new EventHandler(chkAutoConnection_CheckedChanged);
                chkAutoConnection.Enabled = false;


            }
        }

        void chkAutoConnection_CheckedChanged(object sender, EventArgs e)
        {
            bool autoConnect = chkAutoConnection.Checked;
            // The setting is stored as a string ("True" or "False") under the DSM AutoConnect
            // attribute for the user last passed to SetupUserSettings.
            Utilities.UpdateUserDRMAttribute(_userName, "DSM", "AutoConnect", autoConnect.ToString());
        }
    }
}
