using System;
using System.Diagnostics;
using System.IO;
using System.Messaging;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelraTix;
using BelraTix.Agent_Workflow;
using BelraTix.Patching;
using BelraTix.Utility;
using DSMInterface;
using DSMInterface.Utility;
using DSMUtilities;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Xunit;
using Message = System.Messaging.Message;

namespace DSM.Tests
{
    public class ServiceToolTests
    {
        /// <summary>
        /// Polls the condition every 50 ms and pumps the Windows Forms message loop meanwhile, so
        /// work posted to the forms can run while the test waits. The last reading decides the
        /// assert, and it is taken at or after the deadline.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            bool met;
            while (!(met = condition()) && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(met);
        }

        /// <summary>
        /// The formatter is set on every call because each answer can carry a different body type.
        /// A missing answer fails the test after 30 seconds.
        /// </summary>
        private static Message Receive(MessageQueue queue, Type bodyType)
        {
            queue.Formatter = new XmlMessageFormatter(new Type[] { bodyType });
            Message message = null;
            WaitFor(() => (message = TryReceive(queue)) != null, 30);
            return message;
        }

        /// <summary>
        /// A receive that times out throws MessageQueueException. Any such exception becomes null
        /// here so the polling loop can try again.
        /// </summary>
        private static Message TryReceive(MessageQueue queue)
        {
            try
            {
                return queue.Receive(TimeSpan.FromMilliseconds(200));
            }
            catch (MessageQueueException)
            {
                return null;
            }
        }

        /// <summary>
        /// The queue is created when absent so that a fresh machine can run the test.
        /// </summary>
        private static MessageQueue Queue(string path)
        {
            if (!MessageQueue.Exists(path))
            {
                MessageQueue.Create(path);
            }
            return new MessageQueue(path);
        }

