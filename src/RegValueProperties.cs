/*
 * Presents one registry value in a property grid. The attributed Name, Type and Virtually Deleted
 * properties read from the value and write straight back to it. The constructor subscribes to the
 * value's events, and any change the value reports raises PropertyChanged with an empty name, so
 * bound views re-read every property. Dispose ends the subscription; the finalizer tries again and
 * ignores failures.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BxPackerApi;

namespace BelviRio
{
    /// <summary>
    /// Specifies type of the value
    /// </summary>
    public enum RegValueType
    {
        /// <summary>
        /// Specifies a value from the system
        /// </summary>
        External,

        /// <summary>
        /// Specifies an embedded value
        /// </summary>
        Embedded
    }

    class RegValueProperties : IBxRegValueEvents, INotifyPropertyChanged, IDisposable
    {
        #region Constants

        /// <summary>
        /// Declared const because attribute arguments must be compile-time constants.
        /// </summary>
        internal const string _GeneralCategory = "General";
        #endregion Constants
        public event PropertyChangedEventHandler PropertyChanged;
        private IBxRegValue _Value;
        [Category(_GeneralCategory), Description("Value name"), DisplayName("Name")]
        public string Name
        {
            get { return _Value.Name; }
            set
            {
                _Value.put_Name(value);
            }
        }

        [Category(_GeneralCategory), Description("Defines whether the value is embedded into packed exe"), DisplayName("Type")]
        public RegValueType RegValueType
        {
            get
            {
                // A virtual value is shown as Embedded; any other value is shown as External.
                if (_Value.IsVirtual)
                    return RegValueType.Embedded;

                return RegValueType.External;
            }
            set
            {
                try
                {
                    bool newValue = RegValueType.Embedded == value;
                    // A value under a virtual key must stay embedded, so a request to make it
                    // External is refused with a message and nothing changes. A request for
                    // Embedded is not checked here.
                    if (_Value.Parent.IsVirtual && !newValue)
                    {
                        MessageBox.Show(Resource.CantMakeExternalValueIfParentIsVirtual, Resource.Error);
                        return;
                    }
                    _Value.put_IsVirtual(newValue);
                }
                catch (Exception ex)
                {
                    // Any exception from the parent check or the update is shown in a message box
                    // instead of reaching the grid.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [Category(_GeneralCategory), Description("If value is marked as virtually deleted, the application will not see it"), DisplayName("Virtually Deleted")]
        public bool VirtuallyDeleted
        {
            get
            {
                return _Value.IsVirtuallyDeleted;
            }
            set
            {
                _Value.put_IsVirtuallyDeleted(value);
            }
        }

        private uint _ListenerCookie;
        public RegValueProperties(IBxRegValue Value)
        {
            _Value = Value;
            _ListenerCookie = _Value.AddListener(this);
        }

        /// <summary>
        /// Ends the subscription: the value holds this instance till then, so the finalizer
        /// alone never runs.
        /// </summary>
        public void Dispose()
        {
            _Value.RemoveListener(_ListenerCookie);
            GC.SuppressFinalize(this);
        }

        ~RegValueProperties()
        {
            try
            {
                // Exceptions are swallowed here because an exception that escapes a finalizer ends
                // the process.
                _Value.RemoveListener(_ListenerCookie);
            }
            catch (Exception)
            {
            }
        }

        private void NotifyPropertyChanged()
        {
            // An empty property name tells bindings that every property may have changed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(""));
        }

        #region IBxRegValueEvents

        public void OnSubscribed(IBxRegValue TargetValue, uint Cookie)
        {
        }

        public void OnUnsubscribed(IBxRegValue TargetValue, uint Cookie)
        {
        }

        public void OnPropChanged(IBxRegValue TargetValue, BxEnumRegValueProp propid)
        {
            // Every property id, including those not exposed here, triggers the same full refresh.
            NotifyPropertyChanged();
        }

        public void OnRemoved(IBxRegValue TargetValue)
        {
        }
        #endregion IBxRegValueEvents
    }
}
