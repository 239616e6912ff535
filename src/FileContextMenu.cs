/*
 * A context menu of file operations whose items are enabled and checked from the current
 * selection, and whose clicks are passed on as public events. UpdateItems takes either selected
 * list items or a tree node and asks FileOperationAvailability about each operation; list items
 * take priority over the node. The menu performs no operation itself: each private Click handler
 * relays to its event. The Embedded and External items form a pair that reports one virtual-state
 * event carrying a boolean. Item states stay as the last UpdateItems call left them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace BelviRio
{
    /// <summary>
    /// File name context menu used by FileListView
    /// and FileTreeControl
    /// </summary>
    class FileContextMenu : ContextMenuStrip
    {
        /// <summary>
        /// These fields are built in InitializeComponent. UpdateItems never touches the Add Files,
        /// Add Directory and Import Directory items, so they keep their default enabled state.
        /// </summary>
        private ToolStripMenuItem RenameMenuItem;
        private ToolStripMenuItem AddFilesMenuItem;
        private ToolStripMenuItem AddDirectoryMenuItem;
        private ToolStripMenuItem ImportDirectoryMenuItem;
        private ToolStripMenuItem ImportActiveXRegInfoMenuItem;
        private ToolStripMenuItem ImportRegAsmChangesMenuItem;
        /// <summary>
        /// Embedded and External act as a radio pair. UpdateItems checks at most one of them, and a
        /// click on either raises OnVirtualStateChanged with true or false.
        /// </summary>
        private ToolStripMenuItem EmbeddedTypeMenuItem;
        private ToolStripMenuItem ExternalTypeMenuItem;
        private ToolStripMenuItem SelectAsInputFileMenuItem;
        private ToolStripMenuItem DeleteMenuItem;

        /// <summary>
        /// Update menu items based on the selected file and file name
        /// </summary>
        public void UpdateItems(FileTreeControlNode DirectoryTreeNode, List<ListViewItem> FileListItems)
        {
            // files are selected
            if (FileListItems != null && FileListItems.Count > 0)
            {
                // When list items are selected they win, and DirectoryTreeNode is ignored even if
                // it is not null.
                DeleteMenuItem.Enabled = FileOperationAvailability.CanDelete(FileListItems);
                RenameMenuItem.Enabled = FileOperationAvailability.CanRename(FileListItems);
                ImportActiveXRegInfoMenuItem.Enabled = FileOperationAvailability.CanImportActiveXRegInfo(FileListItems);
                ImportRegAsmChangesMenuItem.Enabled = FileOperationAvailability.CanImportRegAsmRegInfo(FileListItems);
                SelectAsInputFileMenuItem.Enabled = FileOperationAvailability.CanSelectAsInputFile(FileListItems);

                // For a file selection, virtual state can always be changed; the tree-node branch
                // asks CanChangeVirtualState instead.
                EmbeddedTypeMenuItem.Enabled = true;
                ExternalTypeMenuItem.Enabled = true;
                
                bool IsVirtual;
                // Example: if three selected files are all virtual, Embedded is checked and
                // External is not. If the files differ, both marks are cleared to show a mixed
                // state.
                if (FileOperationAvailability.AllFilesHaveTheSameVirtualState(FileListItems, out IsVirtual))
                {
                    EmbeddedTypeMenuItem.Checked = IsVirtual;
                    ExternalTypeMenuItem.Checked = !IsVirtual;
                }
                else
                {
                    EmbeddedTypeMenuItem.Checked = ExternalTypeMenuItem.Checked = false;
                }
            }
            else if (DirectoryTreeNode != null)
            {
                // This branch is reached only when no list items are given. If both arguments are
                // null or empty, nothing changes and the menu keeps the states from the previous
                // call.
                DeleteMenuItem.Enabled = FileOperationAvailability.CanDelete(DirectoryTreeNode);
                RenameMenuItem.Enabled = FileOperationAvailability.CanRename(DirectoryTreeNode);
                ImportActiveXRegInfoMenuItem.Enabled = FileOperationAvailability.CanImportActiveXRegInfo(DirectoryTreeNode);
                ImportRegAsmChangesMenuItem.Enabled = FileOperationAvailability.CanImportRegAsmRegInfo(DirectoryTreeNode);
                SelectAsInputFileMenuItem.Enabled = FileOperationAvailability.CanSelectAsInputFile(DirectoryTreeNode);
                
                if (FileOperationAvailability.CanChangeVirtualState(DirectoryTreeNode))
                {
                    EmbeddedTypeMenuItem.Enabled = true;
                    ExternalTypeMenuItem.Enabled = true;

                    // This reads the node's File directly, so File must be non-null whenever
                    // CanChangeVirtualState returns true.
                    EmbeddedTypeMenuItem.Checked = DirectoryTreeNode.File.IsVirtual;
                    ExternalTypeMenuItem.Checked = !DirectoryTreeNode.File.IsVirtual;
                }
                else
                {
                    // Only Enabled changes here; the Checked marks keep whatever the previous call
                    // set.
                    EmbeddedTypeMenuItem.Enabled = false;
                    ExternalTypeMenuItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Passing the container lets it dispose the menu along with its owner. The items are built
        /// at once, so UpdateItems can run right after construction.
        /// </summary>
        public FileContextMenu(System.ComponentModel.IContainer container) 
            : base(container)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The AddRange order below is the on-screen order, with separators grouping related items.
        /// SuspendLayout and ResumeLayout(false) stop layout from running after every property
        /// change.
        /// </summary>
        private void InitializeComponent()
        {
            this.DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RenameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddDirectoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportDirectoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportActiveXRegInfoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EmbeddedTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExternalTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportRegAsmChangesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SelectAsInputFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();

            this.SuspendLayout();

            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(291, 6);
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(197, 6);
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(291, 6);
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(291, 6);
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(291, 6);
            
            this.DeleteMenuItem.Name = "DeleteMenuItem";
            this.DeleteMenuItem.ShortcutKeys = Keys.Delete;
            this.DeleteMenuItem.Size = new System.Drawing.Size(294, 22);
            this.DeleteMenuItem.Text = "Delete";
            this.DeleteMenuItem.Click += new System.EventHandler(this.DeleteMenuItem_Click);
                                    
            this.RenameMenuItem.Name = "RenameMenuItem";
            this.RenameMenuItem.ShortcutKeys = Keys.F2;
            this.RenameMenuItem.Size = new System.Drawing.Size(294, 22);
            this.RenameMenuItem.Text = "Rename";
            this.RenameMenuItem.Click += new System.EventHandler(this.RenameMenuItem_Click);
                         
            this.AddFilesMenuItem.Name = "AddFilesMenuItem";
            this.AddFilesMenuItem.Size = new System.Drawing.Size(294, 22);
            this.AddFilesMenuItem.Text = "Add Files...";
            this.AddFilesMenuItem.Click += new System.EventHandler(this.AddFilesMenuItem_Click);

            this.AddDirectoryMenuItem.Name = "AddDirectoryMenuItem";
            this.AddDirectoryMenuItem.Size = new System.Drawing.Size(294, 22);
            this.AddDirectoryMenuItem.Text = "Add Directory";
            this.AddDirectoryMenuItem.Click += new System.EventHandler(this.AddDirectoryMenuItem_Click);

            this.ImportDirectoryMenuItem.Name = "ImportDirectoryMenuItem";
            this.ImportDirectoryMenuItem.Size = new System.Drawing.Size(294, 22);
            this.ImportDirectoryMenuItem.Text = "Import Directory...";
            this.ImportDirectoryMenuItem.Click += new System.EventHandler(this.ImportDirectoryMenuItem_Click);
                                      
            this.ImportActiveXRegInfoMenuItem.Name = "ImportActiveXRegInfoMenuItem";
            this.ImportActiveXRegInfoMenuItem.Size = new System.Drawing.Size(294, 22);
            this.ImportActiveXRegInfoMenuItem.Text = "Import ActiveX Registration Information...";
            this.ImportActiveXRegInfoMenuItem.Click += new System.EventHandler(this.ImportActiveXRegInfoMenuItem_Click);
                    
            this.EmbeddedTypeMenuItem.Name = "EmbeddedTypeMenuItem";
            this.EmbeddedTypeMenuItem.Size = new System.Drawing.Size(294, 22);
            this.EmbeddedTypeMenuItem.Text = "Embedded";
            this.EmbeddedTypeMenuItem.Click += new System.EventHandler(this.EmbeddedTypeMenuItemMenuItem_Click);
                                    
            this.ExternalTypeMenuItem.Name = "ExternalTypeMenuItem";
            this.ExternalTypeMenuItem.Size = new System.Drawing.Size(294, 22);
            this.ExternalTypeMenuItem.Text = "External";
            this.ExternalTypeMenuItem.Click += new System.EventHandler(this.ExternalTypeMenuItemMenuItem_Click);
                                    
            this.ImportRegAsmChangesMenuItem.Name = "ImportRegAsmChangesMenuItem";
            this.ImportRegAsmChangesMenuItem.Size = new System.Drawing.Size(294, 22);
            this.ImportRegAsmChangesMenuItem.Text = "Import RegAsm.exe Registry Changes...";
            this.ImportRegAsmChangesMenuItem.Click += new System.EventHandler(this.ImportRegAsmChangesMenuItem_Click);
                                    
            this.SelectAsInputFileMenuItem.Name = "SelectAsInputFileMenuItem";
            this.SelectAsInputFileMenuItem.Size = new System.Drawing.Size(294, 22);
            this.SelectAsInputFileMenuItem.Text = "Select As Input File";
            this.SelectAsInputFileMenuItem.Click += new System.EventHandler(this.SelectAsInputFileMenuItem_Click);
                              
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { 
                this.AddFilesMenuItem,
                this.AddDirectoryMenuItem,
                this.ImportDirectoryMenuItem,
                toolStripSeparator1,
                this.DeleteMenuItem,
                this.RenameMenuItem,
                toolStripSeparator3,
                this.ImportActiveXRegInfoMenuItem,   
                this.ImportRegAsmChangesMenuItem,   
                toolStripSeparator4,
                this.EmbeddedTypeMenuItem,   
                this.ExternalTypeMenuItem,
                toolStripSeparator5,
                this.SelectAsInputFileMenuItem});
            this.Size = new System.Drawing.Size(295, 248);

            this.ResumeLayout(false);
        }

        #region Events
        /// <summary>
        /// Each handler below raises its event only when there is a subscriber, because invoking a
        /// null delegate throws. The sender passed on is the clicked ToolStripMenuItem, not this
        /// menu.
        /// </summary>
        public delegate void OnDeleteMenuItemClickEventHandler(object sender, EventArgs e);
        public event OnDeleteMenuItemClickEventHandler OnDeleteMenuItemClick;
        private void DeleteMenuItem_Click(object sender, EventArgs e)
        {
            if (OnDeleteMenuItemClick != null)
                OnDeleteMenuItemClick(sender, e);
        }

        public delegate void OnRenameMenuItemClickEventHandler(object sender, EventArgs e);
        public event OnRenameMenuItemClickEventHandler OnRenameMenuItemClick;
        private void RenameMenuItem_Click(object sender, EventArgs e)
        {
            if (OnRenameMenuItemClick != null)
                OnRenameMenuItemClick(sender, e);
        }

        public delegate void OnAddFilesMenuItemClickEventHandler(object sender, EventArgs e);
        public event OnAddFilesMenuItemClickEventHandler OnAddFilesMenuItemClick;
        private void AddFilesMenuItem_Click(object sender, EventArgs e)
        {
            if (OnAddFilesMenuItemClick != null)
                OnAddFilesMenuItemClick(sender, e);
        }

        public delegate void OnAddDirectoryMenuItemClickEventHandler(object sender, EventArgs e);
        public event OnAddDirectoryMenuItemClickEventHandler OnAddDirectoryMenuItemClick;
        private void AddDirectoryMenuItem_Click(object sender, EventArgs e)
        {
            if (OnAddDirectoryMenuItemClick != null)
                OnAddDirectoryMenuItemClick(sender, e);
        }

        public delegate void OnImportDirectoryMenuItemClickEventHandler(object sender, EventArgs e);
        public event OnImportDirectoryMenuItemClickEventHandler OnImportDirectoryMenuItemClick;
        private void ImportDirectoryMenuItem_Click(object sender, EventArgs e)
        {
            if (OnImportDirectoryMenuItemClick != null)
                OnImportDirectoryMenuItemClick(sender, e);
        }

        public delegate void OnImportActiveXRegInfoMenuItemClickEventHandler(object sender, EventArgs e);
        public event OnImportActiveXRegInfoMenuItemClickEventHandler OnImportActiveXRegInfoMenuItemClick;
        private void ImportActiveXRegInfoMenuItem_Click(object sender, EventArgs e)
        {
            if (OnImportActiveXRegInfoMenuItemClick != null)
                OnImportActiveXRegInfoMenuItemClick(sender, e);
        }

        public delegate void OnImportRegAsmChangesMenuItemClickEventHandler(object sender, EventArgs e);
        public event OnImportRegAsmChangesMenuItemClickEventHandler OnImportRegAsmChangesMenuItemClick;
        private void ImportRegAsmChangesMenuItem_Click(object sender, EventArgs e)
        {
            if (OnImportRegAsmChangesMenuItemClick != null)
                OnImportRegAsmChangesMenuItemClick(sender, e);
        }

        /// <summary>
        /// Embedded and External share this event, with IsVirtual true for Embedded and false for
        /// External, so subscribers need not inspect sender.
        /// </summary>
        public delegate void OnVirtualStateChangedEventHandler(object sender, EventArgs e, bool IsVirtual);
        public event OnVirtualStateChangedEventHandler OnVirtualStateChanged;
        private void EmbeddedTypeMenuItemMenuItem_Click(object sender, EventArgs e)
        {
            if (OnVirtualStateChanged != null)
                OnVirtualStateChanged(sender, e, true);
        }
        private void ExternalTypeMenuItemMenuItem_Click(object sender, EventArgs e)
        {
            if (OnVirtualStateChanged != null)
                OnVirtualStateChanged(sender, e, false);
        }

        public delegate void OnSelectAsInputFileMenuItemClickEventHandler(object sender, EventArgs e);
        public event OnSelectAsInputFileMenuItemClickEventHandler OnSelectAsInputFileMenuItemClick;
        /// <summary>
        /// A disabled item raises no Click, so this event fires only when the last UpdateItems call
        /// allowed it.
        /// </summary>
        private void SelectAsInputFileMenuItem_Click(object sender, EventArgs e)
        {
            if (OnSelectAsInputFileMenuItemClick != null)
                OnSelectAsInputFileMenuItemClick(sender, e);
        }
        #endregion
    }
}
