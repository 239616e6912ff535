using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelviRio
{
	/// <summary>
	/// ContextMenu implementation for RegKeyTreeControl
	/// </summary>
	internal class RegKeyContextMenu : ContextMenuStrip
	{
		/// <summary>
		/// Creates a new instance of ContextMenu
		/// </summary>
		/// <param name="container">Parent container</param>
		public RegKeyContextMenu(IContainer container) : base(container)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			// Init Tags for Items in New menu
			//
			NewStringValueMenuItem.Tag = BxPackerApi.BxEnumRegValueType.ebxREG_SZ;
			NewBinaryValueMenuItem.Tag = BxPackerApi.BxEnumRegValueType.ebxREG_BINARY;
			New32BitValueMenuItem.Tag = BxPackerApi.BxEnumRegValueType.ebxREG_DWORD;
			New64BitValueMenuItem.Tag = BxPackerApi.BxEnumRegValueType.ebxREG_QWORD;
			NewMultiStringValueMenuItem.Tag = BxPackerApi.BxEnumRegValueType.ebxREG_MULTI_SZ;
			NewExpandableStringValueMenuItem.Tag = BxPackerApi.BxEnumRegValueType.ebxREG_EXPAND_SZ;
			//
			// Assign delegates to New items
			//
			foreach(object item in this.NewMenuItem.DropDownItems)
			{
				// The separator in the New drop-down is not a ToolStripMenuItem and is passed
				// over.
				if (item is ToolStripMenuItem)
				{
					ToolStripMenuItem ToolStripMenuItem = (ToolStripMenuItem)item;
					// The tags must be assigned before this loop, because only items tagged with a
					// BxEnumRegValueType get the shared value handler. The Key item has its own
					// handler and no tag, so it is skipped here.
					if (ToolStripMenuItem.Tag is BxPackerApi.BxEnumRegValueType)
					{
						// A value item added to the New menu later only needs a value-type Tag
						// above to be wired here. Without one, clicking it raises no event from
						// this menu.
						ToolStripMenuItem.Click += new EventHandler(NewValueMenuItem_Click);
					}
				}
			}
		}

		/// <summary>
		/// Updates items availability and visibility depending on selected node type - key node or value node
		/// </summary>
		/// <param name="Node">Currently selected node in control's tree view</param>
		/// <param name="ClickOnValueList">Determines whether current click has been occured in control's tree view, or it has been occured in control's value list view</param>
		public void UpdateItems(RegKeyTreeControlNode Node, bool ClickOnValueList)
		{
			// With a null node the enabled and checked states stay as the previous call left them,
			// but the visibility pass below still runs.
			if (Node != null)
			{
				//
				// Determine whether selected key is predefined
				//
				bool IsPredefinedKey = Node.Key.IsPredefinedKey;
				//
				// Cannot delete key if it's predefined
				//
				DeleteMenuItem.Enabled = !IsPredefinedKey;
				//
				// Cannot rename predefined keys
				//
				RenameMenuItem.Enabled = !IsPredefinedKey;
				//
				// Cannot change type for root keys
				//
				if (Node.Key.Parent == null)
				{
					// Root keys, those without a parent, cannot change type, so both items are
					// disabled and their checked marks are left untouched.
					EmbeddedTypeMenuItem.Enabled = false;
					ExternalTypeMenuItem.Enabled = false;
				}
				else
				{
					EmbeddedTypeMenuItem.Enabled = true;
					ExternalTypeMenuItem.Enabled = true;
					// Exactly one type item is checked. A virtual key shows as Embedded and any
					// other key as External.
					EmbeddedTypeMenuItem.Checked = Node.Key.IsVirtual;
					ExternalTypeMenuItem.Checked = !Node.Key.IsVirtual;
				}
			}
			//
			// Depending on where the click has been occured, this menu should show value-specific or key-specific items 
			// If right click has been occured in the value list, context menu should show value-specific menu items
			// If it has been occured in the tree view, context menu should show key-specific menu items
			//
			foreach(ToolStripItem MenuItem in this.Items)
			{
				if (ClickOnValueList)
				{
					// In the value list only the New menu stays visible, so value types can be
					// added. Import, Delete, Rename, the type items and the separators are all
					// hidden.
					if (MenuItem != NewMenuItem)
					{
						MenuItem.Visible = false;
					}
				}
				else
				{
					// Everything is shown again, separators included, because an earlier
					// value-list click may have hidden it.
					MenuItem.Visible = true;
				}
			}
		}

		#region Context menu items in-generated routine
		private System.Windows.Forms.ToolStripMenuItem RenameMenuItem;
		private System.Windows.Forms.ToolStripMenuItem NewMenuItem;
		private System.Windows.Forms.ToolStripMenuItem NewKeyMenuItem;
		private System.Windows.Forms.ToolStripMenuItem NewStringValueMenuItem;
		private System.Windows.Forms.ToolStripMenuItem NewBinaryValueMenuItem;
		private System.Windows.Forms.ToolStripMenuItem New32BitValueMenuItem;
		private System.Windows.Forms.ToolStripMenuItem New64BitValueMenuItem;
		private System.Windows.Forms.ToolStripMenuItem NewMultiStringValueMenuItem;
		private System.Windows.Forms.ToolStripMenuItem NewExpandableStringValueMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ImportKeyMenuItem;
		private System.Windows.Forms.ToolStripMenuItem EmbeddedTypeMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ExternalTypeMenuItem;
		private System.Windows.Forms.ToolStripMenuItem DeleteMenuItem;

		/// <summary>
		/// Items are added in on-screen order: New, Import Key..., separator, Delete, Rename,
		/// separator, Embedded, External. UpdateItems finds NewMenuItem by reference, not by
		/// position, so reordering is safe for it.
		/// </summary>
		private void InitializeComponent()
		{
			DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			RenameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			NewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			NewKeyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			NewStringValueMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			NewBinaryValueMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			New32BitValueMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			New64BitValueMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			NewMultiStringValueMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			NewExpandableStringValueMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			ImportKeyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			EmbeddedTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			ExternalTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			SuspendLayout();
			//
			// toolStripSeparator1
			//
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(138, 6);
			//
			// toolStripSeparator2
			//
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new System.Drawing.Size(197, 6);
			//
			// DeleteMenuItem
			//
			DeleteMenuItem.Name = "DeleteMenuItem";
			DeleteMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			DeleteMenuItem.Size = new System.Drawing.Size(141, 22);
			DeleteMenuItem.Text = "Delete";
			DeleteMenuItem.Click += new System.EventHandler(DeleteMenuItem_Click);
			//
			// RenameMenuItem
			//
			RenameMenuItem.Name = "RenameMenuItem";
			RenameMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
			RenameMenuItem.Size = new System.Drawing.Size(141, 22);
			RenameMenuItem.Text = "Rename";
			RenameMenuItem.Click += new System.EventHandler(RenameMenuItem_Click);
			//
			// NewMenuItem
			//
			NewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			    NewKeyMenuItem,
			    toolStripSeparator2,
			    NewStringValueMenuItem,
			    NewBinaryValueMenuItem,
			    New32BitValueMenuItem,
			    New64BitValueMenuItem,
			    NewMultiStringValueMenuItem,
			    NewExpandableStringValueMenuItem});
			NewMenuItem.Name = "NewMenuItem";
			NewMenuItem.Size = new System.Drawing.Size(141, 22);
			NewMenuItem.Text = "New";
			//
			// NewKeyMenuItem
			//
			NewKeyMenuItem.Name = "NewKeyMenuItem";
			NewKeyMenuItem.Size = new System.Drawing.Size(200, 22);
			NewKeyMenuItem.Text = "Key";
			NewKeyMenuItem.Click += new System.EventHandler(NewKeyMenuItem_Click);
			//
			// NewStringValueMenuItem
			//
			NewStringValueMenuItem.Name = "NewStringValueMenuItem";
			NewStringValueMenuItem.Size = new System.Drawing.Size(200, 22);
			NewStringValueMenuItem.Text = "String Value";
			//
			// NewBinaryValueMenuItem
			//
			NewBinaryValueMenuItem.Name = "NewBinaryValueMenuItem";
			NewBinaryValueMenuItem.Size = new System.Drawing.Size(200, 22);
			NewBinaryValueMenuItem.Text = "Binary Value";
			//
			// New32BitValueMenuItem
			//
			New32BitValueMenuItem.Name = "New32BitValueMenuItem";
			New32BitValueMenuItem.Size = new System.Drawing.Size(200, 22);
			New32BitValueMenuItem.Text = "DWORD (32-bit) Value";
			//
			// New64BitValueMenuItem
			//
			New64BitValueMenuItem.Name = "New64BitValueMenuItem";
			New64BitValueMenuItem.Size = new System.Drawing.Size(200, 22);
			New64BitValueMenuItem.Text = "QWORD (64-bit) Value";
			//
			// NewMultiStringValueMenuItem
			//
			NewMultiStringValueMenuItem.Name = "NewMultiStringValueMenuItem";
			NewMultiStringValueMenuItem.Size = new System.Drawing.Size(200, 22);
			NewMultiStringValueMenuItem.Text = "Multi-String Value";
			//
			// NewExpandableStringValueMenuItem
			//
			NewExpandableStringValueMenuItem.Name = "NewExpandableStringValueMenuItem";
			NewExpandableStringValueMenuItem.Size = new System.Drawing.Size(200, 22);
			NewExpandableStringValueMenuItem.Text = "Expandable String Value";
			//
			// ImportKeyMenuItem
			//
			ImportKeyMenuItem.Name = "ImportKeyMenuItem";
			ImportKeyMenuItem.Size = new System.Drawing.Size(141, 22);
			ImportKeyMenuItem.Text = "Import Key...";
			ImportKeyMenuItem.Click += new System.EventHandler(ImportKeyMenuItem_Click);
			//
			// EmbeddedTypeMenuItem
			//
			EmbeddedTypeMenuItem.Name = "EmbeddedTypeMenuItem";
			EmbeddedTypeMenuItem.Size = new System.Drawing.Size(141, 22);
			EmbeddedTypeMenuItem.Text = "Embedded";
			EmbeddedTypeMenuItem.Click += new System.EventHandler(EmbeddedTypeMenuItem_Click);
			//
			// ExternalTypeMenuItem
			//
			ExternalTypeMenuItem.Name = "ExternalTypeMenuItem";
			ExternalTypeMenuItem.Size = new System.Drawing.Size(141, 22);
			ExternalTypeMenuItem.Text = "External";
			ExternalTypeMenuItem.Click += new System.EventHandler(ExternalTypeMenuItem_Click);
			//
			// toolStripSeparator3
			//
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new System.Drawing.Size(6, 6);
			//
			// this
			//
			this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			    NewMenuItem,
			    ImportKeyMenuItem,
			    toolStripSeparator1,
			    DeleteMenuItem,
			    RenameMenuItem,
			    toolStripSeparator3,
			    EmbeddedTypeMenuItem,
			    ExternalTypeMenuItem});
			Size = new System.Drawing.Size(142, 142);
			ResumeLayout(false);


		}
		#endregion

		#region New delegate
		/// <summary>
		/// Declares type of the delegates, which can subscribe to OnNewKeyMenuItemClick event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		public delegate void OnNewKeyMenuItemClickEventHandler(object sender, EventArgs e);

		/// <summary>
		/// The event is occurred when user has clicked on "Key" item on the "New" menu
		/// </summary>
		public event OnNewKeyMenuItemClickEventHandler OnNewKeyMenuItemClick;

		/// <summary>
		/// Responds to the "New->Key" menu item's click event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		private void NewKeyMenuItem_Click(object sender, System.EventArgs e)
		{
			// Each click handler forwards the click only when someone has subscribed. With no
			// subscriber the click is ignored.
			if (OnNewKeyMenuItemClick != null)
			{
				OnNewKeyMenuItemClick(sender, e);
			}
		}
		#endregion

		#region Delete delegate
		/// <summary>
		/// Declares type of the delegates, which can subscribe to OnDeleteMenuItemClick event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		public delegate void OnDeleteMenuItemClickEventHandler(object sender, EventArgs e);

		/// <summary>
		/// The event is occurred when user clicks on the "Delete" menu item
		/// </summary>
		public event OnDeleteMenuItemClickEventHandler OnDeleteMenuItemClick;

		/// <summary>
		/// Responds to the "Delete" menu item's click event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		private void DeleteMenuItem_Click(object sender, System.EventArgs e)
		{
			if (OnDeleteMenuItemClick != null)
			{
				OnDeleteMenuItemClick(sender, e);
			}
		}
		#endregion

		#region Rename delegate
		/// <summary>
		/// Declares type of the delegates, which can subscribe to OnRenameMenuItemClick event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		public delegate void OnRenameMenuItemClickEventHandler(object sender, EventArgs e);

		/// <summary>
		/// The event is occurred when user clicks on the "Rename" menu item
		/// </summary>
		public event OnRenameMenuItemClickEventHandler OnRenameMenuItemClick;

		/// <summary>
		/// Responds to the "Rename" menu item's click event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		private void RenameMenuItem_Click(object sender, System.EventArgs e)
		{
			if (OnRenameMenuItemClick != null)
			{
				OnRenameMenuItemClick(sender, e);
			}
		}
		#endregion

		#region "Import Key..." delegate
		/// <summary>
		/// Declares type of the delegates, which can subscribe to OnImportKeyMenuItemClick event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		public delegate void OnImportKeyMenuItemClickEventHandler(object sender, EventArgs e);

		/// <summary>
		/// The event is occurred when user clicks on the "Import Key..." menu item
		/// </summary>
		public event OnImportKeyMenuItemClickEventHandler OnImportKeyMenuItemClick;

		/// <summary>
		/// Responds to the "Import Key..." menu item's click event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		private void ImportKeyMenuItem_Click(object sender, System.EventArgs e)
		{
			if (OnImportKeyMenuItemClick != null)
			{
				OnImportKeyMenuItemClick(sender, e);
			}
		}
		#endregion

		#region Some new value delegate
		/// <summary>
		/// Declares type of the delegates, which can subscribe to OnNewValueMenuItemClick event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		public delegate void OnNewValueMenuItemClickEventHandler(object sender, OnNewValueMenuItemClickEventArgs e);

		/// <summary>
		/// Aggregate event which is occurred when the user chooses any of new value menu item.
		/// </summary>
		public event OnNewValueMenuItemClickEventHandler OnNewValueMenuItemClick;

		/// <summary>
		/// Responds to the "New->XXX Value" menu item's click event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		private void NewValueMenuItem_Click(object sender, System.EventArgs e)
		{
			// The clicked item's Tag carries the value type that subscribers receive, so the six
			// value items share this one handler.
			if (sender is ToolStripMenuItem)
			{
				ToolStripMenuItem ToolStripMenuItem = (ToolStripMenuItem)sender;
				if (ToolStripMenuItem.Tag is BxPackerApi.BxEnumRegValueType)
				{
					if (OnNewValueMenuItemClick != null)
					{
						OnNewValueMenuItemClick(sender, new OnNewValueMenuItemClickEventArgs((BxPackerApi.BxEnumRegValueType)ToolStripMenuItem.Tag));
					}
				}
			}
		}
		#endregion

		#region Change key type delegate

		/// <summary>
		/// Resposnds to the OnVirtualStateChanged event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Argument of the event</param>
		/// <param name="IsVirtual">New state of the key's virtualization</param>
		public delegate void OnVirtualStateChangedEventHandler(object sender, EventArgs e, bool IsVirtual);

		/// <summary>
		/// Occurs when the user has selected some of the type menu items
		/// </summary>
		public event OnVirtualStateChangedEventHandler OnVirtualStateChanged;

		/// <summary>
		/// Responds to the "Embedded" item click
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		private void EmbeddedTypeMenuItem_Click(object sender, System.EventArgs e)
		{
			if (OnVirtualStateChanged != null)
			{
				// Embedded passes true and External passes false, matching the IsVirtual mapping
				// in UpdateItems. CheckOnClick is not set, so the check marks change only on the
				// next UpdateItems call.
				OnVirtualStateChanged(sender, e, true);
			}
		}

		/// <summary>
		/// Responds to the "External" item click
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event's arguments</param>
		private void ExternalTypeMenuItem_Click(object sender, System.EventArgs e)
		{
			if (OnVirtualStateChanged != null)
			{
				OnVirtualStateChanged(sender, e, false);
			}
		}
		#endregion

	}
}
