/*
 * Exercises the registry value list through a Page fixture: values are created on a key, the key
 * is selected, and the test reads back the list view's columns, rows and subitems. One test checks
 * how each value type is rendered. One checks that rows follow later changes to their value and
 * stop following once another key is selected. One drives sorting by invoking the list view's
 * protected column click handler.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BxPackerApi;
using Xunit;

namespace BelviRio.Tests
{
    public class ValueListTests
    {
        /// <summary>
        /// Registry string data here is UTF-16, so each string carries its own terminators; for
        /// example, "hello\0" yields 12 bytes.
        /// </summary>
        static byte[] Text(string s)
        {
            return Encoding.Unicode.GetBytes(s);
        }

        [Fact]
        public void RowsShowNameTypeAndDataOfEachKind()
        {
            using (Page Page = new Page())
            {
                IBxRegKey Key = Page.Hkcu.CreateKey("a");
                // The empty value name is what the Name column shows as "(Default)".
                Key.CreateValue("", BxEnumRegValueType.ebxREG_SZ, Text("hello\0"));
                Key.CreateValue("e", BxEnumRegValueType.ebxREG_EXPAND_SZ, Text("%x%\0"));
                Key.CreateValue("m", BxEnumRegValueType.ebxREG_MULTI_SZ, Text("one\0two\0\0"));
                Key.CreateValue("d", BxEnumRegValueType.ebxREG_DWORD, new byte[] { 10, 0, 0, 0 });
                Key.CreateValue("q", BxEnumRegValueType.ebxREG_QWORD, new byte[] { 10, 0, 0, 0, 0, 0, 0, 0 });
                Key.CreateValue("b", BxEnumRegValueType.ebxREG_BINARY, new byte[] { 0x0a, 0x1b, 0xff });
                // Type 42 matches no named type, so the Type column shows the raw number and the
                // data is shown as hex bytes.
                Key.CreateValue("n", (BxEnumRegValueType)42, new byte[] { 1 });
                // One byte cannot hold a DWORD, so the Data column shows the error text instead of
                // a number.
                Key.CreateValue("bad", BxEnumRegValueType.ebxREG_DWORD, new byte[] { 1 });
                Page.Select("HKEY_CURRENT_USER", "a");

                Assert.Equal(new[] { "Name", "Type", "Data" }, Page.Control.ValueList.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(new[] {
                    "(Default) REG_SZ hello",
                    "e REG_EXPAND_SZ %x%",
                    "m REG_MULTI_SZ one two",
                    "d REG_DWORD 0x0000000a (10)",
                    "q REG_QWORD 0x000000000000000a (10)",
                    "b REG_BINARY 0a 1b ff",
                    "n 42 01",
                    "bad REG_DWORD String doesn't fit type." },
                    Page.Rows.Select(r => string.Join(" ", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(s => s.Text))));
            }
        }

        [Fact]
        public void RowsFollowChangesAndReleaseTheirListenerWhenRemoved()
        {
            BxRegistry Registry = new BxRegistry();
            IBxRegKey Key = Registry.RootKeys[1].CreateKey("a");
            IBxRegValue Value = Key.CreateValue("v", BxEnumRegValueType.ebxREG_DWORD, new byte[4]);
            IBxRegValue Other = Key.CreateValue("w", BxEnumRegValueType.ebxREG_SZ, Text("x\0"));
            using (Page Page = new Page(Registry))
            {
                // Rows dropped by selecting another key no longer listen, so their value's
                // changes don't mark the project modified.
                Page.Select("HKEY_CURRENT_USER", "a");
                Page.Select("HKEY_LOCAL_MACHINE");
                Assert.Empty(Page.Rows);
                Other.put_Data(Text("y\0"));
                Assert.False(Page.Project.IsModified);

                Page.Select("HKEY_CURRENT_USER", "a");
                // The row is captured once, and every later assert reads this same object, so it
                // must update in place rather than be replaced.
                RegValueListControlItem Row = Page.Row("v");
                Value.put_Name("renamed");
                Assert.Equal("renamed", Row.Text);
                Value.put_Data(new byte[] { 1, 0, 0, 0 });
                Assert.Equal("0x00000001 (1)", Row.SubItems[2].Text);
                // Three bytes no longer fit a DWORD, so the same row switches to the error text.
                Value.put_Data(new byte[] { 1, 0, 0 });
                Assert.Equal("String doesn't fit type.", Row.SubItems[2].Text);
                int Icon = Row.ImageIndex;
                Value.put_IsVirtual(true);
                // Only the icon is checked here, since the virtual flag shows in the image rather
                // than in the text.
                Assert.NotEqual(Icon, Row.ImageIndex);
                Assert.True(Page.Project.IsModified);

                // Deleting the value removes its row, leaving only "w".
                Value.Delete();
                Assert.Equal(new[] { "w" }, Page.Rows.Select(r => r.Text));
            }
        }

        [Fact]
        public void ColumnClickSortsAndASecondClickReverses()
        {
            using (Page Page = new Page())
            {
                IBxRegKey Key = Page.Hkcu.CreateKey("a");
                Key.CreateValue("b", BxEnumRegValueType.ebxREG_SZ, Text("\0"));
                Key.CreateValue("A", BxEnumRegValueType.ebxREG_DWORD, new byte[4]);
                Key.CreateValue("c", BxEnumRegValueType.ebxREG_BINARY, new byte[0]);
                Page.Select("HKEY_CURRENT_USER", "a");
                // OnColumnClick is protected on ListView, so reflection is used to raise the click
                // as a header click would.
                MethodInfo ColumnClick = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
                System.Func<int, string> Click = Column =>
                {
                    ColumnClick.Invoke(Page.Control.ValueList, new object[] { new ColumnClickEventArgs(Column) });
                    // Returns the row names concatenated in display order after the click.
                    return string.Concat(Page.Control.ValueList.Items.Cast<ListViewItem>().Select(r => r.Text));
                };

                Assert.Equal("Abc", Click(0));
                // A second click on the same column reverses the order to "cbA".
                Assert.Equal("cbA", Click(0));
                // Clicking the Type column sorts ascending by type text: REG_BINARY (c), REG_DWORD
                // (A), REG_SZ (b).
                Assert.Equal("cAb", Click(1));
            }
        }
    }
}
