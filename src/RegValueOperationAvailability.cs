using System.Windows.Forms;

namespace BelviRio
{
    class RegValueOperationAvailability
    {
        /*
        Returns true if all values have the same virtual state.
        ValuesAreVirtual - if the call returns false, ValuesAreVirtual isn't defined. If it returns true, ValuesAreVirtual holds the common virtual state
        */
        static public bool AllHaveTheSameVirtualState(ListView.SelectedListViewItemCollection ValueListItems, out bool ValuesAreVirtual)
        {
            // A null or empty selection returns true with ValuesAreVirtual set to false.
            ValuesAreVirtual = false;

            bool initialized = false;
            bool PreviousVirtualFlag = false;

            if (ValueListItems != null)
            {
                // Every selected item must be a RegValueListControlItem, or the cast throws.
                foreach (RegValueListControlItem lvi in ValueListItems)
                {
                    if (initialized == false)
                    {
                        PreviousVirtualFlag = lvi.Value.IsVirtual;
                        initialized = true;
                    }
                    else if (PreviousVirtualFlag != lvi.Value.IsVirtual)
                    {
                        // Stops at the first item whose flag differs from the first item's flag.
                        return false;
                    }
                }
            }
            ValuesAreVirtual = PreviousVirtualFlag;
            return true;
        }
    }
}
