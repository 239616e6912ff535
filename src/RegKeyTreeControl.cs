/*
 * Splits into the key tree and the selected key's value list, fills the tree with the registry's
 * root keys, and turns mouse clicks, shortcut keys and context menu commands into calls on the
 * IBxRegKey of the selected node or the IBxRegValue of the selected rows. Selecting a node
 * rebuilds the value list and then raises OnRegKeySelected; any change of the list selection
 * raises OnSelectedRegValuesChanged. Label edits are always cancelled and sent to the registry as
 * renames. Data edits ask for text in an input box, parse it for the value's type, and write the
 * bytes with put_Data.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using BxPackerApi;

namespace BelviRio
{
    /// <summary>
    /// Registry page: the key tree beside the selected key's value list, with the key and value
    /// context menus carried out on the registry. Changes show through the nodes' and rows' own
    /// listeners.
    /// </summary>
    class RegKeyTreeControl : UserControl
    {
        private BxRegistry _Registry;
        private Project _Project;
        /// <summary>
        /// The tree's ImageList is this object's images, so node image indexes taken from
        /// GetFolderImageIndex point into it.
        /// </summary>
        private FilesImageList _FilesImageList = new FilesImageList();
        /// <summary>
        /// Owns the two context menus, which are made with it and disposed with it in Dispose.
        /// </summary>
        private IContainer components = new Container();
        internal TreeView KeyTree = new TreeView();
        internal RegValueListControl ValueList = new RegValueListControl();
        internal RegKeyContextMenu KeyContextMenu;
        internal RegValueContextMenu ValueContextMenu;

        public RegKeyTreeControl(BxRegistry Registry, Project Project)
        {
            _Registry = Registry;
            _Project = Project;
            KeyContextMenu = new RegKeyContextMenu(components);
            ValueContextMenu = new RegValueContextMenu(components);

            KeyTree.Dock = DockStyle.Fill;
            KeyTree.LabelEdit = true;
            KeyTree.HideSelection = false;
            KeyTree.ImageList = _FilesImageList.ImageList;
            ValueList.Dock = DockStyle.Fill;
            ValueList.LabelEdit = true;
            ValueList.MultiSelect = true;
            SplitContainer Split = new SplitContainer();
            Split.Dock = DockStyle.Fill;
            Split.Panel1.Controls.Add(KeyTree);
            Split.Panel2.Controls.Add(ValueList);
            Controls.Add(Split);

            // Only the root keys become nodes here; deeper levels are left to the node class,
            // whose BeforeExpand, AfterExpand and AfterCollapse the tree events below forward to.
            foreach (IBxRegKey Key in _Registry.RootKeys)
            {
                KeyTree.Nodes.Add(new RegKeyTreeControlNode(Key, _Project, _FilesImageList));
            }

            KeyTree.BeforeExpand += (sender, e) => ((RegKeyTreeControlNode)e.Node).BeforeExpand();
            KeyTree.AfterExpand += (sender, e) => ((RegKeyTreeControlNode)e.Node).AfterExpand();
            KeyTree.AfterCollapse += (sender, e) => ((RegKeyTreeControlNode)e.Node).AfterCollapse();
            // Every handler casts tree nodes to RegKeyTreeControlNode, so nothing else may be
            // added to the tree.
            KeyTree.AfterSelect += (sender, e) => SelectKey((RegKeyTreeControlNode)e.Node);
            KeyTree.NodeMouseClick += KeyTree_NodeMouseClick;
            KeyTree.AfterLabelEdit += KeyTree_AfterLabelEdit;
            // A key counts as handled whenever a key menu item has that shortcut, even if the item
            // is disabled, and only while a node is selected.
            KeyTree.KeyDown += (sender, e) => e.Handled = SelectedNode != null && RunShortcut(KeyContextMenu, e.KeyData, () => KeyContextMenu.UpdateItems(SelectedNode, false));
            ValueList.SelectedIndexChanged += (sender, e) => RaiseOnSelectedRegValuesChanged();
            ValueList.MouseUp += ValueList_MouseUp;
            ValueList.AfterLabelEdit += ValueList_AfterLabelEdit;
            // The value shortcuts run only while at least one row is selected.
            ValueList.KeyDown += (sender, e) => e.Handled = ValueList.SelectedItems.Count > 0 && RunShortcut(ValueContextMenu, e.KeyData, () => ValueContextMenu.UpdateItems(ValueList.SelectedItems));

            KeyContextMenu.OnNewKeyMenuItemClick += (sender, e) => NewKey();
            KeyContextMenu.OnNewValueMenuItemClick += (sender, e) => NewValue(e.Type);
            // These handlers use SelectedNode without a null check; they rely on the key menu
            // opening, or its shortcut running, only while a node is selected, as KeyDown,
            // NodeMouseClick and ValueList_MouseUp ensure.
            KeyContextMenu.OnDeleteMenuItemClick += (sender, e) => SelectedNode.Key.Delete();
            KeyContextMenu.OnRenameMenuItemClick += (sender, e) => SelectedNode.BeginEdit();
            KeyContextMenu.OnImportKeyMenuItemClick += (sender, e) => ImportKey();
            KeyContextMenu.OnVirtualStateChanged += (sender, e, IsVirtual) => SelectedNode.Key.put_IsVirtual(IsVirtual);
            // SelectedValues is evaluated once into an array, so rows that change while values are
            // deleted do not disturb the loop.
            ValueContextMenu.OnDeleteMenuItemClick += (sender, e) => Array.ForEach(SelectedValues, Value => Value.Delete());
            // Rename, Modify and binary edit work on the first selected row only.
            ValueContextMenu.OnRenameMenuItemClick += (sender, e) => ValueList.SelectedItems[0].BeginEdit();
            ValueContextMenu.OnVirtualStateChanged += ValueContextMenu_OnVirtualStateChanged;
            ValueContextMenu.OnModifyMenuItemClick += (sender, e) => Modify(SelectedValues[0]);
            ValueContextMenu.OnModifyBinaryDataMenuItemClick += (sender, e) => ModifyBinaryData(SelectedValues[0]);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Selection events
        public delegate void OnRegKeySelectedEventHandler(object sender, OnRegKeySelectedEventArgs e);

        /// <summary>
        /// Occurs when a key is selected in the tree, after its values are listed
        /// </summary>
        public event OnRegKeySelectedEventHandler OnRegKeySelected;

        public delegate void OnSelectedRegValuesChangedEventHandler(object sender, OnSelectedRegValuesChangedEventArgs e);

        /// <summary>
        /// Occurs when the selection of the value list changes
        /// </summary>
        public event OnSelectedRegValuesChangedEventHandler OnSelectedRegValuesChanged;

        /// <summary>
        /// Runs on every SelectedIndexChanged; the arguments are built from the list's current
        /// selection.
        /// </summary>
        private void RaiseOnSelectedRegValuesChanged()
        {
            if (OnSelectedRegValuesChanged != null)
            {
                OnSelectedRegValuesChanged(this, new OnSelectedRegValuesChangedEventArgs(ValueList));
            }
        }
        #endregion

        /// <summary>
        /// Null when no node is selected.
        /// </summary>
        private RegKeyTreeControlNode SelectedNode
        {
            get { return (RegKeyTreeControlNode)KeyTree.SelectedNode; }
        }

        private IBxRegValue[] SelectedValues
        {
            // Builds a new array on each call, casting every selected row to
            // RegValueListControlItem.
            get { return ValueList.SelectedItems.Cast<RegValueListControlItem>().Select(Item => Item.Value).ToArray(); }
        }

        /// <summary>
        /// Lists the key's values, the old rows leaving through OnItemRemoved, then raises
        /// OnRegKeySelected.
        /// </summary>
        private void SelectKey(RegKeyTreeControlNode Node)
        {
            // BeginUpdate and EndUpdate keep the list from redrawing once for each row removed or
            // added.
            ValueList.BeginUpdate();
            // Rows are copied to an array first, because removing them while enumerating Items
            // would change the collection during the loop; ListViewItemEx.Remove is used instead
            // of Items.Clear, so OnItemRemoved runs for each row.
            foreach (ListViewItemEx Item in ValueList.Items.Cast<ListViewItemEx>().ToArray())
            {
                Item.Remove();
            }
            foreach (IBxRegValue Value in Node.Key.Values)
            {
                ValueList.Items.Add(new RegValueListControlItem(ValueList, Value, _Project));
            }
            ValueList.EndUpdate();
            if (OnRegKeySelected != null)
            {
                OnRegKeySelected(this, new OnRegKeySelectedEventArgs(Node));
            }
        }

        private void KeyTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Selecting the clicked node first raises AfterSelect, so the node's values are
                // listed and the menu handlers, which use SelectedNode, act on the clicked key.
                KeyTree.SelectedNode = e.Node;
                KeyContextMenu.UpdateItems((RegKeyTreeControlNode)e.Node, false);
                KeyContextMenu.Show(KeyTree, e.Location);
            }
        }

        private void ValueList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            // A click on a row opens the value menu for the current selection; a click on empty
            // space opens the key menu of the selected key, with true in place of the false the
            // tree passes.
            if (ValueList.GetItemAt(e.X, e.Y) != null)
            {
                ValueContextMenu.UpdateItems(ValueList.SelectedItems);
                ValueContextMenu.Show(ValueList, e.Location);
            }
            else if (SelectedNode != null)
            {
                KeyContextMenu.UpdateItems(SelectedNode, true);
                KeyContextMenu.Show(ValueList, e.Location);
            }
        }

        /// <summary>
        /// The menus are shown by hand and belong to no control, so their shortcut keys are run
        /// here: the item whose keys were pressed is clicked if, once Update has run, it is enabled.
        /// A name being edited keeps its keys, as they go to the edit box.
        /// </summary>
        private static bool RunShortcut(ContextMenuStrip Menu, Keys KeyData, Action Update)
        {
            // Matches the full KeyData, modifiers included, and only top-level items are searched,
            // so items inside submenus are never matched.
            ToolStripMenuItem Item = Menu.Items.OfType<ToolStripMenuItem>().FirstOrDefault(MenuItem => MenuItem.ShortcutKeys == KeyData);
            if (Item == null)
            {
                return false;
            }
            Update();
            if (Item.Enabled)
            {
                Item.PerformClick();
            }
            // True even when the item is disabled, so the key is still taken from the control.
            return true;
        }

        /// <summary>
        /// The label edit is cancelled: the node shows the key's name through its listener.
        /// </summary>
        private void KeyTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Cancelling stops the typed text from staying on the node; if the rename throws, the
            // node keeps the key's old name. Label is null when the edit was cancelled.
            e.CancelEdit = true;
            if (e.Label != null)
            {
                // The rename goes through a RegKeyProperties pane rather than put_Name, and the
                // pane is disposed as soon as the name is set.
                using (RegKeyProperties Properties = new RegKeyProperties(((RegKeyTreeControlNode)e.Node).Key))
                {
                    ShowErrors(() => Properties.Name = e.Label);
                }
            }
        }

        private void ValueList_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Cancelled for the same reason as a key edit; an exception from put_Name is shown as
            // a message box, and the row keeps its old name.
            e.CancelEdit = true;
            if (e.Label != null)
            {
                ShowErrors(() => ((RegValueListControlItem)ValueList.Items[e.Item]).Value.put_Name(e.Label));
            }
        }

        private void ValueContextMenu_OnVirtualStateChanged(object sender, EventArgs e, bool IsVirtual)
        {
            foreach (IBxRegValue Value in SelectedValues)
            {
                using (RegValueProperties Properties = new RegValueProperties(Value))
                {
                    // One pane per value, disposed at once: virtual becomes RegValueType.Embedded
                    // and not virtual becomes RegValueType.External.
                    Properties.RegValueType = IsVirtual ? RegValueType.Embedded : RegValueType.External;
                }
            }
        }

        private void NewKey()
        {
            IBxRegKey[] SubKeys;
            // Asking for int.MaxValue keys fetches every subkey in one call.
            SelectedNode.Key.EnumKey().NextAsArray(int.MaxValue, out SubKeys);
            // With "New Key #1" and "new key #2" present, FreeName gives "New Key #3". The node is
            // expanded afterwards so the new key shows.
            SelectedNode.Key.CreateKey(FreeName("New Key #", SubKeys.Select(Key => Key.Name).ToArray()));
            SelectedNode.Expand();
        }

        private void NewValue(BxEnumRegValueType Type)
        {
            // A new DWORD starts as 4 zero bytes and a new QWORD as 8, so its data fits its type;
            // every other type starts with no bytes.
            int Size = (Type == BxEnumRegValueType.ebxREG_DWORD) ? 4 : (Type == BxEnumRegValueType.ebxREG_QWORD) ? 8 : 0;
            string Name = FreeName("New Value #", SelectedNode.Key.Values.Select(Value => Value.Name).ToArray());
            IBxRegValue NewValue = SelectedNode.Key.CreateValue(Name, Type, new byte[Size]);
            // The new value's row is added here directly, and its name is not put into edit.
            ValueList.Items.Add(new RegValueListControlItem(ValueList, NewValue, _Project));
        }

        /// <summary>
        /// Returns Prefix with the first number that no name in Names has.
        /// </summary>
        private static string FreeName(string Prefix, string[] Names)
        {
            int Number = 1;
            // Names compare without case, so "new value #1" blocks "New Value #1". With {"New
            // Value #1", "New Value #3"} the loop stops at 2; with no names, at 1.
            while (Names.Contains(Prefix + Number, StringComparer.OrdinalIgnoreCase))
            {
                Number++;
            }
            return Prefix + Number;
        }

        private void ImportKey()
        {
            using (UI.ImportRegFileForm Form = new UI.ImportRegFileForm())
            {
                if (Form.ShowDialog(this) == DialogResult.OK)
                {
                    // Import errors are shown as a message box, and the selected key's values are
                    // listed again whether or not the import succeeded.
                    ShowErrors(() => _Registry.ImportRegFile(Form.Path, Form.ParseValues));
                    if (SelectedNode != null)
                    {
                        SelectKey(SelectedNode);
                    }
                }
            }
        }

        /// <summary>
        /// Strings are asked as text and numbers in decimal; other types go to ModifyBinaryData.
        /// </summary>
        private void Modify(IBxRegValue Value)
        {
            switch (Value.Type)
            {
                case BxEnumRegValueType.ebxREG_SZ:
                case BxEnumRegValueType.ebxREG_EXPAND_SZ:
                    {
                        string Text = Ask(Value, Utils.RegValueToString(Value));
                        if (Text != null)
                        {
                            // Written as UTF-16 with a closing null character: "ab" becomes 61 00
                            // 62 00 00 00, six bytes.
                            Value.put_Data(Encoding.Unicode.GetBytes(Text + "\0"));
                        }
                        break;
                    }
                case BxEnumRegValueType.ebxREG_DWORD:
                case BxEnumRegValueType.ebxREG_QWORD:
                    {
                        bool IsDword = Value.Type == BxEnumRegValueType.ebxREG_DWORD;
                        // Data that does not fit the type shows an empty box. BitConverter reads
                        // the bytes in the machine's byte order.
                        string Current = !Value.IsValidData ? "" : IsDword ? BitConverter.ToUInt32(Value.Data, 0).ToString() : BitConverter.ToUInt64(Value.Data, 0).ToString();
                        string Text = Ask(Value, Current);
                        uint Dword;
                        ulong Qword;
                        // Null means the box was cancelled or left empty; the value is then left
                        // unchanged.
                        if (Text == null)
                        {
                            return;
                        }
                        // NumberStyles.None accepts only digits: "-1", " 5" and "1,000" fail, as
                        // does "4294967296" for a DWORD because it overflows uint; every failure
                        // shows the decimal error.
                        if (IsDword && uint.TryParse(Text, NumberStyles.None, CultureInfo.InvariantCulture, out Dword))
                        {
                            Value.put_Data(BitConverter.GetBytes(Dword));
                        }
                        else if (!IsDword && ulong.TryParse(Text, NumberStyles.None, CultureInfo.InvariantCulture, out Qword))
                        {
                            Value.put_Data(BitConverter.GetBytes(Qword));
                        }
                        else
                        {
                            MessageBox.Show(Resource.StringIsNotDecimal, Resource.Error);
                        }
                        break;
                    }
                default:
                    // Multi-strings, binary and every other type are edited as hex bytes.
                    ModifyBinaryData(Value);
                    break;
            }
        }

        /// <summary>
        /// Asks for the data as hex bytes separated by spaces.
        /// </summary>
        private void ModifyBinaryData(IBxRegValue Value)
        {
            string Text = Ask(Value, Utils.BytesToString(Value.Data));
            if (Text == null)
            {
                return;
            }
            // Spaces and commas both separate bytes and empty pieces are dropped: "0a 1B,,ff"
            // gives 0x0A, 0x1B, 0xFF. Text made only of separators gives zero bytes.
            string[] Bytes = Text.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] Data = new byte[Bytes.Length];
            for (int i = 0; i < Bytes.Length; i++)
            {
                // The length check turns down pieces such as "00ff", which a hex parse alone would
                // take as 255. One bad piece stops the whole edit, and the data is not written.
                if (Bytes[i].Length > 2 || !byte.TryParse(Bytes[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out Data[i]))
                {
                    MessageBox.Show(Resource.StringIsNotHexademical, Resource.Error);
                    return;
                }
            }
            Value.put_Data(Data);
        }

        /// <summary>
        /// Returns the text entered for the value, or null when the box is cancelled (left empty).
        /// </summary>
        private static string Ask(IBxRegValue Value, string Current)
        {
            string Text = Microsoft.VisualBasic.Interaction.InputBox("Value data:", "Edit " + Value.Name, Current);
            // InputBox returns an empty string on Cancel, which is why an empty entry is taken as
            // cancelled.
            return (Text.Length == 0) ? null : Text;
        }

        private static void ShowErrors(Action Action)
        {
            try
            {
                // Any exception stops the action where it was thrown and is shown by its message;
                // nothing is rolled back.
                Action();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, Resource.Error);
            }
        }
    }
}
