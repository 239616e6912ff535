/*
 * Shows one registry key as a tree node that loads its children lazily and stays in step with the
 * key. The constructor subscribes the node to the key's events and, if the key has subkeys, adds a
 * placeholder child so an expand marker appears. BeforeExpand replaces the placeholder with real
 * child nodes, each built the same way, and AfterCollapse drops them and restores the placeholder.
 * Later key events are run on the tree view's thread, where they rename the node, change its icon,
 * add children or remove it, and mark the project modified.
 */
using System.Windows.Forms;

using BxPackerApi;

namespace BelviRio
{
    class RegKeyTreeControlNode : TreeNodeEx, IBxRegKeyEvents
    {
        private IBxRegKey _Key;
        private uint _ListenerCookie;
        private FilesImageList _FilesImageList;

        /// <summary>
        /// Needed to mark the project as modified whenever a change happens
        /// </summary>
        private Project _project;
        public IBxRegKey Key { get { return _Key; } }
        public RegKeyTreeControlNode(IBxRegKey Key, Project project, FilesImageList FilesImageList) :
            this(Key, project, Key.Name, FilesImageList)
        {
        }

        /// <summary>
        /// Each node has its own placeholder, reused on every collapse. A null Parent tells Expand
        /// that the placeholder is not currently in Nodes.
        /// </summary>
        private DummyRegKeyTreeControlNode _DummyNode = new DummyRegKeyTreeControlNode();
        public RegKeyTreeControlNode(IBxRegKey Key, Project project, string DisplayName, FilesImageList FilesImageList)
        {
            _project = project;
            _FilesImageList = FilesImageList;
            _Key = Key;
            Text = DisplayName;
            // Only keys with subkeys get the placeholder, so leaf keys show no expand marker.
            if (_Key.ContainsKey())
            {
                Nodes.Add(_DummyNode);
            }

            // Every node, including the children that Populate creates, subscribes here. The
            // cookie is kept so that OnNodeRemoved can unsubscribe.
            _ListenerCookie = _Key.AddListener(this);


            UpdateIcon();
        }

        protected override void OnNodeRemoved()
        {
            _Key.RemoveListener(_ListenerCookie);
        }

        private void UpdateIcon()
        {
            // Both indexes are set to the same value so the icon does not change on selection.
            // IsExpanded is an input, which is why the icon is refreshed after expand and
            // collapse.
            SelectedImageIndex = ImageIndex = _FilesImageList.GetFolderImageIndex(_Key.IsPredefinedKey, IsExpanded, _Key.IsVirtual, _Key.IsVirtuallyDeleted);
        }

        private void Populate()
        {
            // Clearing drops the placeholder. Subkeys are then read sorted by name in batches of
            // up to 256 until a batch comes back empty. For example, 600 subkeys arrive as 256,
            // 256, 88 and then 0.
            using (new TreeViewDefferedUpdate(this.TreeView))
            {
                Nodes.Clear();
                IBxEnumRegKey SubKeys = _Key.EnumKey();
                SubKeys.AddPropSortOrder(BxEnumRegKeyProp.Name, BxEnumSortOrder.BxSO_Asc);
                for (; ; )
                {
                    IBxRegKey[] NewSubKeys;
                    SubKeys.NextAsArray(256, out NewSubKeys);
                    if (NewSubKeys.Length == 0)
                        break;

                    foreach (IBxRegKey k in NewSubKeys)
                    {
                        RegKeyTreeControlNode node = new RegKeyTreeControlNode(k, _project, _FilesImageList);
                        Nodes.Add(node);
                    }
                }
            }
        }

        public void BeforeExpand()
        {
            Populate();
        }

        public void AfterExpand()
        {
            UpdateIcon();
        }

        public void AfterCollapse()
        {
            // Children are discarded on collapse, so the next expand reads the subkeys again.
            Nodes.Clear();
            if (_Key.ContainsKey())
            {
                Nodes.Add(_DummyNode);
            }
            UpdateIcon();
        }

        /// <summary>
        /// Ensures that Nodes contains dummy node if node can be expanded
        /// </summary>
        public void Expand()
        {
            //If first expand is performad from code, we need to insert dummy node manually
            if (!IsExpanded && _DummyNode.Parent == null)
            {
                Nodes.Add(_DummyNode);
            }
            base.Expand();
        }

        #region Event handlers

        #region IBxRegKeyEvents
        public void OnSubscribed(IBxRegKey TargetKey, uint Cookie)
        {
        }

        public void OnUnsubscribed(IBxRegKey TargetKey, uint Cookie)
        {
        }

        public void OnPropChanged(IBxRegKey TargetKey, BxEnumRegKeyProp propid)
        {
            // Invoke runs the delegate synchronously on the thread that owns the tree view. Only
            // name and virtual-state changes affect the node; other properties are ignored.
            TreeView.Invoke((MethodInvoker)delegate
            {
                switch (propid)
                {
                    case BxEnumRegKeyProp.Name:
                        {
                            Text = _Key.Name;
                            break;
                        }
                    case BxEnumRegKeyProp.IsVirtuallyDeleted:
                    case BxEnumRegKeyProp.IsVirtual:
                        UpdateIcon();
                        break;
                }
            });
        }

        public void OnSubKeyAdded(IBxRegKey TargetKey, IBxRegKey AddedSubKey)
        {
            TreeView.Invoke((MethodInvoker)delegate
            {
                _project.Modified();
                // An expanded node gets the new child appended at the end, not sorted in. A
                // collapsed node gets the placeholder only if it has no children yet.
                if (IsExpanded)
                {
                    RegKeyTreeControlNode childnode = new RegKeyTreeControlNode(AddedSubKey, _project, _FilesImageList);
                    Nodes.Add(childnode);
                }
                else
                {
                    if (_Key.ContainsKey() && Nodes.Count == 0)
                    {
                        Nodes.Add(_DummyNode);
                    }
                }
            });
        }

        public void OnSubKeyRemoved(IBxRegKey TargetKey, IBxRegKey RemovedSubKey)
        {
        }

        public void OnValueAdded(IBxRegKey TargetKey, IBxRegValue AddedValue)
        {
            // Called directly on the raising thread, without Invoke.
            _project.Modified();
        }

        public void OnValueRemoved(IBxRegKey TargetKey, IBxRegValue RemovedValue)
        {
        }

        public void OnRemoved(IBxRegKey TargetKey)
        {
            TreeView.Invoke((MethodInvoker)delegate
            {
                _project.Modified();
                // Takes this node out of the tree once its key is gone.
                Remove();
            });
        }
        #endregion IBxRegKeyEvents

        #endregion Event handlers
    }

    /// <summary>
    /// Carries the node that a key-selection event refers to.
    /// </summary>
    class OnRegKeySelectedEventArgs
    {
        private RegKeyTreeControlNode _Node;
        public RegKeyTreeControlNode Node { get { return _Node; } }

        public OnRegKeySelectedEventArgs(RegKeyTreeControlNode Node)
        {
            _Node = Node;
        }
    }
}
