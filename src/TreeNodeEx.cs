using System.Windows.Forms;

namespace BelviRio
{
    /// <summary>
    /// Tree node whose children are reached through TreeNodeCollectionEx, which tells each node
    /// when it leaves the tree.
    /// </summary>
    class TreeNodeEx : TreeNode
    {
        public new TreeNodeCollectionEx Nodes
        {
            get { return new TreeNodeCollectionEx(base.Nodes); }
        }

        /// <summary>
        /// Runs when the node is removed through TreeNodeCollectionEx.
        /// </summary>
        protected virtual void OnNodeRemoved()
        {
        }

        internal void CallOnNodeRemoved()
        {
            OnNodeRemoved();
        }
    }
}
