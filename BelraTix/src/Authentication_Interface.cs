/*
 * A Windows Forms user control that collects a user ID, a password and either a directory name or
 * a setup key, then hands them to a support service object to sign in a configured user or
 * register a new one. The host calls SetupFormForUser first; it creates the service object if
 * needed, looks the name up, and shows or hides fields to match. The user record kept in _user
 * then decides which service call AuthenticateForm makes when OK or Enter is pressed. Results
 * reach the host only through three public delegate fields it must assign: the status update on
 * success, the activity log on both outcomes, and hiding the control on cancel.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DSMInterface;

#endregion


namespace BelraTix
{
    public class Authentication_Interface : UserControl
    {
        #region Declarations

        /// <summary>
        /// Length bounds are inclusive and are checked only when no configured user was found: 3
        /// characters fail, 4 and 24 pass, 25 fail.
        /// </summary>
        private const int MINIMUM_PASSWORD_LENGTH = 4;
        private const int MAXIMUM_PASSWORD_LENGTH = 24;

        /// <summary>
        /// Service object for every lookup and credential call; AuthenticateForm uses it without a
        /// null check, so SetupFormForUser or CreateSWS must run before the user can submit.
        /// </summary>
        private SupportServiceInterface sws;
        /// <summary>
        /// Host callbacks, invoked without null checks: AuthenticateForm calls the status and log
        /// delegates, and Cancel calls the hide delegate, so each must be assigned before the
        /// matching action can happen.
        /// </summary>
        public SetAuthenticationStatusDelegate SetAuthenticationStatus;
        public HideAuthenticationControlDelegate HideAuthenticationControl;
        public WriteActivityLogDelegate WriteActivityLog;
        private Label lblUserID;
        private TextBox txtUserID;
        private Label lblActiveDirectoryName;
        private TextBox txtActiveDirectoryName;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblTitle;
        private CheckBox chkNonSynerexUser;
        private Button btnAuthenticate;
        private Button btnCancel;
        private Button btnPasswordKey;


        /// <summary>
        /// Null means first-time setup mode; non-null means a configured user whose record picks
        /// the service call in AuthenticateForm.
        /// </summary>
        private UserInformation _user = null;

        private IContainer components = null; 

        #endregion

        #region Constructors

        public Authentication_Interface()
		{
			InitializeComponent();
		}

        #endregion


        /// <summary>
        /// Resets the title and labels to their translated defaults; SetupFormForUser calls it
        /// before it sets the password-only title, so the override is not lost.
        /// </summary>
        private void DisplayStrings()
        {
            lblTitle.Text = TranslationSupport.getText("AUTH_TITLE");
            lblUserID.Text = TranslationSupport.getText("AUTH_LBL_USERID");
            lblPassword.Text = TranslationSupport.getText("AUTH_LBL_PASSWORD");
            lblActiveDirectoryName.Text = TranslationSupport.getText("AUTH_LBL_ACTIVEDIR");
            chkNonSynerexUser.Text = TranslationSupport.getText("AUTH_CHK_NONSYNEREX");
            btnAuthenticate.Text = TranslationSupport.getText("AUTH_BTN_OK");
        }

        /************************************************************************
 		*	method:		SetupFormForUser()													*
		*	input:		userName, allowUserToLeave											*
		*	output:		void        								    				    *
		*	purpose:	Sets up the form according to the stored information		*
		*				      of the given user.										*
		************************************************************************/
        public void SetupFormForUser(string userName, bool allowUserToLeave)
        {
            // Clearing the inputs and unchecking the box restore a blank form each time;
            // unchecking also fires CheckedChanged, which resets the second field's label if the
            // box had been checked.
            txtPassword.Text = "";
            txtActiveDirectoryName.Text = "";
            txtUserID.Text = "";

            chkNonSynerexUser.Checked = false;
            DisplayStrings();

            // An empty name, or one the service does not report as configured, leaves _user null,
            // so AuthenticateForm takes the first-time setup path with the password length check
            // and the check box choice, and every field an earlier known user hid or disabled is
            // shown and enabled again.
            _user = null;
            lblActiveDirectoryName.Visible = true;
            txtActiveDirectoryName.Visible = true;
            chkNonSynerexUser.Visible = true;
            lblUserID.Enabled = true;
            txtUserID.Enabled = true;
            btnPasswordKey.Visible = false;

            // A null name throws here on Length; an empty name skips the lookup and leaves the
            // setup layout.
            if (userName.Length > 0)
            {
                if (sws == null)
                {
                    sws = new SupportServiceInterface();
                }

                // _user is set only when the service reports this name as configured.
                if (sws.IsSTMConfigured(userName))
                {
                    _user = sws.GetUserInformation(userName);

                    if (_user != null)
                    {
                        // A known user's ID is filled in and locked, and the directory field is
                        // hidden, so only the password is asked for.
                        txtUserID.Text = _user.TechnicianID;

                        lblActiveDirectoryName.Visible = false;
                        txtActiveDirectoryName.Visible = false;

                        // The key button is shown for a distributor only; it is hidden above for
                        // every other user.
                        if (_user.IsDistributor)
                        {
                            btnPasswordKey.Visible = true;
                            // This literal is also the toggle state read by btnPasswordKey_Click,
                            // so a translated or changed caption must change both places together.
                            btnPasswordKey.Text = "Password Key";
                        }

                        chkNonSynerexUser.Visible = false;
                        lblUserID.Enabled = false;
                        txtUserID.Enabled = false;
                        lblTitle.Text = TranslationSupport.getText("AUTH_TITLE_PASSWORD");
                    }
                }
            }

            // CreateSWS runs only when the name was empty, because any non-empty name has already
            // created the service object above.
            btnCancel.Visible = allowUserToLeave;
            if (sws == null)
                CreateSWS();
        }

        /// <summary>
        /// Replaces any existing service object with a new one.
        /// </summary>
        public void CreateSWS()
        {
            sws = new SupportServiceInterface();
        }

        /************************************************************************
 		*	method:		chkNonSynerexUser_CheckedChanged()										*
		*	input:		sender object, e event args        								    *
		*	output:		void        								    				    *
		*	purpose:	Updates the label next to the text box since the                    *
		*               setup key is to be entered into the same text box.                  *
		************************************************************************/
        private void chkNonSynerexUser_CheckedChanged(object sender, EventArgs e)
        {
            // One text box serves for both values: checked means it holds a setup key, unchecked
            // means a directory name.
            if (chkNonSynerexUser.Checked)
            {
                lblActiveDirectoryName.Text = TranslationSupport.getText("AUTH_LBL_SETUPKEY");
            }
            else
            {
                lblActiveDirectoryName.Text = TranslationSupport.getText("AUTH_LBL_ACTIVEDIR");
            }
        }

        #region Authentication Methods

        /************************************************************************
 		*	method:		btnAuthenticate_Click()												*
		*	input:		sender object, e event args        								    *
		*	output:		void        								    				    *
		*	purpose:	Authenticates the user.					                            *
		************************************************************************/
        private void btnAuthenticate_Click(object sender, EventArgs e)
        {
            AuthenticateForm();
        }


        private bool IsPasswordStrongEnough()
        {
            // Compares the raw text length with no trimming, so spaces count toward the 4 to 24
            // range.
            if (txtPassword.Text.Length < MINIMUM_PASSWORD_LENGTH || txtPassword.Text.Length > MAXIMUM_PASSWORD_LENGTH)
                return false;
            return true;
        }

        private void AuthenticateForm()
        {
            Boolean blnFormAuthenticated = false;
            String strUserPassword = txtPassword.Text;
            String strServerResponse;

            // Three cases for a known user: a distributor who opened the key field registers with
            // that key, a distributor without it signs in with a password, and anyone else signs
            // in with the stored directory name.
            if (_user != null)
            {
                if (_user.IsDistributor)
                {
                    // The visibility set by btnPasswordKey_Click is what chooses between
                    // registering with a key and a plain sign-in.
                    if (txtActiveDirectoryName.Visible)
                    {
                        blnFormAuthenticated = sws.SetupNonSynerexUser(txtUserID.Text, strUserPassword, txtActiveDirectoryName.Text);
                    }
                    else
                    {
                        blnFormAuthenticated = sws.AuthenticateNonMTUser(_user.TechnicianID, strUserPassword);
                    }
                }
                else
                {
                    blnFormAuthenticated = sws.AuthenticateADUser(_user.TechnicianID, _user.ActiveDirectoryName, strUserPassword);
                }
            }
            else
            {
                // A failed length check returns before any service call, so nothing is logged and
                // the error message is not fetched.
                if (!IsPasswordStrongEnough())
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_PASSWORD_STRENGTH_FAILED"));
                    return;
                }

                if (chkNonSynerexUser.Checked)
                {
                    blnFormAuthenticated = sws.SetupNonSynerexUser(txtUserID.Text, strUserPassword, txtActiveDirectoryName.Text);
                }
                else
                {
                    blnFormAuthenticated = sws.SetupSynerexUser(txtUserID.Text, txtActiveDirectoryName.Text, strUserPassword);
                }
            }

            if (blnFormAuthenticated)
            {
                MessageBox.Show(TranslationSupport.getText("AUTH_MESSAGE_SUCCESS"));
                WriteActivityLog("DSM", "Successful authentication with DSM");
                SetAuthenticationStatus();
            }
            else
            {
                // The service's error text is read only after a failed call; the user sees the
                // translated version, while the log keeps the raw text.
                strServerResponse = sws.GetErrorMessage();

                MessageBox.Show(TranslationSupport.getText("AUTH_MESSAGE_FAIL") + TranslateServerErrorMessage(strServerResponse));
                WriteActivityLog("DSM", "Authentication Failure: " + strServerResponse);
            }
        }

        /************************************************************************
 		*	method:		TranslateServerErrorMessage()										*
		*	input:		serverErrorMessage														*
		*	output:		String        								    				    *
		*	purpose:	takes the part of the error message before the first colon        *
		*               and translates it with the locale text file                        *
		************************************************************************/
        private string TranslateServerErrorMessage(String serverErrorMessage)
        {
            String strMessageSuffix;

            // Split always yields at least one element, so index 0 exists: "X:detail" gives the
            // key "AUTH_MESSAGE_X", and text with no colon uses the whole string as the suffix.
            strMessageSuffix = serverErrorMessage.Split(':')[0];
            return TranslationSupport.getText("AUTH_MESSAGE_" + strMessageSuffix);
        }

        /************************************************************************
 		*	method:		CheckForEnterPress()												*
		*	input:		sender object, e event keypress        								    *
		*	output:		void        								    				    *
		*	purpose:	Authenticates the user if the Enter key is pressed.					*
		************************************************************************/
        private void CheckForEnterPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the carriage return sent by Enter; the three text boxes share this
            // handler, so Enter in any of them submits the form.
            if (e.KeyChar == (char)13)
            {
                AuthenticateForm();
            }
        }

        #endregion

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Leaving while a known user's authentication period check fails lowers that user's
            // past-due count by one, for example from 3 to 2; a first-time user leaves with no
            // count change.
            if (_user != null && !Utility.Authentication.CheckAuthenticationPeriod(_user.TechnicianID))
            {
                int pastDueUses = Utility.Authentication.GetPastDueUses(_user.TechnicianID);
                DSMUtilities.Utilities.SetPastDueUses(_user.TechnicianID, pastDueUses - 1);
            }
            HideAuthenticationControl();
        }

        private void btnPasswordKey_Click(object sender, EventArgs e)
        {
            // The caption is the only toggle state; the first press shows the key field so
            // AuthenticateForm takes the registration path, and the second press hides it again.
            if (btnPasswordKey.Text == "Password Key")
            {
                lblActiveDirectoryName.Text = TranslationSupport.getText("AUTH_LBL_SETUPKEY");
                lblActiveDirectoryName.Visible = true;
                txtActiveDirectoryName.Visible = true;
                btnPasswordKey.Text = "No Key";
            }
            else
            {
                lblActiveDirectoryName.Visible = false;
                txtActiveDirectoryName.Visible = false;
                btnPasswordKey.Text = "Password Key";
            }
        }

        /// <summary>
        /// Standard designer disposal: the component container is freed only on an explicit
        /// dispose, then the base control releases the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: the Cancel and Password Key buttons start hidden, the password box
        /// masks input, and the three text boxes send key presses to CheckForEnterPress.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblUserID = new System.Windows.Forms.Label();
            this.txtUserID = new System.Windows.Forms.TextBox();
            this.lblActiveDirectoryName = new System.Windows.Forms.Label();
            this.txtActiveDirectoryName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.chkNonSynerexUser = new System.Windows.Forms.CheckBox();
            this.btnAuthenticate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPasswordKey = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUserID
            // 
            this.lblUserID.AutoSize = true;
            this.lblUserID.Location = new System.Drawing.Point(6, 35);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new System.Drawing.Size(43, 13);
            this.lblUserID.TabIndex = 0;
            this.lblUserID.Text = "User ID";
            // 
            // txtUserID
            // 
            this.txtUserID.Location = new System.Drawing.Point(128, 32);
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new System.Drawing.Size(121, 20);
            this.txtUserID.TabIndex = 0;
            this.txtUserID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckForEnterPress);
            // 
            // lblActiveDirectoryName
            // 
            this.lblActiveDirectoryName.AutoSize = true;
            this.lblActiveDirectoryName.Location = new System.Drawing.Point(6, 63);
            this.lblActiveDirectoryName.Name = "lblActiveDirectoryName";
            this.lblActiveDirectoryName.Size = new System.Drawing.Size(113, 13);
            this.lblActiveDirectoryName.TabIndex = 2;
            this.lblActiveDirectoryName.Text = "Active Directory Name";
            // 
            // txtActiveDirectoryName
            // 
            this.txtActiveDirectoryName.Location = new System.Drawing.Point(128, 60);
            this.txtActiveDirectoryName.Name = "txtActiveDirectoryName";
            this.txtActiveDirectoryName.Size = new System.Drawing.Size(121, 20);
            this.txtActiveDirectoryName.TabIndex = 1;
            this.txtActiveDirectoryName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckForEnterPress);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(6, 90);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 6;
            this.lblPassword.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(128, 87);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(121, 20);
            this.txtPassword.TabIndex = 2;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckForEnterPress);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(6, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(164, 16);
            this.lblTitle.TabIndex = 8;
            this.lblTitle.Text = "Enter User Credentials";
            // 
            // chkNonSynerexUser
            // 
            this.chkNonSynerexUser.AutoSize = true;
            this.chkNonSynerexUser.Location = new System.Drawing.Point(128, 118);
            this.chkNonSynerexUser.Name = "chkNonSynerexUser";
            this.chkNonSynerexUser.Size = new System.Drawing.Size(106, 17);
            this.chkNonSynerexUser.TabIndex = 4;
            this.chkNonSynerexUser.Text = "Non Synerex User";
            this.chkNonSynerexUser.UseVisualStyleBackColor = true;
            this.chkNonSynerexUser.CheckedChanged += new System.EventHandler(this.chkNonSynerexUser_CheckedChanged);
            // 
            // btnAuthenticate
            // 
            this.btnAuthenticate.BackColor = System.Drawing.Color.Lavender;
            this.btnAuthenticate.Location = new System.Drawing.Point(81, 142);
            this.btnAuthenticate.Name = "btnAuthenticate";
            this.btnAuthenticate.Size = new System.Drawing.Size(75, 23);
            this.btnAuthenticate.TabIndex = 5;
            this.btnAuthenticate.Text = "OK";
            this.btnAuthenticate.UseVisualStyleBackColor = false;
            this.btnAuthenticate.Click += new System.EventHandler(this.btnAuthenticate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Lavender;
            this.btnCancel.Location = new System.Drawing.Point(0, 142);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnPasswordKey
            // 
            this.btnPasswordKey.BackColor = System.Drawing.Color.Lavender;
            this.btnPasswordKey.Location = new System.Drawing.Point(162, 141);
            this.btnPasswordKey.Name = "btnPasswordKey";
            this.btnPasswordKey.Size = new System.Drawing.Size(87, 23);
            this.btnPasswordKey.TabIndex = 10;
            this.btnPasswordKey.Text = "Password Key";
            this.btnPasswordKey.UseVisualStyleBackColor = false;
            this.btnPasswordKey.Visible = false;
            this.btnPasswordKey.Click += new System.EventHandler(this.btnPasswordKey_Click);
            // 
            // Authentication_Interface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnPasswordKey);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAuthenticate);
            this.Controls.Add(this.chkNonSynerexUser);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtActiveDirectoryName);
            this.Controls.Add(this.lblActiveDirectoryName);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.lblUserID);
            this.Name = "Authentication_Interface";
            this.Size = new System.Drawing.Size(430, 297);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Signatures of the host callbacks; the log delegate gets a source tag and a message.
        /// </summary>
        public delegate void WriteActivityLogDelegate(String serviceTool, String message);
        public delegate void HideAuthenticationControlDelegate();
        public delegate void SetAuthenticationStatusDelegate();
    }
}
