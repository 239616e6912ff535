/*
 * Builds a three-column details list with full-row selection and the shared state images, and
 * orders its rows with a RegValueListControlSorter that column clicks set up.
 */
using System.Windows.Forms;

namespace BelviRio
{
    /// <summary>
    /// Details list of a key's values: Name, Type and Data. A column click sorts by that column; a
    /// second click on it reverses the order.
    /// </summary>
    class RegValueListControl : ListView
    {
        internal ColumnHeader columnHeaderName = new ColumnHeader();
        internal ColumnHeader columnHeaderType = new ColumnHeader();
        internal ColumnHeader columnHeaderData = new ColumnHeader();
        private RegValueListControlSorter _Sorter = new RegValueListControlSorter();

        public RegValueListControl()
        {
            columnHeaderName.Text = "Name";
            columnHeaderName.Width = 160;
            columnHeaderType.Text = "Type";
            columnHeaderType.Width = 110;
            columnHeaderData.Text = "Data";
            columnHeaderData.Width = 240;
            Columns.AddRange(new ColumnHeader[] { columnHeaderName, columnHeaderType, columnHeaderData });
            View = View.Details;
            FullRowSelect = true;
            // The image list is static and shared by every list; rows pick their indexes through
            // GetStateImageListIndex.
            SmallImageList = GlobalImageList.ImageList;
            ListViewItemSorter = _Sorter;
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            // Clicking Type while rows are sorted by Name gives Type ascending; a second click
            // gives descending; a third goes back to ascending through the else branch.
            if (e.Column == _Sorter.SortColumn && _Sorter.Order == SortOrder.Ascending)
            {
                _Sorter.Order = SortOrder.Descending;
            }
            else
            {
                _Sorter.SortColumn = e.Column;
                _Sorter.Order = SortOrder.Ascending;
            }
            // Sorting right after changing the sorter applies the new order at once; base then
            // raises ColumnClick.
            Sort();
            base.OnColumnClick(e);
        }
    }
}
