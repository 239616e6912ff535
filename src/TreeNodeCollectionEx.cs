/*
 * Wraps a WinForms TreeNodeCollection as a typed list of TreeNodeEx and passes most calls straight
 * through. Remove, RemoveAt and Clear also call CallOnNodeRemoved on each node they take out,
 * while Add, Insert and the indexer setter pass through with no notification. Every node in the
 * wrapped collection must be a TreeNodeEx, or the casts in the indexer, the typed enumerator and
 * the recursive walk throw InvalidCastException.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelviRio
{
    /// <summary>
    /// Provides enumerator for virtual nodes.
    /// </summary>
    class TreeNodeCollectionEx : IList<TreeNodeEx>
    {
        /// <summary>
        /// Held by reference, so changes made directly on the base collection show up here but skip
        /// the removal notifications.
        /// </summary>
        private TreeNodeCollection _BaseTreeNodeCollection;

        /// <summary>
        /// Initiates new instance of TreeNodeCollectionEx class.
        /// </summary>
        /// <param name="BaseTreeNodeCollection">System.Windows.Forms.TreeNodeCollection</param>
        internal TreeNodeCollectionEx(TreeNodeCollection BaseTreeNodeCollection)
        {
            _BaseTreeNodeCollection = BaseTreeNodeCollection;
        }

        #region IList<TreeNodeEx> Members

        /// <summary>
        /// Walks the subtree depth first and notifies each child's descendants before the child
        /// itself, so for a node A holding B, B is notified and then A. Calling this private method
        /// on _Child.Nodes works because that collection is also a TreeNodeCollectionEx.
        /// </summary>
        private void RecursivelyCallOnNodeRemoved()
        {
            foreach (TreeNodeEx _Child in _BaseTreeNodeCollection)
            {
                _Child.Nodes.RecursivelyCallOnNodeRemoved();
                _Child.CallOnNodeRemoved();
            }
        }

        public void Clear()
        {
            // Notifications run while the nodes are still attached, before the base collection is
            // emptied.
            RecursivelyCallOnNodeRemoved();
            _BaseTreeNodeCollection.Clear();
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return _BaseTreeNodeCollection.GetEnumerator();
        }

        #endregion

        #region ICollection<TreeNodeEx> Members


        public int Count
        {
            get { return _BaseTreeNodeCollection.Count; }
        }

        public void CopyTo(System.Array array, int index)
        {
            _BaseTreeNodeCollection.CopyTo(array, index);
        }

        public bool IsSynchronized
        {
            get { return ((ICollection)_BaseTreeNodeCollection).IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return ((ICollection)_BaseTreeNodeCollection).SyncRoot; }
        }

        #endregion

        #region IList<TreeNodeEx> Members

        public int IndexOf(TreeNodeEx item)
        {
            return _BaseTreeNodeCollection.IndexOf(item);
        }

        public void Insert(int index, TreeNodeEx item)
        {
            _BaseTreeNodeCollection.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            // The node is fetched first so it can be notified after it leaves the collection. An
            // out-of-range index throws from the indexer before anything is removed.
            TreeNodeEx _RemovedItem = this[index];
            _BaseTreeNodeCollection.Remove(_RemovedItem);
            _RemovedItem.CallOnNodeRemoved();
        }

        public TreeNodeEx this[int index]
        {
            get
            {
                return ((TreeNodeEx)_BaseTreeNodeCollection[index]);
            }
            set
            {
                _BaseTreeNodeCollection[index] = value;
            }
        }

        #endregion

        #region ICollection<TreeNodeEx> Members

        public void Add(TreeNodeEx item)
        {
            _BaseTreeNodeCollection.Add(item);
        }

        public bool Contains(TreeNodeEx item)
        {
            return _BaseTreeNodeCollection.Contains(item);
        }

        public void CopyTo(TreeNodeEx[] array, int arrayIndex)
        {
            _BaseTreeNodeCollection.CopyTo(array, arrayIndex);
        }

        public bool IsReadOnly
        {
            get { return _BaseTreeNodeCollection.IsReadOnly; }
        }

        public bool Remove(TreeNodeEx item)
        {
            // A node that is not in the collection returns false with no notification, so removing
            // the same node a second time does nothing.
            if (!_BaseTreeNodeCollection.Contains(item))
            {
                return false;
            }
            _BaseTreeNodeCollection.Remove(item);
            item.CallOnNodeRemoved();
            return true;
        }

        #endregion

        #region IEnumerable<TreeNodeEx> Members

        IEnumerator<TreeNodeEx> IEnumerable<TreeNodeEx>.GetEnumerator()
        {
            return _BaseTreeNodeCollection.Cast<TreeNodeEx>().GetEnumerator();
        }

        #endregion
    }
}