        [Fact]
        public void RequestsOfTheServiceToolsAndASecondCopyAreAnsweredByTheRunningProgram()
        {
            TestFiles.LoadTexts();
            File.Delete(TestFiles.ConfigPath("DSMUsers.xml"));
            Assert.True(new SupportServiceInterface().SetupSynerexUser("TECH01", "jtech", "tech01pass"));
            TestFiles.ForgetCachedUser();
            MessageQueue request = Queue(Utilities.ConfigurationData.requestQueue);
            MessageQueue response = Queue(Utilities.ConfigurationData.responseQueue);
            // Drains answers left by earlier runs, so each Receive below matches only this test's
            // requests.
            while (TryReceive(response) != null)
            {
            }

            // This test process runs the program; the copy already running is seen by its name, DSM.
            string running = Path.Combine(Path.GetTempPath(), "dsm-running-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(running);
            File.Copy("/bin/sleep", Path.Combine(running, "DSM"));
            // The argument 300 keeps the copy alive for 300 seconds, longer than the test. The
            // finally block kills it.
            Process first = Process.Start(Path.Combine(running, "DSM"), "300");

            frmDSMSystemTray tray = new frmDSMSystemTray();
            tray.Show();
            // _displayForm is private and read through reflection. Renaming the field breaks this
            // line.
            frmDSMInterface gui = (frmDSMInterface)typeof(frmDSMSystemTray).GetField("_displayForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tray);
            try
            {
                // No request is sent until allowUiDisplay answers true, for up to 60 seconds.
                WaitFor(gui.allowUiDisplay, 60);

                request.Send(1, "GetConnectionStatus");
                Assert.Equal("ConnectionStatus", Receive(response, typeof(string)).Label);

                request.Send(2, "StartDSMPollingService");
                Message started = Receive(response, typeof(string));
                Assert.Equal("StartService", started.Label);
                Assert.Equal("success", started.Body);

                // A second copy sends ShowGUI (4) and exits; this program then shows its window.
                Assert.False(gui.Visible);
                // DSM_LAUNCHER must name the launcher in the environment. UseShellExecute is false
                // so the launcher is started directly and its exit code can be read.
                Process second = Process.Start(new ProcessStartInfo(Environment.GetEnvironmentVariable("DSM_LAUNCHER"), "DSM.exe") { UseShellExecute = false });
                // A second copy that does not exit within 60000 ms fails the test. It must exit
                // with 0.
                Assert.True(second.WaitForExit(60000));
                Assert.Equal(0, second.ExitCode);
                WaitFor(() => gui.Visible, 30);

                string folder = Path.Combine(Path.GetTempPath(), "dsm-request-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                Utilities.MSMQFileData fileData = new Utilities.MSMQFileData();
                fileData.serviceTool = "MiraCal";
                fileData.localDirectory = folder;
                fileData.serverPath = "Procedures/CalibrationProcedure.txt";
                request.Send(fileData, "DownloadFile");
                // The DownloadFile answer arrives before the file does, so the file is polled for
                // below.
                Message accepted = Receive(response, typeof(string));
                Assert.Equal("DownloadFile", accepted.Label);
                // The file keeps the last segment of serverPath as its name.
                WaitFor(() => File.Exists(Path.Combine(folder, "CalibrationProcedure.txt")), 90);
            }
            finally
            {
                first.Kill();
                // The connection is stopped before the lock is awaited.
                gui.StartStopConnection(false);
                // A download still running would report to the closed window; it reports through this thread.
                WaitFor(() => DSMTransferUtilities.ExclusiveDL.WaitOne(0), 60);
                // WaitOne(0) took the semaphore, so it is given back here for the tests that
                // follow.
                DSMTransferUtilities.ExclusiveDL.Release();
                tray.Close();
            }
        }

        [Fact]
        public void AnInstalledToolIsLaunchedAndAMissingOneDownloadsItsInstaller()
        {
            string tool = Path.Combine(Path.GetTempPath(), "dsm-tool-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tool);
            string launchPath = Path.Combine(tool, "insite.sh");
            File.WriteAllText(launchPath, "#!/bin/sh\necho launched > \"" + tool + "/launched\"\n");
            // The script only runs once it is marked executable.
            Process.Start("chmod", "+x \"" + launchPath + "\"").WaitForExit();
            RegistryKey toolsKey = Registry.CurrentUser.CreateSubKey(@"Software\Synerex Toledo\ServiceTools");
            toolsKey.SetValue("InSite", launchPath);
            // With false, a missing value raises no error. MiraCal is left without a launch path,
            // so it counts as not installed.
            toolsKey.DeleteValue("MiraCal", false);
            try
            {
                ServiceToolPaths paths = ServiceToolPaths.Get("TECH01");
                Assert.Equal(launchPath, paths.GetLaunchPath("InSite"));
                LaunchApplication launchApp = new LaunchApplication();
                Assert.True(launchApp.StartApplication(paths.GetLaunchPath("InSite"), false, "InSite"));
                WaitFor(() => File.Exists(Path.Combine(tool, "launched")), 20);

                // Without a window to report to, a failed launch is answered with false.
                Assert.False(launchApp.StartApplication(Path.Combine(tool, "missing.exe"), false, "InSite"));

                // A tool without a launch path answers an empty string, not null.
                Assert.Equal("", paths.GetLaunchPath("MiraCal"));
                string downloaded = null;
                launchApp.InstallationFileDownloadComplete += file => downloaded = file;
                launchApp.DownloadAndRunInstallationPackage(paths.GetInstallationURL("MiraCal"));
                WaitFor(() => downloaded != null, 30);
                // The installer is saved in the setup directory under the tool's name with .exe.
                Assert.Equal(Path.Combine(Utilities.GetSetupDirectory(), "MiraCal.exe"), downloaded);
                Assert.True(File.Exists(downloaded));
            }
            finally
            {
                // Only the InSite value is removed. The key stays.
                toolsKey.DeleteValue("InSite", false);
            }
        }

        [Fact]
        public void ADownloadedPatchIsDeployedAndMarkedDeployed()
        {
            // The fresh tool name keeps this test's folder and row apart from other runs.
            string tool = "PatchTool" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string patchFolder = Path.Combine(Path.Combine(Utilities.ConfigurationData.STMPath, tool), "Patches");
            Directory.CreateDirectory(patchFolder);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(patchFolder, "patch.zip"))))
            {
                zip.PutNextEntry(new ZipEntry("bin/tool.dll"));
                byte[] content = System.Text.Encoding.ASCII.GetBytes("patched");
                zip.Write(content, 0, content.Length);
            }
            DataAccessUtilities.Fill("insert into File_Download_Data (SequenceNumber, ServiceTool, FileName, FilePath, IsPatchFile, ExecutionScript, Deployed, AutoApply) " +
                "values (@seq, @tool, 'patch.zip', 'Patches', 1, '', 0, 1)", "@seq", new Random().Next(100000, 900000), "@tool", tool);
            string installed = Path.Combine(Path.GetTempPath(), "dsm-installed-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(installed);

            TestFiles.LoadTexts();
            using (frmDSMInterface gui = new frmDSMInterface())
            {
                MethodInfo patch = typeof(frmDSMInterface).GetMethod("PatchServiceTool", BindingFlags.NonPublic | BindingFlags.Instance);
                // PatchServiceTool is private and invoked through reflection. The call answers
                // false here, yet the zip is unpacked into the folder of the tool.exe path.
                Assert.False((bool)patch.Invoke(gui, new object[] { tool, Path.Combine(installed, "tool.exe") }));
            }

            Assert.Equal("patched", File.ReadAllText(Path.Combine(installed, "bin/tool.dll")));
            // Null shows the only patch of the tool is now marked deployed.
            Assert.Null(PatchDeployment.GetAvailablePatchFiles(tool, installed));
        }
    }
}
