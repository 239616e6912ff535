using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelviRio
{
	/// <summary>
	/// Context menu for registry values that turns each item click into a public event and leaves
	/// the actual work to the subscriber.
	/// </summary>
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
			// The new Font keeps the family, size and existing style and only adds Bold, which
			// marks Modify as the main action of the menu.
			ModifyMenuItem.Font = new System.Drawing.Font(ModifyMenuItem.Font, ModifyMenuItem.Font.Style | System.Drawing.FontStyle.Bold);
		}

		/// <summary>
		/// Only the check marks depend on the selection. The other items are neither enabled nor
		/// disabled here, so handlers must cope with any selection.
		/// </summary>
		public void UpdateItems(ListView.SelectedListViewItemCollection Items)
		{
			bool IsVirtual;
			// Both check marks come from one query, so a mixed selection clears both and neither
			// item shows as checked.
			bool AllHaveSameVirtualState = RegValueOperationAvailability.AllHaveTheSameVirtualState(Items, out IsVirtual);
			// Embedded is the virtual state (IsVirtual true) and External is the non-virtual
			// state, matching the flag each click handler raises.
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
		OnModifyMenuItemClickEventHandler OnModifyMenuItemClickEvent;
		public event OnModifyMenuItemClickEventHandler OnModifyMenuItemClick
		{
			add
			{
				OnModifyMenuItemClickEventHandler OldEvent;
				OnModifyMenuItemClickEventHandler NewEvent = OnModifyMenuItemClickEvent;
				do
				{
					OldEvent = NewEvent;
					OnModifyMenuItemClickEventHandler UpdatedEvent = (OnModifyMenuItemClickEventHandler)Delegate.Combine(OldEvent, value);
					// This is a lock-free add. If another thread changed the field after it was
					// read, CompareExchange returns that newer value and the loop combines again
					// from it, so no concurrent subscription is lost.
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnModifyMenuItemClickEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
			remove
			{
				OnModifyMenuItemClickEventHandler OldEvent;
				OnModifyMenuItemClickEventHandler NewEvent = OnModifyMenuItemClickEvent;
				do
				{
					OldEvent = NewEvent;
					OnModifyMenuItemClickEventHandler UpdatedEvent = (OnModifyMenuItemClickEventHandler)Delegate.Remove(OldEvent, value);
					// Removal uses the same retry rule. Removing a handler that was never added
					// leaves the list unchanged and the loop ends after one pass.
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnModifyMenuItemClickEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
		}
		void ModifyMenuItem_Click(object sender, EventArgs e)
		{
			// The event is raised only when a handler is subscribed. The clicked menu item is
			// passed through as sender, not this menu.
			if (OnModifyMenuItemClickEvent != null)
				OnModifyMenuItemClickEvent(sender, e);
		}
		#endregion
		#region Modify Binary Data
		public delegate void OnModifyBinaryDataMenuItemClickEventHandler(object sender, EventArgs e);
		OnModifyBinaryDataMenuItemClickEventHandler OnModifyBinaryDataMenuItemClickEvent;
		public event OnModifyBinaryDataMenuItemClickEventHandler OnModifyBinaryDataMenuItemClick
		{
			add
			{
				OnModifyBinaryDataMenuItemClickEventHandler OldEvent;
				OnModifyBinaryDataMenuItemClickEventHandler NewEvent = OnModifyBinaryDataMenuItemClickEvent;
				do
				{
					OldEvent = NewEvent;
					OnModifyBinaryDataMenuItemClickEventHandler UpdatedEvent = (OnModifyBinaryDataMenuItemClickEventHandler)Delegate.Combine(OldEvent, value);
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnModifyBinaryDataMenuItemClickEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
			remove
			{
				OnModifyBinaryDataMenuItemClickEventHandler OldEvent;
				OnModifyBinaryDataMenuItemClickEventHandler NewEvent = OnModifyBinaryDataMenuItemClickEvent;
				do
				{
					OldEvent = NewEvent;
					OnModifyBinaryDataMenuItemClickEventHandler UpdatedEvent = (OnModifyBinaryDataMenuItemClickEventHandler)Delegate.Remove(OldEvent, value);
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnModifyBinaryDataMenuItemClickEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
		}
		void ModifyBinaryDataMenuItem_Click(object sender, EventArgs e)
		{
			if (OnModifyBinaryDataMenuItemClickEvent != null)
				OnModifyBinaryDataMenuItemClickEvent(sender, e);
		}
		#endregion
		#region Delete
		public delegate void OnDeleteMenuItemClickEventHandler(object sender, EventArgs e);
		OnDeleteMenuItemClickEventHandler OnDeleteMenuItemClickEvent;
		public event OnDeleteMenuItemClickEventHandler OnDeleteMenuItemClick
		{
			add
			{
				OnDeleteMenuItemClickEventHandler OldEvent;
				OnDeleteMenuItemClickEventHandler NewEvent = OnDeleteMenuItemClickEvent;
				do
				{
					OldEvent = NewEvent;
					OnDeleteMenuItemClickEventHandler UpdatedEvent = (OnDeleteMenuItemClickEventHandler)Delegate.Combine(OldEvent, value);
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnDeleteMenuItemClickEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
			remove
			{
				OnDeleteMenuItemClickEventHandler OldEvent;
				OnDeleteMenuItemClickEventHandler NewEvent = OnDeleteMenuItemClickEvent;
				do
				{
					OldEvent = NewEvent;
					OnDeleteMenuItemClickEventHandler UpdatedEvent = (OnDeleteMenuItemClickEventHandler)Delegate.Remove(OldEvent, value);
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnDeleteMenuItemClickEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
		}
		void DeleteMenuItem_Click(object sender, EventArgs e)
		{
			if (OnDeleteMenuItemClickEvent != null)
				OnDeleteMenuItemClickEvent(sender, e);
		}
		#endregion
		#region Rename
		public delegate void OnRenameMenuItemClickEventHandler(object sender, EventArgs e);
		OnRenameMenuItemClickEventHandler OnRenameMenuItemClickEvent;
		public event OnRenameMenuItemClickEventHandler OnRenameMenuItemClick
		{
			add
			{
				OnRenameMenuItemClickEventHandler OldEvent;
				OnRenameMenuItemClickEventHandler NewEvent = OnRenameMenuItemClickEvent;
				do
				{
					OldEvent = NewEvent;
					OnRenameMenuItemClickEventHandler UpdatedEvent = (OnRenameMenuItemClickEventHandler)Delegate.Combine(OldEvent, value);
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnRenameMenuItemClickEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
			remove
			{
				OnRenameMenuItemClickEventHandler OldEvent;
				OnRenameMenuItemClickEventHandler NewEvent = OnRenameMenuItemClickEvent;
				do
				{
					OldEvent = NewEvent;
					OnRenameMenuItemClickEventHandler UpdatedEvent = (OnRenameMenuItemClickEventHandler)Delegate.Remove(OldEvent, value);
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnRenameMenuItemClickEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
		}
		void RenameMenuItem_Click(object sender, EventArgs e)
		{
			if (OnRenameMenuItemClickEvent != null)
				OnRenameMenuItemClickEvent(sender, e);
		}
		#endregion
		#region External Type
		/// <summary>
		/// Embedded and External share this one event. The handler must read IsVirtual to know
		/// which item was clicked.
		/// </summary>
		public delegate void OnVirtualStateChangedEventHandler(object sender, EventArgs e, bool IsVirtual);
		OnVirtualStateChangedEventHandler OnVirtualStateChangedEvent;
		public event OnVirtualStateChangedEventHandler OnVirtualStateChanged
		{
			add
			{
				OnVirtualStateChangedEventHandler OldEvent;
				OnVirtualStateChangedEventHandler NewEvent = OnVirtualStateChangedEvent;
				do
				{
					OldEvent = NewEvent;
					OnVirtualStateChangedEventHandler UpdatedEvent = (OnVirtualStateChangedEventHandler)Delegate.Combine(OldEvent, value);
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnVirtualStateChangedEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
			remove
			{
				OnVirtualStateChangedEventHandler OldEvent;
				OnVirtualStateChangedEventHandler NewEvent = OnVirtualStateChangedEvent;
				do
				{
					OldEvent = NewEvent;
					OnVirtualStateChangedEventHandler UpdatedEvent = (OnVirtualStateChangedEventHandler)Delegate.Remove(OldEvent, value);
					NewEvent = System.Threading.Interlocked.CompareExchange(ref OnVirtualStateChangedEvent, UpdatedEvent, OldEvent);
				} while (NewEvent != OldEvent);
			}
		}
		void EmbeddedTypeMenuItem_Click(object sender, EventArgs e)
		{
			// Embedded always raises true here and External raises false, whatever the current
			// check state. Clicking an already checked item still raises the event.
			if (OnVirtualStateChangedEvent != null)
				OnVirtualStateChangedEvent(sender, e, true);
		}
		void ExternalTypeMenuItem_Click(object sender, EventArgs e)
		{
			if (OnVirtualStateChangedEvent != null)
				OnVirtualStateChangedEvent(sender, e, false);
		}
		#endregion
	}
}
