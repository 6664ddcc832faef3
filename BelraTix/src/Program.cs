/*
 * Starts the tray application after a chain of startup checks, exiting the process if any step
 * fails. A second instance only asks the running one, through an MSMQ queue, to show its window
 * and then exits. After that, the text resources, MSMQ, SQL Server and the application database
 * are checked and installed in that order, each step waiting for its installer to finish. Install
 * state lives in the setup batch files themselves: after running, a batch file is overwritten with
 * the single line "0", and the checks treat that line or a missing file as done.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Messaging;
using DSMUtilities;
using BelraTix.Data_Classes;
using System.IO;
using System.Data.SqlClient;

namespace BelraTix
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Make sure we don't have more than one of these running at the same time
            string appName = Utilities.ConfigurationData.ApplicationName;
            // The returned list includes this process, so more than one entry means another copy
            // is already running.
            Process[] procs = Process.GetProcessesByName(appName);

            if (procs.Length > 1)
            {
                ShowGUI();
                // And then exit this instance.
                System.Environment.Exit(0);
            }

            // Now load our localization files
            bool ok = TranslationSupport.LoadStrings();
            if (!ok)
            {
                // Complain and exit.
                MessageBox.Show("Text data missing. Please reinstall.", "Missing Text Data File");
                // Text must load first, because the later messages come from
                // TranslationSupport.getText.
                Environment.Exit(0);
            }

            // We need MSMQ so lets install it if needed
            InstallMSMQIfRequired();

            // Check for database...lets install it if needed
            ok = InstallDataBaseIfRequired();
            if (!ok)
            {
                MessageBox.Show(TranslationSupport.getText("MSGBOX_SQLINSTALLERROR_TEXT"));
                Environment.Exit(0);
            }

            // Check for the DSM DB...lets install it if needed
            ok = IsDSMDBInstalled();
            // A missing database is loaded from the setup folder, and a failed load ends the
            // process.
            if (!ok)
            {
                // Load the database
                ok = LoadDSMDatabase();
                if (!ok)
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_SQLDBINSTALLERROR_TEXT"));
                    Environment.Exit(0);
                }
                else
                {
                    // DB loaded sucessfully...lets remove the install material
                    RemoveInstallFiles();
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the tray form closes.
            Application.Run(new frmDSMSystemTray());
        }

        /// <summary>
        /// Creates the request queue when it does not exist, so the send below has a target, then
        /// posts a ShowGUI task to it.
        /// </summary>
        private static void ShowGUI()
        {
            // Create the queue if it does not already exist
            if (!MessageQueue.Exists(Utilities.ConfigurationData.requestQueue))
            {
                MessageQueue.Create(Utilities.ConfigurationData.requestQueue);
            }

            // Send a message to the system tray app to open up the GUI
            MessageQueue messageQueue = new MessageQueue(Utilities.ConfigurationData.requestQueue);
            // The label "ShowGUI" and body ShowGUI (an Int32) are what the tray app's queue reader receives.
            messageQueue.Send((int)Utilities.DSMQueueTasks.ShowGUI, "ShowGUI");
        }

        /// <summary>
        /// Returns true when the SQL Server registry key exists. Otherwise it runs the bundled
        /// setup, waits for it, tells the user and exits the process, so false comes back only when
        /// a step throws.
        /// </summary>
        private static bool InstallDataBaseIfRequired()
        {
            bool result = false;
            try
            {
                // Check for SQL Server installation
                if (!SQLServerInstalled())
                {
                    // Tell the human...
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_SQLINSTALLREQUIRED_TEXT"));

                    // Start SQL installer
                    Process sqlInstaller = new Process();
                    sqlInstaller.EnableRaisingEvents = true;
                    sqlInstaller.StartInfo.FileName = Path.Combine(Utilities.GetSetupDirectory(), "MSDE\\Setup.exe");
                    sqlInstaller.Start();
                    sqlInstaller.WaitForExit();

                    MessageBox.Show(TranslationSupport.getText("MSGBOX_SQLINSTALLCOMPLETED_TEXT"));

                    // Exit DSM
                    Environment.Exit(0);
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Runs install.bat from the setup directory, then returns whether a database named after
        /// the application now exists on the local server.
        /// </summary>
        private static bool LoadDSMDatabase()
        {
            bool result = false;
            MessageBox.Show(TranslationSupport.getText("MSGBOX_SQLDBINSTALLREQUIRED_TEXT"));
            string setupPath = Utilities.GetSetupDirectory();
            // The batch file is started with the setup folder as the current directory, which it
            // inherits as its working directory.
            System.Environment.CurrentDirectory = setupPath;

            // Start SQL installer
            Process databaseInstaller = new Process();
            databaseInstaller.EnableRaisingEvents = false;
            databaseInstaller.StartInfo.FileName = setupPath + "\\install.bat";
            databaseInstaller.Start();
            databaseInstaller.WaitForExit();
            if (ConfirmDatabaseInstallation())
            {
                // Marks install.bat as done, so IsDSMDBInstalled returns true on the next start.
                RemoveInstallFiles();
                result = true;
            }
            else
            {
                result = false;
            }
            // Sets the working directory to the executable's folder instead of restoring the
            // previous value.
            System.Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            return result;
        }

        /// <summary>
        /// Overwrites install.bat, DSM.bak and the populate script with "0" instead of deleting
        /// them, so the install.bat marker stays readable. It then deletes the user and file
        /// transfer XML files from the config directory.
        /// </summary>
        private static void RemoveInstallFiles()
        {
            string installBatchFile = "";
            string databaseBackupFile = "";
            string populateTablesScript = "";
            installBatchFile = Path.Combine(Utilities.GetSetupDirectory(), "install.bat");
            databaseBackupFile = Path.Combine(Utilities.GetSetupDirectory(), "DSM.bak");
            populateTablesScript = Path.Combine(Utilities.GetSetupDirectory(), "Populate DB Tables.sql");
            // currentFile tracks the step in progress, so the message names the file that failed.
            string currentFile = installBatchFile;
            try
            {
                if (File.Exists(installBatchFile))
                {
                    TextWriter textWriter = new StreamWriter(installBatchFile);
                    textWriter.WriteLine("0");
                    textWriter.Close();
                }
                currentFile = databaseBackupFile;
                if (File.Exists(databaseBackupFile))
                {
                    TextWriter textWriter = new StreamWriter(databaseBackupFile);
                    textWriter.WriteLine("0");
                    textWriter.Close();
                }
                currentFile = populateTablesScript;
                if (File.Exists(populateTablesScript))
                {
                    TextWriter textWriter = new StreamWriter(populateTablesScript);
                    textWriter.WriteLine("0");
                    textWriter.Close();
                }

                string usersFile = "";
                string xferConfigFile = "";

                usersFile = Path.Combine(Utilities.GetConfigDirectory(), "DSMUsers.xml");
                xferConfigFile = Path.Combine(Utilities.GetConfigDirectory(), "FileTransferConfig.xml");

                currentFile = usersFile;
                if (File.Exists(usersFile))
                {
                    File.Delete(usersFile);
                }
                currentFile = xferConfigFile;
                if (File.Exists(xferConfigFile))
                {
                    File.Delete(xferConfigFile);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot delete " + currentFile + ": " + ex.Message);
                // After the user is told, the exception propagates to the caller.
                throw ex;
            }
        }

        private static bool SQLServerInstalled()
        {

            // Only the presence of this registry key is tested, and OpenSubKey returns null when
            // the key is missing.
            if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\MSSQLServer\MSSQLServer") == null)
            {
                return false;
            }
            return true;
        }

        private static void InstallMSMQIfRequired()
        {
            // After msmq.bat runs, it is overwritten with "0", so IsMSMQInstalled reports true
            // next time.
            if (!IsMSMQInstalled())
            {
                // Start MSMQ installer
                string msmqFile = Path.Combine(Utilities.GetSetupDirectory(), "msmq.bat");
                Process msmqInstaller = new Process();
                msmqInstaller.EnableRaisingEvents = false;
                msmqInstaller.StartInfo.FileName = msmqFile;
                msmqInstaller.Start();
                msmqInstaller.WaitForExit();

                // Remove the file
                if (File.Exists(msmqFile))
                {
                    TextWriter textWriter = new StreamWriter(msmqFile);
                    textWriter.WriteLine("0");
                    textWriter.Close();
                }
            }
        }

        /// <summary>
        /// Returns true when msmq.bat is missing or its first line is exactly "0". Any other first
        /// line, including an empty file where ReadLine returns null, means MSMQ still needs
        /// installing.
        /// </summary>
        private static bool IsMSMQInstalled()
        {
            bool result = false;
            string msmqFile = "";
            TextReader msmqTextReader;
            msmqFile = Path.Combine(Utilities.GetSetupDirectory(), "msmq.bat");

            if (File.Exists(msmqFile))
            {
                msmqTextReader = new StreamReader(msmqFile);
                if (msmqTextReader.ReadLine() == "0")
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                msmqTextReader.Close();
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Applies the same marker rule to install.bat: a missing file or a first line of "0" means
        /// the database is installed.
        /// </summary>
        private static bool IsDSMDBInstalled()
        {
            bool result = false;
            string setupFile = "";
            TextReader setupTextReader;

            setupFile = Path.Combine(Utilities.GetSetupDirectory(), "install.bat");

            if (File.Exists(setupFile))
            {
                setupTextReader = new StreamReader(setupFile);
                if (setupTextReader.ReadLine() == "0")
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                setupTextReader.Close();
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Connects to master on the local default instance with Windows authentication and counts
        /// the sysdatabases rows named after the application.
        /// </summary>
        private static bool ConfirmDatabaseInstallation()
        {
            SqlConnection conn = new SqlConnection("Integrated Security=SSPI;server=(local);database=master");

            // A server that cannot be reached or queried (not yet running after the install)
            // counts as no database; the connection is closed either way.
            int count = 0;
            try
            {
                conn.Open();
                SqlCommand command = new SqlCommand("SELECT COUNT([Name]) FROM sysdatabases WHERE [Name]=@name", conn);
                command.Parameters.AddWithValue("@name", Utilities.ConfigurationData.ApplicationName ?? "");
                count = (int)command.ExecuteScalar();
            }
            catch (SqlException)
            {
                count = 0;
            }
            finally
            {
                conn.Close();
            }

            return (count > 0);
        }
    }
}
