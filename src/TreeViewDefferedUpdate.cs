/*
 * Suspends a TreeView's redrawing from construction until Dispose, so a using block can batch many
 * node changes into one repaint.
 */
using System;
using System.Windows.Forms;

namespace BelviRio
{
    class TreeViewDefferedUpdate : IDisposable
    {
        private TreeView _TreeView;
        public TreeViewDefferedUpdate(TreeView TreeView)
        {
            _TreeView = TreeView;
            _TreeView.BeginUpdate();
        }

        public void Dispose()
        {
            _TreeView.EndUpdate();
        }
    }
}
