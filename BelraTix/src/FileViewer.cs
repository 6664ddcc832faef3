/*
 * Shows a folder tree built under the configured path and a read-only grid of the selected
 * folder's files. The tree has a "DSM" root with one node per set-up service tool folder, plus a
 * "DSM" folder, and all their subfolders. Selecting a node, refreshing, and applying or clearing
 * filters all end in displaySelectedData, which maps the node's full path back to a tool and a
 * folder on disk. Filter criteria live in _filterData and become an allowed (file name, tool) set
 * in _filteredFiles each time the tree is rebuilt. SetupFileViewer must run first, because the
 * tree reads the tool list from _serviceTools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using DSMUtilities;

namespace BelraTix
{
    public class FileViewer : UserControl
    {
        /// <summary>
        /// Lets RefreshFileView re-run itself on the UI thread through Invoke.
        /// </summary>
        private delegate void ParameterlessDelegate();
        /// <summary>
        /// Allowed (file name, service tool) pairs; a file is listed only if its exact pair is
        /// here, and when this is null no file passes.
        /// </summary>
        private Stack<KeyValuePair<string, string>> _filteredFiles;

        /// <summary>
        /// Set by SetupFileViewer; PopulateTreeView dereferences it, so it must be set before any
        /// refresh or filter call.
        /// </summary>
        public ServiceToolPaths _serviceTools;

        /// <summary>
        /// Criteria handed to FileData.FilterFiles; StartDate and EndDate are also checked here
        /// against each file's creation time, and DateTime.MinValue (the default) means no bound.
        /// </summary>
        public class FilterData
        {
            public string Name;
            public string FileType;
            public string Description;
            public string Description2;
            public string Version;
            public DateTime StartDate;
            public DateTime EndDate;
        }

        /// <summary>
        /// Last criteria given to ApplyFilters; null after ClearFilters or before any filter.
        /// </summary>
        private FilterData _filterData;

        public FileViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileViewer));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.treeViewFiles = new System.Windows.Forms.TreeView();
            this.treeViewImages = new System.Windows.Forms.ImageList(this.components);
            this.grdFileData = new System.Windows.Forms.DataGridView();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdFileData)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.treeViewFiles);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.grdFileData);
            this.splitContainer2.Size = new System.Drawing.Size(653, 661);
            this.splitContainer2.SplitterDistance = 250;
            this.splitContainer2.TabIndex = 0;
            // 
            // treeViewFiles
            // 
            this.treeViewFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewFiles.ImageIndex = 0;
            this.treeViewFiles.ImageList = this.treeViewImages;
            this.treeViewFiles.Location = new System.Drawing.Point(0, 0);
            this.treeViewFiles.Name = "treeViewFiles";
            this.treeViewFiles.SelectedImageIndex = 0;
            this.treeViewFiles.Size = new System.Drawing.Size(250, 661);
            this.treeViewFiles.TabIndex = 3;
            this.treeViewFiles.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFiles_AfterSelect);
            // 
            // treeViewImages
            // 
            this.treeViewImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeViewImages.ImageStream")));
            this.treeViewImages.TransparentColor = System.Drawing.Color.Fuchsia;
            this.treeViewImages.Images.SetKeyName(0, "Root.bmp");
            this.treeViewImages.Images.SetKeyName(1, "Folder.bmp");
            this.treeViewImages.Images.SetKeyName(2, "File.bmp");
            // 
            // grdFileData
            // 
            this.grdFileData.AllowUserToAddRows = false;
            this.grdFileData.AllowUserToDeleteRows = false;
            this.grdFileData.BackgroundColor = System.Drawing.Color.White;
            this.grdFileData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdFileData.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.grdFileData.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.grdFileData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdFileData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdFileData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdFileData.Location = new System.Drawing.Point(0, 0);
            this.grdFileData.Name = "grdFileData";
            this.grdFileData.ReadOnly = true;
            this.grdFileData.RowHeadersVisible = false;
            this.grdFileData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdFileData.Size = new System.Drawing.Size(399, 661);
            this.grdFileData.TabIndex = 0;
            this.grdFileData.MouseDoubleClick += new MouseEventHandler(grdFileData_MouseDoubleClick);
            // 
            // FileViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.splitContainer2);
            this.Name = "FileViewer";
            this.Size = new System.Drawing.Size(653, 661);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdFileData)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Images are used by index: 0 for the root node and 1 for folder nodes.
        /// </summary>
        private ImageList treeViewImages;
        private TreeView treeViewFiles;
        private SplitContainer splitContainer2;
        private DataGridView grdFileData;

        public void SetupFileViewer(ServiceToolPaths serviceTools)
        {
            _serviceTools = serviceTools;
            PopulateTreeView();
        }

        //Populate Tree View
        private void PopulateTreeView()
        {

            // The same base path is used again when the grid resolves a folder and when a file is
            // opened, so the tree and the disk paths stay aligned.
            string dsmDirectoryPath = Utilities.ConfigurationData.STMPath;
            // Recomputes _filteredFiles from _filterData on every rebuild; with a null _filterData
            // this stores FilterFiles' result for an empty FilterData, not null.
            SetFilters(_filterData);

            DirectoryInfo dsmDirectory = new DirectoryInfo(dsmDirectoryPath);
            TreeNode rootNode = new TreeNode("DSM");
            // The selection is dropped with the old nodes, so no removed node stays selected.
            treeViewFiles.SelectedNode = null;
            treeViewFiles.Nodes.Clear();
            // If the base directory is missing the tree stays empty, so a later FindNode finds
            // nothing and the grid stays cleared.
            if (dsmDirectory.Exists)
            {
                rootNode.ImageIndex = 0;
                rootNode.SelectedImageIndex = 0;
                treeViewFiles.Nodes.Add(rootNode);

                if (_serviceTools.GetSetupServiceToolNames() != null)
                {
                    List<string> serviceTools = _serviceTools.GetSetupServiceToolNames();
                    // A folder literally named "DSM" under the base path is added last as one more
                    // tool node, giving paths such as DSM\DSM.
                    serviceTools.Add("DSM");
                    foreach (string serviceTool in serviceTools)
                    {
                        DirectoryInfo serviceToolDirectory = new DirectoryInfo(Path.Combine(dsmDirectoryPath, serviceTool));
                        // Tools without a folder on disk get no node.
                        if (serviceToolDirectory.Exists)
                        {
                            TreeNode node = new TreeNode(serviceTool);
                            node.ImageIndex = 1;
                            node.SelectedImageIndex = 1;
                            this.PopulateTreeChildren(serviceToolDirectory, node, serviceTool);
                            rootNode.Nodes.Add(node);
                        }
                    }
                }
            }
        }

        //populate tree with children
        private void PopulateTreeChildren(DirectoryInfo directory, TreeNode node, string serviceTool)
        {
            // Only directories become nodes; files are never added to the tree and appear only in
            // the grid.
            DirectoryInfo[] subDirectories = directory.GetDirectories();
            foreach (DirectoryInfo subDir in subDirectories)
            {
                TreeNode subNode = new TreeNode(subDir.Name);
                subNode.ImageIndex = 1;
                subNode.SelectedImageIndex = 1;
                // Recursion depth follows the folder depth; each subnode is filled before it is
                // attached.
                this.PopulateTreeChildren(subDir, subNode, serviceTool);
                node.Nodes.Add(subNode);
            }
        }

        //filters
        private bool PassesFilters(string fileName, string serviceTool)
        {
            bool passes = true;

            if (_filteredFiles == null)
                passes = false;
            else
            {
                // KeyValuePair equality compares both strings, so name and tool must match
                // exactly, case included.
                var kvp = new KeyValuePair<string, string>(fileName, serviceTool);
                if (!_filteredFiles.Contains(kvp))
                    passes = false;
            }
            return passes;
        }

        //populate file
        public void RefreshFileView()
        {
            // Invoke is synchronous, so a caller on another thread waits until the UI thread has
            // rebuilt the view.
            if (this.InvokeRequired)
            {
                this.Invoke(new ParameterlessDelegate(RefreshFileView));
            }
            else
            {
                // An empty path matches no node, so a refresh with nothing selected ends with no
                // selection.
                string path = "";
                if (treeViewFiles.SelectedNode != null)
                {
                    // The node's full path (root, tool and folders) is kept, so after the rebuild
                    // the same folder of the same tool is reselected.
                    path = treeViewFiles.SelectedNode.FullPath;
                }
                PopulateTreeView();
                // If the path is no longer found, node is null and the selection is cleared.
                TreeNode node = treeViewFiles.Nodes.Count > 0 ? FindNode(path, treeViewFiles.Nodes[0]) : null;
                ExpandAllParents(node);
                treeViewFiles.SelectedNode = node;
                displaySelectedData();
            }
        }

        /// <summary>
        /// When tree item is clicked we populate the file meta data
        /// </summary>
        private void treeViewFiles_AfterSelect(object sender, TreeViewEventArgs e)
        {
            displaySelectedData();
        }

        /// <summary>
        /// Display the selected meta data if there is a selected node
        /// </summary>
        private void displaySelectedData()
        {
            ClearFileMetaData();
            TreeNode node = this.treeViewFiles.SelectedNode;
            // Level 0 is the root "DSM" node, which maps to no tool, so selecting it just leaves
            // the grid cleared.
            if (node != null && node.Level > 0)
            {
                string serviceTool = GetServiceTool(node.FullPath);
                PopulateFileMetaData(node.FullPath, serviceTool);
            }
        }

        /// <summary>
        /// Get the serviceTool from a node's path
        /// </summary>
        /// <param name="folder">the path</param>
        /// <returns></returns>
        private string GetServiceTool(string folder)
        {
            // Skips "DSM\" (root text plus the tree's backslash separator) and keeps the first
            // segment, e.g. "DSM\ToolA\Sub" gives "ToolA\Sub", then "ToolA"; "DSM\ToolA" gives
            // "ToolA". The path must be below the root, since "DSM" alone is too short for
            // Substring(4).
            string curPath = folder.Substring(4);
            int separatorIndex = curPath.IndexOf(@"\");
            string serviceTool = "";
            if (separatorIndex > 0)
                serviceTool = curPath.Substring(0, separatorIndex);
            else
                serviceTool = curPath;
            return serviceTool;
        }

        //method that fills the datagrid in the file viewer
        private void PopulateFileMetaData(string folder, string serviceTool)
        {
            // E.g. "DSM\ToolA\Sub" with tool "ToolA" becomes "ToolA\Sub", which is then joined to
            // the configured base path.
            string pathFromDSM = GetRelativePathFromFullPath(folder, serviceTool);
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(Utilities.ConfigurationData.STMPath, pathFromDSM));
            DataTable table = new DataTable();
            table.Columns.Add("FileName");
            table.Columns.Add("Version");
            table.Columns.Add("Description");
            table.Columns.Add("Description2");
            table.Columns.Add("DownloadDate");

            //get the files in this directory
            List<FileInfo> files = GetAllChildFiles(dir);
            // Only files directly in this folder are listed; files in subfolders show when their
            // own node is selected.
            foreach (FileInfo fi in files)
            {

                //instead of just putting files in, verify the meta data exists for this file
                Data_Classes.FileData fileData = Data_Classes.FileData.Get(fi.Name, serviceTool);
                // Files with no stored metadata are skipped, as are news and patch files.
                if (fileData != null && PassesFilters(fileData.FileName, serviceTool) && !fileData.IsNews && !fileData.IsPatch)
                {
                    // Dates are filtered only while filters are applied; the check uses creation
                    // time, while the grid shows last write time.
                    if (_filteredFiles != null && _filterData != null && _filterData.StartDate > DateTime.MinValue && fi.CreationTime < _filterData.StartDate) continue;
                    // Adding 23:59:59 makes the end date inclusive, so an EndDate at midnight
                    // still admits files created later that same day.
                    if (_filteredFiles != null && _filterData != null && _filterData.EndDate > DateTime.MinValue && fi.CreationTime > _filterData.EndDate.Add(new TimeSpan(23, 59, 59))) continue;
                    table.Rows.Add(
                        fileData.FileName,
                        fileData.Version,
                        fileData.Description1,
                        fileData.Description2,
                        fi.LastWriteTime.ToShortDateString());
                }
            }
            // Headers are set after binding because the columns are generated from the table;
            // indices 0 to 4 follow the Columns.Add order above.
            grdFileData.DataSource = table;
            grdFileData.Columns[0].HeaderText = TranslationSupport.getText("FILEVIEW_GRD_FILENAME");
            grdFileData.Columns[1].HeaderText = TranslationSupport.getText("FILEVIEW_GRD_VERSION");
            grdFileData.Columns[2].HeaderText = TranslationSupport.getText("FILEVIEW_GRD_DESCRIPTION");
            grdFileData.Columns[3].HeaderText = TranslationSupport.getText("FILEVIEW_GRD_DESCRIPTION2");
            grdFileData.Columns[4].HeaderText = TranslationSupport.getText("FILEVIEW_GRD_DOWNLOADDATE");
        }

        //method that gets the child files of a directory
        private List<FileInfo> GetAllChildFiles(DirectoryInfo dir)
        {
            // Copies the array from GetFiles into a list; the list is not recursive.
            List<FileInfo> fileInfos = new List<FileInfo>();
            //first get the files in this folder
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                fileInfos.Add(file);
            }
            return fileInfos;
        }

        //helper method to get the relative path within the any service tool
        private string GetRelativePathFromFullPath(string folder, string serviceTool)
        {
            string dsmPath = Path.Combine(@"DSM", serviceTool);
            string pathFromDSM = serviceTool;
            if (folder.Length > (dsmPath.Length + 1))
                pathFromDSM = Path.Combine(serviceTool, folder.Substring(dsmPath.Length + 1));
            return pathFromDSM;
        }

        //method to clear the data from the data grid
        private void ClearFileMetaData()
        {
            grdFileData.DataSource = null;
        }

        //builds the filtered file list from the filter data
        private void SetFilters(FilterData filterData)
        {
            // FilterFiles always receives an object; an empty FilterData stands for no criteria.
            if (filterData == null) filterData = new FilterData();
            _filteredFiles = BelraTix.Data_Classes.FileData.FilterFiles(filterData);
        }

        //when one of the filters is clicked hit this method to filter the tree and datagrid views
        private void FilterTreeData()
        {
            //get old selected node fullpath
            string path = "";
            // The selection is cleared by the rebuild, so its full path is saved first.
            if (treeViewFiles.SelectedNode != null) path = treeViewFiles.SelectedNode.FullPath;

            //Then Refresh everything
            PopulateTreeView();

            //Then should find the path and set that as the tree view selected node
            TreeNode node = treeViewFiles.Nodes.Count > 0 ? FindNode(path, treeViewFiles.Nodes[0]) : null;
            ExpandAllParents(node);
            // Setting a non-null node raises AfterSelect, which fills the grid; setting null
            // raises nothing, so callers call displaySelectedData themselves.
            treeViewFiles.SelectedNode = node;
        }

        //Find Node Utility
        private TreeNode FindNode(string fullPath, TreeNode searchNode)
        {
            // Depth-first search that matches the node's full path and returns the hit; null if
            // nothing matches.
            if (searchNode.FullPath == fullPath) return searchNode;

            // The first match in child order wins, so duplicate paths resolve to the earliest
            // node.
            TreeNode rNode = null;
            foreach (TreeNode node in searchNode.Nodes)
            {
                TreeNode nextOne = FindNode(fullPath, node);
                if (nextOne != null)
                {
                    rNode = nextOne;
                    break;
                }
            }
            return rNode;
        }

        //Expand Utility
        private void ExpandAllParents(TreeNode treeNode)
        {
            if (treeNode != null)
            {
                // Expands the node and every ancestor up to the root, so a reselected node deep in
                // the tree is visible.
                treeNode.Expand();
                ExpandAllParents(treeNode.Parent);
            }
        }

        /// <summary>
        /// SetFilters here and again inside PopulateTreeView both use the new criteria; the final
        /// displaySelectedData updates the grid even when no node is reselected.
        /// </summary>
        public void ApplyFilters(FilterData filterData)
        {
            _filterData = filterData;
            SetFilters(filterData);
            FilterTreeData();
            displaySelectedData();
        }

        public void ClearFilters()
        {
            // The tree rebuild calls SetFilters with a null _filterData, so _filteredFiles is null
            // only until then.
            _filteredFiles = null;
            _filterData = null;
            FilterTreeData();
            displaySelectedData();
        }

        //method used on the grid mouse double click to open a file - made into method for reuse
        private void OpenFile(string filePath)
        {
            // Paths that don't exist are ignored without a message; ErrorDialog asks for a dialog
            // if the start fails.
            if (File.Exists(filePath))
            {
                ProcessStartInfo si = new ProcessStartInfo();
                si.FileName = filePath;
                si.ErrorDialog = true;
                Process.Start(si);
            }
        }

        //method for double clicked on grid record - opens the file
        private void grdFileData_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // RowIndex is negative for headers and empty space; full-row selection means the
            // clicked row is SelectedRows[0] by this point.
            if (grdFileData.HitTest(e.X, e.Y).RowIndex >= 0 && grdFileData.SelectedRows[0].Cells[0].Value != null)
            {
                //get the file name from the grid value
                string fileName = grdFileData.SelectedRows[0].Cells[0].Value.ToString();

                //get the path of the tree node selected - this should have the data on the file download and service tool
                TreeNode node = this.treeViewFiles.SelectedNode;
                if (node != null)
                {
                    // Resolves the folder the same way PopulateFileMetaData did, so column 0's
                    // file name is looked up in the folder being shown.
                    string serviceTool = GetServiceTool(node.FullPath);
                    string relativePath = GetRelativePathFromFullPath(node.FullPath, serviceTool);
                    string folder = Path.Combine(Utilities.ConfigurationData.STMPath, relativePath);
                    OpenFile(Path.Combine(folder, fileName));
                }
            }
        }
    }
}
