/*
 * Checks which items the key and value context menus show, enable and check, by calling
 * UpdateItems directly on the menus of a shown main window that Page builds. For the key menu the
 * second argument picks between the tree and the value list: on the list side only the New item
 * stays available, while on the tree side a predefined key gets Delete, Rename and Embedded
 * disabled. For the value menu, a type item is checked only when every selected value has that
 * type.
 */
using System.Linq;
using System.Windows.Forms;
using BxPackerApi;
using Xunit;

namespace BelviRio.Tests
{
    public class ContextMenuTests
    {
        /// <summary>
        /// Searches submenus too, so nested items such as the type choices are found by name.
        /// </summary>
        static ToolStripMenuItem Item(ContextMenuStrip Menu, string Name)
        {
            return Page.Item(Menu.Items, Name);
        }

        [Fact]
        public void KeyMenuFollowsTheKeyAndShowsOnlyNewOnTheValueList()
        {
            using (Page Page = new Page())
            {
                // Making "a" virtual is what later makes Embedded checked and External unchecked.
                Page.Hkcu.CreateKey("a").put_IsVirtual(true);
                RegKeyContextMenu Menu = Page.Control.KeyContextMenu;

                // HKEY_CURRENT_USER is a predefined key, so deleting, renaming and the type choice
                // are expected to be disabled.
                Menu.UpdateItems(Page.Node("HKEY_CURRENT_USER"), false);
                Assert.False(Item(Menu, "DeleteMenuItem").Enabled);
                Assert.False(Item(Menu, "RenameMenuItem").Enabled);
                Assert.False(Item(Menu, "EmbeddedTypeMenuItem").Enabled);

                // With true, the menu is built for the value list, and every item but New is
                // hidden.
                Menu.UpdateItems(Page.Node("HKEY_CURRENT_USER", "a"), true);
                Assert.Equal(new[] { "NewMenuItem" }, Menu.Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Name));
                Menu.UpdateItems(Page.Node("HKEY_CURRENT_USER", "a"), false);
                // Asking again with false must bring back every item that the list case hid.
                Assert.True(Menu.Items.Cast<ToolStripItem>().All(i => i.Available));
                Assert.True(Item(Menu, "DeleteMenuItem").Enabled);
                Assert.True(Item(Menu, "EmbeddedTypeMenuItem").Enabled && Item(Menu, "EmbeddedTypeMenuItem").Checked);
                Assert.False(Item(Menu, "ExternalTypeMenuItem").Checked);
            }
        }

        [Fact]
        public void ValueMenuChecksAStateOnlyWhenAllSelectedValuesAgree()
        {
            using (Page Page = new Page())
            {
                IBxRegKey Key = Page.Hkcu.CreateKey("a");
                Key.CreateValue("e", BxEnumRegValueType.ebxREG_SZ, new byte[0]).put_IsVirtual(true);
                Key.CreateValue("x", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
                Key.CreateValue("y", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
                Page.Select("HKEY_CURRENT_USER", "a");
                RegValueContextMenu Menu = Page.Control.ValueContextMenu;
                // Selects the named rows, rebuilds the menu from the list's selection and returns
                // "E", "X", both or "" for the checked type items.
                System.Func<string[], string> Checked = Names =>
                {
                    Page.SelectRows(Names);
                    Menu.UpdateItems(Page.Control.ValueList.SelectedItems);
                    return (Item(Menu, "EmbeddedTypeMenuItem").Checked ? "E" : "") + (Item(Menu, "ExternalTypeMenuItem").Checked ? "X" : "");
                };

                Assert.Equal("E", Checked(new[] { "e" }));
                Assert.Equal("X", Checked(new[] { "x", "y" }));
                // A mix of a virtual value and a non-virtual value checks neither item.
                Assert.Equal("", Checked(new[] { "e", "x" }));
            }
        }
    }
}
