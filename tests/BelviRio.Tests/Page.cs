using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BxPackerApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelviRio.Tests
{
    /// <summary>
    /// The main window as Program creates it, shown, over a registry that the test fills.
    /// </summary>
    sealed class Page : IDisposable
    {
        public readonly BxRegistry Registry;
        public readonly Project Project = new Project();
        public readonly Form Form;
        public readonly RegKeyTreeControl Control;
        public readonly PropertyGrid Grid;

        public Page(BxRegistry Registry = null)
        {
            this.Registry = Registry ?? new BxRegistry();
            Form = Program.CreateMainForm(this.Registry, Project);
            Control = Form.Controls.OfType<RegKeyTreeControl>().Single();
            Grid = Form.Controls.OfType<PropertyGrid>().Single();
            Form.Show();
            Application.DoEvents();
        }

        public IBxRegKey Hkcu { get { return Registry.RootKeys[1]; } }

        /// <summary>
        /// The node at Path, its parents expanded.
        /// </summary>
        public RegKeyTreeControlNode Node(params string[] Path)
        {
            TreeNodeCollection Nodes = Control.KeyTree.Nodes;
            RegKeyTreeControlNode Node = null;
            foreach (string Name in Path)
            {
                if (Node != null)
                    Node.Expand();
                Node = Nodes.Cast<TreeNode>().OfType<RegKeyTreeControlNode>().Single(n => n.Text == Name);
                Nodes = ((TreeNode)Node).Nodes;
            }
            return Node;
        }

        public RegKeyTreeControlNode Select(params string[] Path)
        {
            RegKeyTreeControlNode Node = this.Node(Path);
            Control.KeyTree.SelectedNode = Node;
            return Node;
        }

        public List<RegValueListControlItem> Rows
        {
            get { return Control.ValueList.Items.Cast<RegValueListControlItem>().ToList(); }
        }

        public RegValueListControlItem Row(string Name)
        {
            return Rows.Single(r => r.Value.Name == Name);
        }

        public void SelectRows(params string[] Names)
        {
            foreach (RegValueListControlItem Row in Rows)
                Row.Selected = Names.Contains(Row.Value.Name);
        }

        /// <summary>
        /// The menu item of that name, at any depth (Mono's Items.Find looks at the top only).
        /// </summary>
        public static ToolStripMenuItem Item(ToolStripItemCollection Items, string Name)
        {
            return Items.OfType<ToolStripMenuItem>()
                .Select(i => i.Name == Name ? i : Item(i.DropDownItems, Name)).FirstOrDefault(i => i != null);
        }

        public static void Click(ContextMenuStrip Menu, string ItemName)
        {
            Item(Menu.Items, ItemName).PerformClick();
        }

        /// <summary>
        /// Types Text into the label edit box that BeginEdit opened, then ends the edit as Enter
        /// does (Mono keeps a list's edit box in a private control).
        /// </summary>
        public static void EndEdit(Control Owner, string Text)
        {
            Application.DoEvents();
            TreeView Tree = Owner as TreeView;
            if (Tree != null)
            {
                Tree.Controls.OfType<TextBox>().Single().Text = Text;
                Tree.SelectedNode.EndEdit(false);
            }
            else
            {
                const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
                object Items = typeof(ListView).GetField("item_control", Private).GetValue(Owner);
                ((TextBox)Items.GetType().GetField("edit_text_box", Private).GetValue(Items)).Text = Text;
                Items.GetType().GetMethod("LabelEditFinished", Private).Invoke(Items, new object[] { null, EventArgs.Empty });
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Posts a key press to the focused window, as the X server's key event does, and runs
        /// the message loop (Mono's window system layer is private).
        /// </summary>
        public static void Press(Keys Key)
        {
            Type XplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            MethodInfo Post = XplatUI.GetMethods(BindingFlags.NonPublic | BindingFlags.Static).Single(m => m.Name == "PostMessage" && m.GetParameters().Length == 4);
            object Focus = XplatUI.GetMethod("GetFocus", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            object KeyDown = Enum.ToObject(Post.GetParameters()[1].ParameterType, 0x100);
            Post.Invoke(null, new object[] { Focus, KeyDown, (IntPtr)Key, IntPtr.Zero });
            Application.DoEvents();
        }

        public void Dispose()
        {
            Form.Dispose();
        }

        /// <summary>
        /// Runs Act while a timer answers each dialog it opens, in order; returns each message
        /// box's text (other dialogs give their caption).
        /// </summary>
        public static List<string> WithDialogs(Action Act, params Action<Form>[] Answers)
        {
            List<string> Texts = new List<string>();
            HashSet<Form> Answered = new HashSet<Form>();
            Timer Timer = new Timer();
            Timer.Interval = 100;
            Timer.Tick += (sender, e) =>
            {
                Form Dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !Answered.Contains(f));
                if (Dialog == null || Texts.Count == Answers.Length)
                    return;
                Answered.Add(Dialog);
                FieldInfo Message = Dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Texts.Add(Message != null ? (string)Message.GetValue(Dialog) : Dialog.Text);
                Answers[Texts.Count - 1](Dialog);
            };
            Timer.Start();
            try
            {
                Act();
            }
            finally
            {
                Timer.Dispose();
            }
            Assert.Equal(Answers.Length, Texts.Count);
            return Texts;
        }

        public static readonly Action<Form> Close = f => f.Close();

        /// <summary>
        /// Answers an input box with Text.
        /// </summary>
        public static Action<Form> Type(string Text)
        {
            return f =>
            {
                f.Controls.OfType<TextBox>().Single().Text = Text;
                f.AcceptButton.PerformClick();
            };
        }
    }
}
