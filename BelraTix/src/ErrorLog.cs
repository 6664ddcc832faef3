/*
 * Appends time-stamped lines to error.log in the folder from Utilities.GetSTMPath and moves the
 * log aside once it passes a size limit. If any of that throws, the entry goes to a fixed fallback
 * file and the exception is rethrown.
 */
using System;
using System.IO;
using DSMUtilities;

namespace BelraTix
{
    internal class ErrorLog
    {
        public static void WriteToErrorLog(string error)
        {
            try
            {
                string errorFile = Path.Combine(Utilities.GetSTMPath(), "error.log");

                FileInfo fiErrorFile = new FileInfo(errorFile);
                if (fiErrorFile.Exists)
                {
                    // Over 200000 bytes, the file is renamed by appending a timestamp to its full
                    // name, so error.log is followed by 14 digits. The write below then starts a
                    // fresh error.log.
                    if (fiErrorFile.Length > 200000)
                    {
                        fiErrorFile.MoveTo(errorFile + DateTime.Now.ToString("yyyyddMMHHmmss"));
                    }
                }

                // Closed also when the write fails, so the log is not left locked.
                using (TextWriter textWriter = new StreamWriter(errorFile, true))
                {
                    // Each line begins with the local time to the second, a dot and the
                    // millisecond count, followed by " : " and the message.
                    textWriter.WriteLine(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.") + DateTime.Now.Millisecond +
                        " : " + error);
                    textWriter.Close();
                }
            }
            catch (Exception ex)
            {
                // The fallback file is opened without append, so it holds only the latest failed
                // entry.
                TextWriter textWriter =
                    new StreamWriter(@"C:\DSM\ErrorLogError.txt");
                textWriter.WriteLine(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.") + DateTime.Now.Millisecond +
                    " : " + error);
                textWriter.Close();

                throw ex; // (Don't go into endless recursion...)
            }
        }
    }
}
