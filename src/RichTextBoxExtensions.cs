/*
 * Appends coloured text to a RichTextBox and gives it a basic Cut/Copy/Paste context menu. The
 * log-level overload turns a level into a colour, using the box's ForeColor as the base, and then
 * calls the private colour overload.
 */
using BxPackerApi;
using System.Windows.Forms;
using System.Drawing;

public static class RichTextBoxExtensions
{
    static private void AppendText(RichTextBox RichTextBox, string text, Color color)
    {
        // Collapsing the selection to the end makes the SelectionColor below apply only to the
        // appended text, not to anything the user had selected.
        RichTextBox.SelectionStart = RichTextBox.TextLength;
        RichTextBox.SelectionLength = 0;

        RichTextBox.SelectionColor = color;
        RichTextBox.AppendText(text);
        // Restoring ForeColor keeps later appends or typing from taking on the log colour.
        RichTextBox.SelectionColor = RichTextBox.ForeColor;
    }

    public static void AppendText(RichTextBox RichTextBox, string text, BxEnumLogLevel LogLevel)
    {
        AppendText(RichTextBox, text, LogLevelColor.GetColor(RichTextBox.ForeColor, LogLevel));
    }

    public static void AddStandardContextMenu(RichTextBox RichTextBox)
    {
        // An existing menu is left as it is. ReadOnly is read only once, here, so Cut and Paste
        // stay absent or present even if ReadOnly changes later.
        if (RichTextBox.ContextMenuStrip == null)
        {
            ContextMenuStrip _ContextMenuStrip = new ContextMenuStrip() { ShowImageMargin = false };
            if (RichTextBox.ReadOnly == false)
            {
                var _ToolStripMenuItem = new ToolStripMenuItem("Cut");
                _ToolStripMenuItem.Click += (sender, e) => RichTextBox.Cut();
                _ContextMenuStrip.Items.Add(_ToolStripMenuItem);
            }
            {
                var _ToolStripMenuItem = new ToolStripMenuItem("Copy");
                _ToolStripMenuItem.Click += (sender, e) => RichTextBox.Copy();
                _ContextMenuStrip.Items.Add(_ToolStripMenuItem);
            }
            if (RichTextBox.ReadOnly == false)
            {
                var _ToolStripMenuItem = new ToolStripMenuItem("Paste");
                _ToolStripMenuItem.Click += (sender, e) => RichTextBox.Paste();
                _ContextMenuStrip.Items.Add(_ToolStripMenuItem);
            }
            RichTextBox.ContextMenuStrip = _ContextMenuStrip;
        }
    }
}
