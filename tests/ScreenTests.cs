using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelraTix;
using BelraTix.Data_Classes;
using DSMInterface;
using DSMInterface.Utility;
using DSMUtilities;
using Xunit;
using static DSM.Tests.DataTests;

namespace DSM.Tests
{
    /// <summary>The screens driven as a user drives them, on their own DAOs and the SQL Server stand-in.</summary>
    public class ScreenTests
    {
        public ScreenTests()
        {
            TranslationSupport.LoadStrings();
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            // The search includes all descendants. A missing name makes [0] throw
            // IndexOutOfRangeException.
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>Shows the control in a form, as the main window holds it, so it has a handle and its buttons act.</summary>
        static Form Host(Control control)
        {
            // A dialog that is itself a Form is shown as is. Any other control is docked into a
            // 900 by 600 form.
            Form form = control as Form;
            if (form == null)
            {
                form = new Form { Width = 900, Height = 600 };
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
            }
            form.Show();
            // DoEvents handles what Show queued before the test touches any control.
            Application.DoEvents();
            return form;
        }

        /// <summary>Pumps the UI thread until the condition holds or 15 seconds pass.</summary>
        static void WaitFor(Func<bool> condition)
        {
            // On timeout the loop just ends. The assertions after the call decide the outcome.
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        static List<string> Column(DataGridView grid, int column)
        {
            // Convert.ToString turns a null cell into an empty string, so an empty cell compares
            // as "".
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToList();
        }

        [Fact]
        public void NewsAreListedForTheChosenToolAndAClickedItemIsMarkedRead()
        {
            string key = NewKey(), tool = "Tool" + key, file = "news" + key + ".sh";
            string path = Path.Combine(Utilities.GetSTMPath(), tool, "news", file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "#!/bin/sh\nexit 0\n");
            // WaitForExit makes sure the mode is set before the viewer reads the folder.
            System.Diagnostics.Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            string insert = "insert into NewsFiles(FileName, ServiceTool, FilePath, ExpirationDate, Headline, HasBeenRead) values(@f, @t, 'news', @d, @h, 0);";
            // Three rows: a fresh one for the tool, an expired one for the tool (one day past),
            // and a fresh one for another tool. Only the first is expected in the list.
            DataAccessUtilities.Fill(insert, "@f", file, "@t", tool, "@d", DateTime.Now.AddDays(5), "@h", "Fresh " + key);
            DataAccessUtilities.Fill(insert, "@f", "old" + key, "@t", tool, "@d", DateTime.Now.AddDays(-1), "@h", "Expired " + key);
            DataAccessUtilities.Fill(insert, "@f", "other" + key, "@t", "Other" + key, "@d", DateTime.Now.AddDays(5), "@h", "Other " + key);
            int minimized = 0;
            NewsViewer viewer = new NewsViewer();
            viewer.MinimizeWindow = () => minimized++;
            using (Host(viewer))
            {
                viewer.SetupNews(new List<string> { "Other" + key, tool });
                // Index 2 exists with only two tools passed, so the combo holds one entry ahead of
                // them. This index picks tool.
                Find<ComboBox>(viewer, "ddlServiceTool").SelectedIndex = 2;

                NewsItem item = Assert.Single(viewer.Controls.Find("flowNews", true)[0].Controls.OfType<NewsItem>());
                Assert.Equal("Fresh " + key, Find<Label>(item, "lblHeadline").Text);
                Assert.NotEqual(Find<FlowLayoutPanel>(viewer, "flowNews").BackColor, item.BackColor);

                LinkLabel link = Find<LinkLabel>(item, "lblLink");
                // OnLinkClicked is protected, so the click is raised through reflection.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });

                Assert.True(Assert.Single(News.GetActiveNewsFiles(tool)).HasBeenRead);
                Assert.False(News.GetActiveNewsFiles("Other" + key)[0].HasBeenRead);
                // The item is fetched again so the check sees the list as it stands after the
                // click.
                item = Assert.Single(Find<FlowLayoutPanel>(viewer, "flowNews").Controls.OfType<NewsItem>());
                Assert.Equal(Find<FlowLayoutPanel>(viewer, "flowNews").BackColor, item.BackColor);
                Assert.Equal(1, minimized);
            }
            Directory.Delete(Path.Combine(Utilities.GetSTMPath(), tool), true);
        }

        [Fact]
        public void ErrorLogShowsTheErrorsWrittenToTheActivityLog()
        {
            string key = NewKey();
            // The last argument marks an error. Only the first entry is expected in the error log.
            ARM.WriteActivity("MiraCal", "Upload failed " + key, "DataTransfer", true);
            ARM.WriteActivity("MiraCal", "Upload done " + key, "DataTransfer", false);
            ErrorLogViewer viewer = new ErrorLogViewer();
            using (Host(viewer))
            {
                viewer.RefreshErrorLog();

                DataGridView grid = Find<DataGridView>(viewer, "grdErrorLog");
                List<string> messages = Column(grid, grid.Columns["Message"].Index);
                Assert.Contains("Upload failed " + key, messages);
                Assert.DoesNotContain("Upload done " + key, messages);
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Message"].Value == "Upload failed " + key);
                Assert.Equal("DataTransfer", row.Cells["Location"].Value);
            }
        }

        [Fact]
        public void DataChangesAreListedForTheChosenTypeDaysAndKey()
        {
            string key = NewKey();
            DateTime today = DateTime.Today;
            string insert = "insert into DataChangeHistory(DataType, Message, TimeStamp, KeyFieldValue) values(@type, @m, @ts, @k);";
            // With the range set from today minus 6 days to today minus 4 days, -6*24+1 and
            // -4*24+23 fall inside, which includes the whole end day. -10 days, -3*24+1 and +1
            // hour fall outside.
            foreach (int hours in new[] { -10 * 24, -6 * 24 + 1, -5 * 24 + 12, -4 * 24 + 23, -3 * 24 + 1, 1 })
            {
                DataAccessUtilities.Fill(insert, "@type", "Device", "@m", "Change at " + hours, "@ts", today.AddHours(hours), "@k", "SN" + key);
            }
            DataAccessUtilities.Fill(insert, "@type", "Customer", "@m", "Customer change", "@ts", today.AddDays(-5), "@k", "SN" + key);
            // "XSN" + key contains the filter text too. Its absence shows the filter matches from
            // the start of the key.
            DataAccessUtilities.Fill(insert, "@type", "Device", "@m", "Other device", "@ts", today.AddDays(-5), "@k", "XSN" + key);

            DataChangeView view = new DataChangeView();
            using (Host(view))
            {
                Find<ComboBox>(view, "ddlDataType").SelectedIndex = 1;
                DateTimePicker start = Find<DateTimePicker>(view, "dtpStartDate"), end = Find<DateTimePicker>(view, "dtpEndDate");
                start.Value = today.AddDays(-6);
                // Checked is set after Value, and the result shows both dates limiting the list.
                start.Checked = true;
                end.Value = today.AddDays(-4);
                end.Checked = true;
                Find<TextBox>(view, "txtFilter").Text = "SN" + key.Substring(0, 6);
                Find<Button>(view, "btnView").PerformClick();

                DataGridView grid = Find<DataGridView>(view, "grdChanges");
                // Rows are expected newest first.
                Assert.Equal(new[] { "Change at " + (-4 * 24 + 23), "Change at " + (-5 * 24 + 12), "Change at " + (-6 * 24 + 1) },
                    Column(grid, grid.Columns["Change"].Index));
            }
        }

        [Fact]
        public void CustomerDialogAddsAndEditsACustomer()
        {
            string key = NewKey();
            WriteUserWithProviders("SP" + key, "T" + key);
            BelraTix.Popups.Customer dialog = new BelraTix.Popups.Customer();
            Host(dialog);
            Find<TextBox>(dialog, "txtCustomerID").Text = "C" + key;
            Find<TextBox>(dialog, "txtName").Text = "Lab " + key;
            Find<TextBox>(dialog, "txtCity").Text = "Bern";
            Find<TextBox>(dialog, "txtCountry").Text = "  ";
            Find<Button>(dialog, "btnOK").PerformClick();

            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Customer added = CustomerDAO.Get("C" + key);
            Assert.Equal("Lab " + key, added.Name);
            Assert.Equal("Bern", added.City);
            Assert.Null(added.Country);
            Assert.True(added.DataIsNew);

            // Passing the id opens the dialog for editing, with the id read-only.
            dialog = new BelraTix.Popups.Customer("C" + key);
            Host(dialog);
            Assert.True(Find<TextBox>(dialog, "txtCustomerID").ReadOnly);
            Assert.Equal("Bern", Find<TextBox>(dialog, "txtCity").Text);
            Find<TextBox>(dialog, "txtName").Text = "Lab renamed";
            Find<TextBox>(dialog, "txtCity").Text = "";
            Find<Button>(dialog, "btnOK").PerformClick();

            Customer edited = CustomerDAO.Get("C" + key);
            Assert.Equal("Lab renamed", edited.Name);
            Assert.Null(edited.City);
            Assert.True(edited.DataHasChanged);
            Assert.False(edited.DataIsNew);
        }

        [Fact]
        public void DeviceDialogEditKeepsTheCustomerSoNoSecondDeviceIsMade()
        {
            string key = NewKey();
            new Customer { CustomerID = "C" + key, Name = "Owner" }.AddUpdate();
            AddModel(key);
            AddDevice(key, "C" + key);
            BelraTix.Popups.Device dialog = new BelraTix.Popups.Device("SN" + key, "C" + key);
            Host(dialog);

            // The customer cannot be changed here. The save then updates the existing row instead
            // of making a second one.
            Assert.False(Find<ComboBox>(dialog, "ddlBusinessPartnerID").Enabled);
            Assert.Equal("Model" + key, Find<ComboBox>(dialog, "ddlModelName").Text);
            Find<TextBox>(dialog, "txtDescription").Text = "Edited " + key;
            Find<Button>(dialog, "btnOK").PerformClick();

            DataTable rows = DataAccessUtilities.Fill("select CustomerID, Description from Device where SerialNumber = @s;", "@s", "SN" + key);
            // Assert.Single fails if the save made another device with this serial number.
            Assert.Equal("C" + key, Assert.Single(rows.Rows.Cast<DataRow>())["CustomerID"]);
            Assert.Equal("Edited " + key, rows.Rows[0]["Description"]);
        }

        [Fact]
        public void FileViewerReselectsTheSameToolsFolderAfterARefresh()
        {
            string key = NewKey(), toolA = "ToolA" + key, toolB = "ToolB" + key;
            string stm = Utilities.ConfigurationData.STMPath;
            Directory.CreateDirectory(Path.Combine(stm, toolA, "Docs"));
            Directory.CreateDirectory(Path.Combine(stm, toolB, "Docs"));
            ServiceToolPaths tools = new ServiceToolPaths();
            tools.Add(toolA, "", "", true, true);
            tools.Add(toolB, "", "", true, true);
            FileViewer viewer = new FileViewer();
            try
            {
                using (Host(viewer))
                {
                    viewer.SetupFileViewer(tools);
                    TreeView tree = Find<TreeView>(viewer, "treeViewFiles");
                    // Under the root, the nodes are the tools. This selects the first folder of
                    // toolB.
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == toolB).Nodes[0];

                    viewer.RefreshFileView();

                    // FullPath joins node texts with the default backslash, starting at the DSM
                    // root.
                    Assert.Equal(@"DSM\" + toolB + @"\Docs", tree.SelectedNode.FullPath);

                    // A rebuild of the tree, as Authenticate Now runs it, keeps no removed node as the selection.
                    viewer.SetupFileViewer(tools);
                    // These calls have no assertion; they pass as long as neither throws.
                    viewer.RefreshFileView();
                }
            }
            finally
            {
                Directory.Delete(Path.Combine(stm, toolA), true);
                Directory.Delete(Path.Combine(stm, toolB), true);
            }
        }

        [Fact]
        public void NextRequiredConnectionIsNowWithoutAuthenticationAndNoneForAnUnlimitedPeriod()
        {
            UserSettings settings = new UserSettings();
            Label next = Find<Label>(settings, "lblNextRequiredConnectionText");
            DateTime lastAuthentication = DateTime.Now.AddDays(-10);
            // The invariant culture keeps the decimal point of the OLE date independent of the
            // machine culture.
            string authenticated = "<LastAuthenticationDate>" + lastAuthentication.ToOADate().ToString(CultureInfo.InvariantCulture) + "</LastAuthenticationDate>";

            TestFiles.WriteUser("TechUS", "");
            TestFiles.WriteDRM("TechUS", "MiraCal", "30");
            settings.SetupUserSettings("TechUS", new List<string> { "MiraCal" });
            // Without a LastAuthenticationDate, the next connection is due now, within a minute
            // either way.
            Assert.InRange(DateTime.Parse(next.Text), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

            TestFiles.WriteUser("TechUS", authenticated);
            settings.SetupUserSettings("TechUS", new List<string> { "MiraCal" });
            // The last authentication was 10 days ago and the period is 30 days, so the next
            // connection is 20 days from now.
            Assert.Equal(lastAuthentication.AddDays(30).ToString(), next.Text);

            TestFiles.WriteDRM("TechUS", "MiraCal", "n/a");
            settings.SetupUserSettings("TechUS", new List<string> { "MiraCal" });
            Assert.Equal(TranslationSupport.getText("USERSETTINGS_MESSAGE_UNLIMITED"), next.Text);
            // This guards against both the label and the translation being empty.
            Assert.NotEqual("", next.Text);
        }

        [Fact]
        public void ViewersRunAReloadAskedForWhileALoadRuns()
        {
            string key1 = NewKey(), key2 = NewKey();
            foreach (string key in new[] { key1, key2 })
            {
                new Customer { CustomerID = "C" + key, Name = "Viewer " + key }.AddUpdate();
                AddDevice(key, "C" + key);
            }
            CustomerViewer customers = new CustomerViewer();
            DeviceViewer devices = new DeviceViewer();
            using (Host(customers))
            using (Host(devices))
            {
                // A filter on the first customer and device is shown, and Clear Filter is pressed
                // while that load still runs.
                typeof(CustomerViewer).GetField("_filter", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(customers, new[] { "C" + key1, "", "", "", "", "", "", "", "1" });
                typeof(DeviceViewer).GetField("_filter", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(devices, new[] { "SN" + key1, "", "", "", "", "", "1" });
                customers.SetupCustomers();
                devices.SetupDevices();
                // ClearFilter comes right after the filtered load starts, so the reload it asks
                // for must still run afterwards.
                customers.ClearFilter();
                devices.ClearFilter();

                DataGridView customerGrid = Find<DataGridView>(customers, "grdCustomers");
                DataGridView deviceGrid = Find<DataGridView>(devices, "grdDevices");
                // If this times out, the Contains assertions for key2 report the failure.
                WaitFor(() => Column(customerGrid, 0).Contains("C" + key2) && Column(deviceGrid, 0).Contains("SN" + key2));

                Assert.Contains("C" + key1, Column(customerGrid, 0));
                Assert.Contains("C" + key2, Column(customerGrid, 0));
                Assert.Equal("", Column(customerGrid, 0)[0]);
                Assert.Contains("SN" + key1, Column(deviceGrid, 0));
                Assert.Contains("SN" + key2, Column(deviceGrid, 0));
            }
        }
    }
}
