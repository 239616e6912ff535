using System.Windows.Forms;

namespace BelviRio
{
    /// <summary>
    /// List item that is told when it leaves its list.
    /// </summary>
    class ListViewItemEx : ListViewItem
    {
        /// <summary>
        /// Removes the item from its list, then runs OnItemRemoved.
        /// </summary>
        public new void Remove()
        {
            base.Remove();
            OnItemRemoved();
        }

        protected virtual void OnItemRemoved()
        {
        }
    }
}
