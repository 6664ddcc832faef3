using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;

//for using the unzipper - sharpziplib
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using DSMUtilities;

namespace BelraTix.Patching
{
    class PatchDeployment
    {
        /// <summary>
        /// Gets the patching files from the database that have not yet been deployed.
        /// </summary>
        /// <param name="serviceTool">the service tool the patches apply to</param>
        /// <returns></returns>
        public static List<PatchData> GetAvailablePatchFiles(string serviceTool, string toolDirectory)
        {
            // Returns null, not an empty list, when no undeployed patch exists, so callers must
            // check for null.
            List<PatchData> returnList = null;

            string query = "select FileName, FilePath, ExecutionScript, AutoApply, SequenceNumber"
                + " from File_Download_Data"
                + " where ServiceTool = @ServiceTool"
                + " and IsPatchFile = 1"
                + " and Deployed = 0 order by AutoApply DESC";

            //data adapter - will return a data table
            SqlDataAdapter dataAdapter = new SqlDataAdapter(query, Utilities.ConfigurationData.DSMConnectionString);
            dataAdapter.SelectCommand.Parameters.AddWithValue("@ServiceTool", serviceTool ?? "");
            DataTable table = new DataTable();
            dataAdapter.Fill(table);

            //handle results and build return
            if (table.Rows.Count > 0)
            {
                returnList = new List<PatchData>();
                foreach (DataRow row in table.Rows)
                {
                    PatchData item = new PatchData();
                    item.PatchFileName = row["FileName"].ToString();
                    item.PatchRelativePath = row["FilePath"].ToString();
                    item.BatchFile = row["ExecutionScript"].ToString();
                    item.AutoApply = Convert.ToBoolean(row["AutoApply"]);
                    item.SequenceNumber = Convert.ToInt32(row["SequenceNumber"]);
                    returnList.Add(item);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Deploys the patch to the ST directory, then executes the batch file if applicable
        /// </summary>
        /// <param name="pathToZipFile">the path for the zip file to use</param>
        /// <param name="applicationDirectory">the directory to unzip the zip file into</param>
        /// <param name="batchFile">the batch file to run after unzip is complete</param>
        /// <param name="testFile">the test file to run on the system to verify the process was successful</param>
        /// <returns></returns>
        public static int DeployPatch(string pathToZipFile, string applicationDirectory, string batchFile, string testFile)
        {
            // Return values: -1 means the zip or the target folder is missing, -2 means the script
            // is missing or outside the target folder, otherwise the script's exit code, or 1 when
            // there is no script.
            int returnCode = 1;//setup return for unsuccessful
            // The trailing backslash is needed because the script path is built by plain
            // concatenation below.
            if (!applicationDirectory.EndsWith("\\")) applicationDirectory += "\\";

            if (!File.Exists(pathToZipFile) || !Directory.Exists(applicationDirectory))
            {
                return -1;
            }

            //throw the wait box up first
            PatchInProgress frmPatchInProgress = new PatchInProgress();
            frmPatchInProgress.Show();

            //shar zip library to unzip the files
            ExtractZipInto(pathToZipFile, applicationDirectory);

            //then run the batch file if there is one, return the error code see batch doc for definitions
            if (batchFile != "")
            {
                // Rejects script names such as ..\x.bat that would resolve outside the application
                // folder.
                if (!IsInsideDirectory(applicationDirectory + batchFile, applicationDirectory) || !File.Exists(applicationDirectory + batchFile))
                {
                    frmPatchInProgress.Close();
                    return -2;
                }
                Process proc = new Process();
                proc.StartInfo.FileName = applicationDirectory + batchFile;
                proc.StartInfo.RedirectStandardError = false;
                proc.StartInfo.RedirectStandardOutput = false;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.WorkingDirectory = applicationDirectory;
                proc.Start();
                // Blocks the calling thread until the script ends, so the wait window is not
                // repainted meanwhile.
                proc.WaitForExit();
                returnCode = proc.ExitCode;
                proc.Dispose();
            }
            // Close, not Hide: the wait form shown modeless is disposed with it.
            frmPatchInProgress.Close();
            return returnCode;
        }

        private static void ExtractZipInto(string pathToZipFile, string targetDirectory)
        {
            string basePath = Path.GetFullPath(targetDirectory);
            byte[] buffer = new byte[4096];
            using (ZipFile zipFile = new ZipFile(pathToZipFile))
            {
                foreach (ZipEntry entry in zipFile)
                {
                    // Directory entries are skipped; folders are created from each file's path
                    // instead.
                    if (!entry.IsFile) continue;
                    string entryPath = Path.GetFullPath(Path.Combine(basePath, entry.Name));
                    // Each entry is resolved to a full path and must stay under the target, so
                    // names with .. or rooted paths throw before anything is written. Entries
                    // extracted earlier stay on disk, and existing files are overwritten.
                    if (!IsInsideDirectory(entryPath, basePath))
                        throw new InvalidDataException("Zip entry is outside the target directory: " + entry.Name);
                    Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                    using (Stream input = zipFile.GetInputStream(entry))
                    using (FileStream output = File.Create(entryPath))
                    {
                        StreamUtils.Copy(input, output, buffer);
                    }
                }
            }
        }

        private static bool IsInsideDirectory(string path, string directory)
        {
            string basePath = Path.GetFullPath(directory);
            // The trailing separator stops a sibling folder such as C:\AppX from matching C:\App.
            // The match ignores case, as Windows paths do.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) basePath += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static void ShowProcessingWindow()
        {
            var window = new PatchInProgress();
            window.ShowDialog();
        }

        /// <summary>
        /// Marks the patch as deployed in the DB so it will not be applied any longer
        /// </summary>
        /// <param name="sequenceNumber">the sequence number of the patch</param>
        internal static void MarkPatchAsDeployed(int sequenceNumber)
        {
            // Marks every row with this sequence number as deployed. The number is an int, so the
            // concatenated text can only be digits and a sign.
            string query = "update File_Download_Data set Deployed = 1 where SequenceNumber = " + sequenceNumber.ToString() + ";";

            SqlDataAdapter dataAdapter = new SqlDataAdapter(query, Utilities.ConfigurationData.DSMConnectionString);
            DataTable table = new DataTable();
            dataAdapter.Fill(table);
        }

        internal static bool IsSTReadyForPatch(string ServiceTool)
        {
            //return value
            bool retValue = true;//setting to true and returning false if not ready as default - that way we don't mess up system for unlisted values.

            string query = "select Ready from PatchReadiness where ServiceTool = @ServiceTool;";
            SqlDataAdapter dataAdapter = new SqlDataAdapter(query, Utilities.ConfigurationData.DSMConnectionString);
            dataAdapter.SelectCommand.Parameters.AddWithValue("@ServiceTool", ServiceTool ?? "");
            DataTable table = new DataTable();
            dataAdapter.Fill(table);
            if (table.Rows.Count > 0)
            {
                retValue = Convert.ToBoolean(table.Rows[0]["Ready"]);
            }
            return retValue;
        }

        internal static string GetServiceToolPatchReason(string ServiceTool)
        {
            //return value
            string retValue = null;//setting to null at beginning - calling routine can more easily determine if there is a message if retValue is null

            string query = "select Message from PatchReadiness where ServiceTool = @ServiceTool;";
            SqlDataAdapter dataAdapter = new SqlDataAdapter(query, Utilities.ConfigurationData.DSMConnectionString);
            dataAdapter.SelectCommand.Parameters.AddWithValue("@ServiceTool", ServiceTool ?? "");
            DataTable table = new DataTable();
            dataAdapter.Fill(table);
            if (table.Rows.Count > 0)
            {
                retValue = Utilities.ConvertNullableToString(table.Rows[0]["Message"]);
            }
            return retValue;
        }
    }
}
