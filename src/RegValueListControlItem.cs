/*
 * Shows registry values as rows of a list control, and sorts and reports on those rows. Each
 * RegValueListControlItem fills its Name, Type and Data cells from an IBxRegValue and registers
 * itself as that value's listener. It keeps that registration until OnItemRemoved. Change and
 * removal events update the row on the control's thread and mark the project modified.
 * RegValueListControlSorter orders rows by the text of one cell.
 * OnSelectedRegValuesChangedEventArgs wraps each selected row's value in a RegValueProperties.
 */
using System;

using System.Collections;

using System.Windows.Forms;

namespace BelviRio
{
    class RegValueListControlItem : ListViewItemEx, BxPackerApi.IBxRegValueEvents
    {
        RegValueListControl _RegValueListControl;
        BxPackerApi.IBxRegValue _Value;

        /// <summary>
        /// Cookie returned by AddListener; it is the only handle RemoveListener accepts to end the
        /// subscription.
        /// </summary>
        uint _ListenerCookie;

        Project _Project;


        public BxPackerApi.IBxRegValue Value
        {
            get { return _Value; }
        }


        public RegValueListControlItem(RegValueListControl RegValueListControl, BxPackerApi.IBxRegValue Value, Project Project)
        {
            _RegValueListControl = RegValueListControl;
            _Value = Value;
            _Project = Project;

            this.Name = Value.Name;

            // Adds one empty cell per column so each column header's Index can address a cell
            // directly below.
            for (int i = 0; i < RegValueListControl.Columns.Count; i++)
            {
                this.SubItems.Add("");
            }

            // An empty value name denotes the key's default value, so it is shown as "(Default)".
            this.SubItems[_RegValueListControl.columnHeaderName.Index].Text = (Value.Name.Length > 0) ? Value.Name : "(Default)";
            this.SubItems[_RegValueListControl.columnHeaderType.Index].Text = RegUtils.GetDisplayName(Value.Type);
            this.SubItems[_RegValueListControl.columnHeaderData.Index].Text = Utils.RegValueToString(Value);

            // From here until OnItemRemoved, events raised by the value are delivered to this
            // item.
            _ListenerCookie = _Value.AddListener(this);

            this.UpdateIcon();
        }

        protected override void OnItemRemoved()
        {
            // Unsubscribes with the stored cookie so a row no longer in the list stops receiving
            // change events.
            _Value.RemoveListener(_ListenerCookie);
        }


        private void UpdateIcon()
        {
            // The icon is chosen from the value's IsVirtual and IsVirtuallyDeleted flags.
            this.ImageIndex = GlobalImageList.GetStateImageListIndex(false, _Value.IsVirtual, _Value.IsVirtuallyDeleted);
        }


        #region IBxRegValueEvents Members

        public void OnSubscribed(BxPackerApi.IBxRegValue TargetValue, uint Cookie)
        {}

        public void OnUnsubscribed(BxPackerApi.IBxRegValue TargetValue, uint Cookie)
        {}

        public void OnPropChanged(BxPackerApi.IBxRegValue TargetValue, BxPackerApi.BxEnumRegValueProp propid)
        {
            // Invoke runs the delegate on the thread that owns the control and blocks the caller
            // until it finishes, so cell updates happen there.
            _RegValueListControl.Invoke(new MethodInvoker(
                delegate()
                {
                    // Runs for every property id, including ones the switch ignores.
                    _Project.Modified();

                    switch (propid)
                    {
                        case BxPackerApi.BxEnumRegValueProp.Name:
                            this.Name = _Value.Name;
                            this.SubItems[_RegValueListControl.columnHeaderName.Index].Text = (_Value.Name.Length > 0) ? _Value.Name : "(Default)";
                            break;

                        case BxPackerApi.BxEnumRegValueProp.Data:
                            // Invalid data is not converted; the cell shows the InvalidRegValue
                            // resource text instead.
                            if (this.Value.IsValidData)
                            {
                                this.SubItems[_RegValueListControl.columnHeaderData.Index].Text = Utils.RegValueToString(_Value);
                            }
                            else
                            {
                                this.SubItems[_RegValueListControl.columnHeaderData.Index].Text = Resource.InvalidRegValue;
                            }
                            break;

                        // Both flags feed UpdateIcon, so either change recomputes the image.
                        case BxPackerApi.BxEnumRegValueProp.Virtual:
                        case BxPackerApi.BxEnumRegValueProp.VirtuallyDeleted:
                            this.UpdateIcon();
                            break;

                        default:
                            // Nop.
                            break;
                    }
                }));
        }

        public void OnRemoved(BxPackerApi.IBxRegValue TargetValue)
        {
            _RegValueListControl.Invoke(new MethodInvoker(
                delegate()
                {
                    _Project.Modified();

                    // Takes the row out of the list once the underlying value has been removed.
                    this.Remove();
                }));
        }

        #endregion
    }

    public class RegValueListControlSorter : IComparer
    {
        private int _ColumnToSort;
        
        private SortOrder _OrderOfSort;
        private CaseInsensitiveComparer _ObjectCompare;
        
        
        public RegValueListControlSorter()
        {
            _ColumnToSort = 0;
            _OrderOfSort = SortOrder.None;
            _ObjectCompare = new CaseInsensitiveComparer();
        }

        public int Compare(object x, object y)
        {
            RegValueListControlItem itemX = (RegValueListControlItem)x;
            RegValueListControlItem itemY = (RegValueListControlItem)y;
            
            // Compares displayed cell text, so numeric data sorts as strings, for example "10"
            // before "9".
            int compareResult = _ObjectCompare.Compare(itemX.SubItems[_ColumnToSort].Text, itemY.SubItems[_ColumnToSort].Text);

            if (_OrderOfSort == SortOrder.Ascending)
            {
                return compareResult;
            }
            else if (_OrderOfSort == SortOrder.Descending)
            {
                // Negating the ascending result reverses the order for descending sorts.
                return (-compareResult);
            }
            else
            {
                // With SortOrder.None every pair compares equal, so the sort imposes no order.
                return 0;
            }
        }
        
        public int SortColumn
        {
            set { _ColumnToSort = value; }
            get { return _ColumnToSort; }
        }
        
        public SortOrder Order
        {
            set { _OrderOfSort = value; }
            get { return _OrderOfSort; }
        }        
    }

    class OnSelectedRegValuesChangedEventArgs
    {
        private object[] _SelectedValuesProperties;

        public object[] SelectedValuesProperties
        {
            get { return _SelectedValuesProperties; }
        }


        public OnSelectedRegValuesChangedEventArgs(RegValueListControl RegValueListControl)
        {
            // One slot per selected row, filled in SelectedIndices order.
            _SelectedValuesProperties = new object[RegValueListControl.SelectedIndices.Count];

            for (int i = 0; i < RegValueListControl.SelectedIndices.Count; i++)
            {
                // The cast requires every item in the control to be a RegValueListControlItem.
                _SelectedValuesProperties[i] = new RegValueProperties(((RegValueListControlItem)RegValueListControl.Items[RegValueListControl.SelectedIndices[i]]).Value);
            }
        }
    }

}
