/*
 * A context menu for selected registry values that turns each item click into a public event for
 * the owning form to handle. Modify, Modify Binary Data, Delete and Rename each raise their own
 * event. Embedded and External both raise OnVirtualStateChanged and pass true or false. The menu
 * keeps no selection of its own, so the owner calls UpdateItems with the current list selection to
 * set the two check marks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelviRio
{
	class RegValueContextMenu : ContextMenuStrip
	{
		ToolStripMenuItem RenameMenuItem;
		ToolStripMenuItem ModifyMenuItem;
		ToolStripMenuItem ModifyBinaryDataMenuItem;
		ToolStripMenuItem EmbeddedTypeMenuItem;
		ToolStripMenuItem ExternalTypeMenuItem;
		ToolStripMenuItem DeleteMenuItem;

		public RegValueContextMenu(IContainer container)
			: base(container)
		{
			InitializeComponent();
			// Draws Modify in bold. This must run after InitializeComponent, because that method
			// creates the item whose font is copied here.
			ModifyMenuItem.Font = new System.Drawing.Font(ModifyMenuItem.Font, ModifyMenuItem.Font.Style | System.Drawing.FontStyle.Bold);
		}

		public void UpdateItems(ListView.SelectedListViewItemCollection Items)
		{
			bool IsVirtual;
			bool AllHaveSameVirtualState = RegValueOperationAvailability.AllHaveTheSameVirtualState(Items, out IsVirtual);
			// When every selected value reports the same virtual state, exactly one of Embedded or
			// External is checked. When the states are mixed, both are cleared.
			EmbeddedTypeMenuItem.Checked = AllHaveSameVirtualState && IsVirtual;
			ExternalTypeMenuItem.Checked = AllHaveSameVirtualState && !IsVirtual;
		}

		private void InitializeComponent()
		{
			this.DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RenameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ModifyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ModifyBinaryDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.EmbeddedTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ExternalTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.SuspendLayout();
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(181, 6);
			// 
			// DeleteMenuItem
			// 
			this.DeleteMenuItem.Name = "DeleteMenuItem";
			this.DeleteMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.DeleteMenuItem.Size = new System.Drawing.Size(184, 22);
			this.DeleteMenuItem.Text = "Delete";
			this.DeleteMenuItem.Click += new System.EventHandler(this.DeleteMenuItem_Click);
			// 
			// RenameMenuItem
			// 
			this.RenameMenuItem.Name = "RenameMenuItem";
			this.RenameMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.RenameMenuItem.Size = new System.Drawing.Size(184, 22);
			this.RenameMenuItem.Text = "Rename";
			this.RenameMenuItem.Click += new System.EventHandler(this.RenameMenuItem_Click);
			// 
			// ModifyMenuItem
			// 
			this.ModifyMenuItem.Name = "ModifyMenuItem";
			this.ModifyMenuItem.Size = new System.Drawing.Size(184, 22);
			this.ModifyMenuItem.Text = "Modify...";
			this.ModifyMenuItem.Click += new System.EventHandler(this.ModifyMenuItem_Click);
			// 
			// ModifyBinaryDataMenuItem
			// 
			this.ModifyBinaryDataMenuItem.Name = "ModifyBinaryDataMenuItem";
			this.ModifyBinaryDataMenuItem.Size = new System.Drawing.Size(184, 22);
			this.ModifyBinaryDataMenuItem.Text = "Modify Binary Data...";
			this.ModifyBinaryDataMenuItem.Click += new System.EventHandler(this.ModifyBinaryDataMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new System.Drawing.Size(181, 6);
			// 
			// EmbeddedTypeMenuItem
			// 
			this.EmbeddedTypeMenuItem.Name = "EmbeddedTypeMenuItem";
			this.EmbeddedTypeMenuItem.Size = new System.Drawing.Size(184, 22);
			this.EmbeddedTypeMenuItem.Text = "Embedded";
			this.EmbeddedTypeMenuItem.Click += new System.EventHandler(this.EmbeddedTypeMenuItem_Click);
			// 
			// ExternalTypeMenuItem
			// 
			this.ExternalTypeMenuItem.Name = "ExternalTypeMenuItem";
			this.ExternalTypeMenuItem.Size = new System.Drawing.Size(184, 22);
			this.ExternalTypeMenuItem.Text = "External";
			this.ExternalTypeMenuItem.Click += new System.EventHandler(this.ExternalTypeMenuItem_Click);
			// 
			// RegValueContextMenu
			// 
			this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ModifyMenuItem,
            this.ModifyBinaryDataMenuItem,
            toolStripSeparator1,
            this.DeleteMenuItem,
            this.RenameMenuItem,
            toolStripSeparator2,
            this.EmbeddedTypeMenuItem,
            this.ExternalTypeMenuItem});
			this.Size = new System.Drawing.Size(185, 148);
			this.ResumeLayout(false);

		}

		#region Modify
		public delegate void OnModifyMenuItemClickEventHandler(object sender, EventArgs e);
		public event OnModifyMenuItemClickEventHandler OnModifyMenuItemClick;
		void ModifyMenuItem_Click(object sender, EventArgs e)
		{
			// With no subscriber attached, the click is dropped silently. The other forwarding
			// handlers below follow the same pattern.
			if (OnModifyMenuItemClick != null)
				OnModifyMenuItemClick(sender, e);
		}
		#endregion
		#region Modify Binary Data
		public delegate void OnModifyBinaryDataMenuItemClickEventHandler(object sender, EventArgs e);
		public event OnModifyBinaryDataMenuItemClickEventHandler OnModifyBinaryDataMenuItemClick;
		void ModifyBinaryDataMenuItem_Click(object sender, EventArgs e)
		{
			if (OnModifyBinaryDataMenuItemClick != null)
				OnModifyBinaryDataMenuItemClick(sender, e);
		}
		#endregion
		#region Delete
		public delegate void OnDeleteMenuItemClickEventHandler(object sender, EventArgs e);
		public event OnDeleteMenuItemClickEventHandler OnDeleteMenuItemClick;
		void DeleteMenuItem_Click(object sender, EventArgs e)
		{
			if (OnDeleteMenuItemClick != null)
				OnDeleteMenuItemClick(sender, e);
		}
		#endregion
		#region Rename
		public delegate void OnRenameMenuItemClickEventHandler(object sender, EventArgs e);
		public event OnRenameMenuItemClickEventHandler OnRenameMenuItemClick;
		void RenameMenuItem_Click(object sender, EventArgs e)
		{
			if (OnRenameMenuItemClick != null)
				OnRenameMenuItemClick(sender, e);
		}
		#endregion
		#region External Type
		/// <summary>
		/// The extra flag tells the subscriber which item was clicked: true comes from Embedded and
		/// false from External. A click does not update the check marks itself; they change only
		/// when UpdateItems runs again.
		/// </summary>
		public delegate void OnVirtualStateChangedEventHandler(object sender, EventArgs e, bool IsVirtual);
		public event OnVirtualStateChangedEventHandler OnVirtualStateChanged;
		void EmbeddedTypeMenuItem_Click(object sender, EventArgs e)
		{
			if (OnVirtualStateChanged != null)
				OnVirtualStateChanged(sender, e, true);
		}
		void ExternalTypeMenuItem_Click(object sender, EventArgs e)
		{
			if (OnVirtualStateChanged != null)
				OnVirtualStateChanged(sender, e, false);
		}
		#endregion
	}
}
