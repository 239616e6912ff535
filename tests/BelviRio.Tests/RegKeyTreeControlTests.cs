/*
 * Drives the shown main window as a user would, through context menu clicks, label edits, key
 * presses and dialogs, and checks the results both in the engine's registry and in the tree and
 * value list. Page finds nodes and rows by name and answers modal dialogs from a timer. Every
 * action that opens a dialog is therefore wrapped in WithDialogs, with one answer for each dialog
 * expected, in order. The tests cover creating, renaming, setting the type of and deleting keys
 * and values, editing value data by type, importing a .reg file, feeding the property grid, and
 * the Delete and F2 keys.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BxPackerApi;
using Xunit;

namespace BelviRio.Tests
{
    public class RegKeyTreeControlTests
    {
        [Fact]
        public void KeyMenuCreatesRenamesSetsStateAndDeletes()
        {
            using (Page Page = new Page())
            {
                RegKeyContextMenu Menu = Page.Control.KeyContextMenu;
                RegKeyTreeControlNode Hkcu = Page.Select("HKEY_CURRENT_USER");
                // Each new key is created under the selected node and gets the next number: #1,
                // then #2.
                Page.Click(Menu, "NewKeyMenuItem");
                Page.Click(Menu, "NewKeyMenuItem");
                Assert.Equal(new[] { "New Key #1", "New Key #2" }, Hkcu.Nodes.Cast<TreeNode>().Select(n => n.Text));

                RegKeyTreeControlNode Node = Page.Select("HKEY_CURRENT_USER", "New Key #1");
                // New values show their name, type and data text: a new DWORD shows "0x00000000
                // (0)" and a new string shows empty data.
                Page.Click(Menu, "New32BitValueMenuItem");
                Page.Click(Menu, "NewStringValueMenuItem");
                Assert.Equal(new[] { "New Value #1 REG_DWORD 0x00000000 (0)", "New Value #2 REG_SZ " },
                    Page.Rows.Select(r => r.Text + " " + r.SubItems[1].Text + " " + r.SubItems[2].Text));

                Page.Click(Menu, "EmbeddedTypeMenuItem");
                Assert.True(Node.Key.IsVirtual);
                Page.Click(Menu, "ExternalTypeMenuItem");
                Assert.False(Node.Key.IsVirtual);

                // Rename opens the label edit, and EndEdit types the text and commits it like
                // Enter, so both the engine key and the node must change.
                Page.Click(Menu, "RenameMenuItem");
                Page.EndEdit(Page.Control.KeyTree, "Renamed");
                Assert.Equal("HKEY_CURRENT_USER\\Renamed", Node.Key.FullPath);
                Assert.Equal("Renamed", Node.Text);

                // Deleting the selected key removes its node and empties the value list, which
                // showed that key's values.
                Page.Click(Menu, "DeleteMenuItem");
                Assert.Equal(new[] { "New Key #2" }, Hkcu.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Empty(Page.Rows);

                Page.Control.KeyTree.SelectedNode = Hkcu;
                // Committing a new label on a predefined key gives a message box, and the label
                // goes back to its old text.
                Hkcu.BeginEdit();
                Assert.Equal(new[] { "Can't change name of predefined key." }, Page.WithDialogs(
                    () => Page.EndEdit(Page.Control.KeyTree, "x"), Page.Close));
                Assert.Equal("HKEY_CURRENT_USER", Hkcu.Text);
            }
        }

        [Fact]
        public void ValueMenuRenamesSetsStateAndDeletesTheSelectedValues()
        {
            using (Page Page = new Page())
            {
                IBxRegKey Key = Page.Hkcu.CreateKey("a");
                IBxRegValue A = Key.CreateValue("a", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
                IBxRegValue B = Key.CreateValue("b", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
                Key.CreateValue("c", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
                Page.Select("HKEY_CURRENT_USER", "a");
                RegValueContextMenu Menu = Page.Control.ValueContextMenu;

                Page.SelectRows("a", "b");
                // The value menu acts on every selected row, so both a and b become virtual.
                Page.Click(Menu, "EmbeddedTypeMenuItem");
                Assert.True(A.IsVirtual && B.IsVirtual);
                Key.put_IsVirtual(true);
                // Because the key is now virtual, External is refused once for each selected
                // value: two message boxes, and both values stay virtual.
                Assert.Equal(2, Page.WithDialogs(() => Page.Click(Menu, "ExternalTypeMenuItem"), Page.Close, Page.Close).Count);
                Assert.True(A.IsVirtual && B.IsVirtual);

                Page.SelectRows("b");
                // The value is renamed through the list's label edit.
                Page.Click(Menu, "RenameMenuItem");
                Page.EndEdit(Page.Control.ValueList, "renamed");
                Assert.Equal("renamed", B.Name);
                Assert.Equal("renamed", Page.Row("renamed").Text);

                Page.SelectRows("a", "renamed");
                // Delete removes every selected value from both the engine and the list, leaving
                // only c.
                Page.Click(Menu, "DeleteMenuItem");
                Assert.Equal(new[] { "c" }, Key.Values.Select(v => v.Name));
                Assert.Equal(new[] { "c" }, Page.Rows.Select(r => r.Text));
            }
        }

        [Fact]
        public void ModifyAsksForDataByTypeAndRefusesTextThatIsNoNumber()
        {
            using (Page Page = new Page())
            {
                IBxRegKey Key = Page.Hkcu.CreateKey("a");
                // Data is UTF-16 with a terminating null: "old" here, and "A" followed by a null
                // for m.
                Key.CreateValue("s", BxEnumRegValueType.ebxREG_SZ, Encoding.Unicode.GetBytes("old\0"));
                Key.CreateValue("d", BxEnumRegValueType.ebxREG_DWORD, new byte[4]);
                Key.CreateValue("q", BxEnumRegValueType.ebxREG_QWORD, new byte[8]);
                Key.CreateValue("m", BxEnumRegValueType.ebxREG_MULTI_SZ, new byte[] { 0x41, 0, 0, 0 });
                Page.Select("HKEY_CURRENT_USER", "a");
                // Selects the named row, clicks the item, answers the one input box with Text and
                // returns the row's data column.
                System.Func<string, string, string, string> Modify = (Name, Item, Text) =>
                {
                    Page.SelectRows(Name);
                    Page.WithDialogs(() => Page.Click(Page.Control.ValueContextMenu, Item), Page.Type(Text));
                    return Page.Row(Name).SubItems[2].Text;
                };

                Assert.Equal("new text", Modify("s", "ModifyMenuItem", "new text"));
                // A DWORD is shown as eight hex digits and then the decimal value in brackets: 12
                // shows as 0x0000000c (12), and a QWORD uses sixteen hex digits.
                Assert.Equal("0x0000000c (12)", Modify("d", "ModifyMenuItem", "12"));
                Assert.Equal("0x0000000000000005 (5)", Modify("q", "ModifyMenuItem", "5"));
                // A multi-string is edited as hex bytes: 42 00 and 43 00 are UTF-16 "B" and "C",
                // each ended by 00 00, with a final 00 00, and the strings are shown joined by a
                // space.
                Assert.Equal("B C", Modify("m", "ModifyMenuItem", "42 00 00 00 43 00 00 00 00 00"));
                // The binary edit takes little-endian bytes, so 01 00 00 00 gives 1.
                Assert.Equal("0x00000001 (1)", Modify("d", "ModifyBinaryDataMenuItem", "01 00 00 00"));

                Page.SelectRows("d");
                // The input box is reported by its caption "Edit d" and the error by its message
                // text; "-1" is refused, and the data stays 1.
                Assert.Equal(new[] { "Edit d", "String is not decimal number." }, Page.WithDialogs(
                    () => Page.Click(Page.Control.ValueContextMenu, "ModifyMenuItem"), Page.Type("-1"), Page.Close));
                Assert.Equal(new[] { "Edit d", "String is not hexademical number." }, Page.WithDialogs(
                    () => Page.Click(Page.Control.ValueContextMenu, "ModifyBinaryDataMenuItem"), Page.Type("01 zz"), Page.Close));
                Assert.Equal("0x00000001 (1)", Page.Row("d").SubItems[2].Text);
            }
        }

        [Fact]
        public void ImportKeyBringsTheFilesKeysAndValues()
        {
            string Path = System.IO.Path.GetTempFileName();
            // The first line is a header; a trailing backslash joins "01,02," with "ff"; hex(2) is
            // REG_EXPAND_SZ and hex(b) is type 11, REG_QWORD; the HKEY_NOWHERE section has an
            // unknown root key.
            File.WriteAllLines(Path, new[] {
                "Windows Registry Editor Version 5.00",
                "",
                "[HKEY_CURRENT_USER\\Software\\Test]",
                "@=\"default\"",
                "\"s\"=\"say \\\"hi\\\" c:\\\\x\"",
                "\"d\"=dword:0000000a",
                "\"b\"=hex:01,02,\\",
                "  ff",
                "\"e\"=hex(2):25,00,78,00,25,00,00,00",
                "\"q\"=hex(b):05,00,00,00,00,00,00,00",
                "",
                "[HKEY_CURRENT_USER\\Software\\Test\\Sub\\Deep]",
                "\"x\"=\"y\"",
                "[HKEY_NOWHERE\\Skipped]",
                "\"z\"=\"z\"" });
            BxRegistry Registry = new BxRegistry();
            Registry.RootKeys[1].CreateKey("Software").CreateKey("Test");
            using (Page Page = new Page(Registry))
            {
                Page.Select("HKEY_CURRENT_USER", "Software", "Test");
                // On the first attempt the open dialog is just closed, so nothing is imported.
                Page.WithDialogs(() => Page.Click(Page.Control.KeyContextMenu, "ImportKeyMenuItem"), Page.Close);
                Assert.Empty(Page.Rows);

                // On the second attempt the path is typed into the file name box and Open is
                // clicked, and a second dialog is then accepted.
                Page.WithDialogs(() => Page.Click(Page.Control.KeyContextMenu, "ImportKeyMenuItem"), Dialog =>
                {
                    Dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path;
                    Dialog.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                }, Dialog => Dialog.AcceptButton.PerformClick());

                // Each line is name, type and data: 0000000a is 10, and the REG_EXPAND_SZ bytes
                // decode to %x%, shown without expansion.
                Assert.Equal(new[] {
                    "(Default) REG_SZ default",
                    "s REG_SZ say \"hi\" c:\\x",
                    "d REG_DWORD 0x0000000a (10)",
                    "b REG_BINARY 01 02 ff",
                    "e REG_EXPAND_SZ %x%",
                    "q REG_QWORD 0x0000000000000005 (5)" },
                    Page.Rows.Select(r => r.Text + " " + r.SubItems[1].Text + " " + r.SubItems[2].Text));
                // Sub and Deep did not exist before the import, so the import has to create them
                // on the way.
                Page.Select("HKEY_CURRENT_USER", "Software", "Test", "Sub", "Deep");
                Assert.Equal("x REG_SZ y", Page.Rows.Select(r => r.Text + " " + r.SubItems[1].Text + " " + r.SubItems[2].Text).Single());
                // The section under the unknown root key leaves no trace, so HKEY_CURRENT_USER
                // still has only Software.
                Assert.Equal(new[] { "Software" }, Page.Node("HKEY_CURRENT_USER").Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
            File.Delete(Path);
        }

        [Fact]
        public void SelectionReachesThePropertyGrid()
        {
            using (Page Page = new Page())
            {
                IBxRegKey Key = Page.Hkcu.CreateKey("a");
                IBxRegValue Value = Key.CreateValue("v", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
                Key.CreateValue("w", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
                Page.Select("HKEY_CURRENT_USER", "a");
                // Selecting a node shows that node's key pane in the grid, and selecting rows
                // shows one value pane for each row.
                RegKeyProperties KeyPane = (RegKeyProperties)Page.Grid.SelectedObject;
                Assert.Equal("a", KeyPane.Name);

                Page.SelectRows("v");
                RegValueProperties ValuePane = (RegValueProperties)Page.Grid.SelectedObjects.Single();
                Assert.Equal("v", ValuePane.Name);

                // A pane that the grid no longer shows stops listening to its key or value.
                int Stale = 0;
                KeyPane.PropertyChanged += (sender, e) => Stale++;
                ValuePane.PropertyChanged += (sender, e) => Stale++;
                // Selecting row w replaces both panes, so the engine changes that follow must
                // raise no events on them.
                Page.SelectRows("w");
                Key.put_IsVirtuallyDeleted(true);
                Value.put_IsVirtuallyDeleted(true);
                Assert.Equal(0, Stale);
            }
        }

        [Fact]
        public void DeleteAndF2OnTheFocusedTreeAndListReachTheEngine()
        {
            using (Page Page = new Page())
            {
                IBxRegKey Key = Page.Hkcu.CreateKey("a");
                Key.CreateKey("sub");
                Key.CreateValue("v", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
                Key.CreateValue("w", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
                TreeView Tree = Page.Control.KeyTree;
                IBxRegKey[] SubKeys;

                RegKeyTreeControlNode Hkcu = Page.Select("HKEY_CURRENT_USER");
                Tree.Focus();
                // Delete and F2 on a predefined key do nothing: no label edit starts, and the node
                // is still the second root node.
                Page.Press(Keys.Delete);
                Page.Press(Keys.F2);
                Assert.False(Hkcu.IsEditing);
                Assert.Same(Hkcu, Tree.Nodes[1]);

                // The menu's items were last set for a predefined key; they follow the new one.
                Page.Select("HKEY_CURRENT_USER", "a", "sub");
                // Delete on a focused non-predefined key deletes it in the engine, so "a" is left
                // with no subkeys.
                Page.Press(Keys.Delete);
                Key.EnumKey().NextAsArray(10, out SubKeys);
                Assert.Empty(SubKeys);

                RegKeyTreeControlNode A = Page.Select("HKEY_CURRENT_USER", "a");
                // F2 starts a label edit. Delete then goes to the edit box and empties its text
                // instead of deleting the key, and Escape cancels the edit, so the path is
                // unchanged.
                Page.Press(Keys.F2);
                Assert.True(A.IsEditing);
                Page.Press(Keys.Delete);
                Assert.Equal("", Tree.Controls.OfType<TextBox>().Single().Text);
                Page.Press(Keys.Escape);
                Assert.Equal("HKEY_CURRENT_USER\\a", Key.FullPath);

                Page.Control.ValueList.Focus();
                // With the list focused but no row selected, Delete and F2 change nothing.
                Page.Press(Keys.Delete);
                Page.Press(Keys.F2);
                Assert.Equal(new[] { "v", "w" }, Key.Values.Select(v => v.Name));
                Page.SelectRows("v");
                // With v selected, Delete removes it from both the engine and the list.
                Page.Press(Keys.Delete);
                Assert.Equal(new[] { "w" }, Key.Values.Select(v => v.Name));
                Assert.Equal(new[] { "w" }, Page.Rows.Select(r => r.Text));
            }
        }
    }
}
