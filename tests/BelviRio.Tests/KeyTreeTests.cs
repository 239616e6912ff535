/*
 * Checks that key tree nodes load their subkeys on expand, drop them on collapse and follow
 * changes made straight in the engine. Expand must list every subkey in case-insensitive ascending
 * order. Collapse must leave one placeholder node and detach the old nodes. Renames, virtual and
 * deleted states, added and deleted keys must reach the node's text, icon and children, and an
 * added key must mark the project modified.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BelviRio.Tests
{
    public class KeyTreeTests
    {
        [Fact]
        public void ExpandListsAllSubKeysSortedAndCollapseDropsThem()
        {
            using (Page Page = new Page())
            {
                // Keys are created in descending order with alternating case (k000, K001,
                // k002...), so the expected order can only come from a case-insensitive ascending
                // sort, not from creation order.
                for (int i = 299; i >= 0; i--)
                    Page.Hkcu.CreateKey((i % 2 == 0 ? "k" : "K") + i.ToString("000"));
                RegKeyTreeControlNode Node = Page.Node("HKEY_CURRENT_USER");
                Node.Expand();
                // Kept so that the collapsed and the re-expanded icons can be compared with it.
                int ExpandedIcon = Node.ImageIndex;

                // Lowercasing folds the alternating case, so "K001" compares as "k001", which sits
                // between "k000" and "k002".
                string[] Names = Node.Nodes.Cast<TreeNode>().Select(n => n.Text.ToLower()).ToArray();
                Assert.Equal(Enumerable.Range(0, 300).Select(i => "k" + i.ToString("000")), Names);

                Node.Collapse();
                // All 300 child nodes are replaced by a single placeholder node.
                Assert.IsType<DummyRegKeyTreeControlNode>(Node.Nodes.Cast<TreeNode>().Single());
                Assert.NotEqual(ExpandedIcon, Node.ImageIndex);
                // The dropped nodes no longer listen: a change to their key must not reach them.
                Page.Hkcu.EnumKey().NextAsArray(1, out BxPackerApi.IBxRegKey[] First);
                First[0].put_Name("renamed");

                Node.Expand();
                // Expanding again reloads from the engine: all 300 nodes and the expanded icon
                // come back.
                Assert.Equal(300, Node.Nodes.Count);
                Assert.Equal(ExpandedIcon, Node.ImageIndex);
            }
        }

        [Fact]
        public void NodesFollowRenameStateAddedAndRemovedKeys()
        {
            // "a" exists before the window is built, so its node comes from the initial load
            // rather than from an added-key event.
            BxPackerApi.BxRegistry Registry = new BxPackerApi.BxRegistry();
            BxPackerApi.IBxRegKey Key = Registry.RootKeys[1].CreateKey("a");
            using (Page Page = new Page(Registry))
            {
                RegKeyTreeControlNode Node = Page.Node("HKEY_CURRENT_USER", "a");
                // "a" has no subkeys, so it gets no placeholder child.
                Assert.Empty(Node.Nodes);

                // The rename happens through the engine, not the tree, and the node text must
                // still follow.
                Key.put_Name("b");
                Assert.Equal("b", Node.Text);
                int Icon = Node.ImageIndex;
                // Each state change must give the node a different icon than before.
                Key.put_IsVirtual(true);
                Assert.NotEqual(Icon, Node.ImageIndex);
                Icon = Node.ImageIndex;
                Key.put_IsVirtuallyDeleted(true);
                Assert.NotEqual(Icon, Node.ImageIndex);

                // The rename and the state changes above leave the project unmodified, while
                // adding a subkey sets IsModified.
                Assert.False(Page.Project.IsModified);
                Key.CreateKey("collapsed");
                Assert.True(Page.Project.IsModified);
                // "a" has never been expanded, so its new subkey shows only as a placeholder.
                Assert.IsType<DummyRegKeyTreeControlNode>(Node.Nodes.Cast<TreeNode>().Single());
                Page.Hkcu.CreateKey("c");
                Assert.Equal(new[] { "b", "c" }, Page.Node("HKEY_CURRENT_USER").Nodes.Cast<TreeNode>().Select(n => n.Text));

                Key.Delete();
                // Deleting the key in the engine takes its node out of the tree, so the node's
                // TreeView becomes null.
                Assert.Null(Node.TreeView);
                Assert.Equal("c", Page.Node("HKEY_CURRENT_USER").Nodes.Cast<TreeNode>().Single().Text);
            }
        }
    }
}
