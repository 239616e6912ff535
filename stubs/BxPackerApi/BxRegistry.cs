// Stand-in for the packer engine's COM API (BxPackerApi), which cannot be had here: an in-memory
// registry with the five predefined root keys, change notices to listeners and .reg file import.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BxPackerApi
{
    /// <summary>
    /// The packed application's registry: the predefined root keys and what is created under them.
    /// </summary>
    public class BxRegistry
    {
        private static readonly string[] _PredefinedKeyNames = {
            "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS", "HKEY_CURRENT_CONFIG" };

        private IBxRegKey[] _RootKeys;

        public BxRegistry()
        {
            _RootKeys = _PredefinedKeyNames.Select(Name => (IBxRegKey)new BxRegKey(Name, null)).ToArray();
        }

        public IBxRegKey[] RootKeys
        {
            get { return _RootKeys; }
        }

        /// <summary>
        /// Imports the keys and values of a .reg file. ConvertStringValues is taken and ignored:
        /// the engine's conversion to variabled form is not rebuilt here.
        /// </summary>
        public void ImportRegFile(string Path, bool ConvertStringValues)
        {
            RegFile.Import(this, Path);
        }

        internal IBxRegKey FindRootKey(string Name)
        {
            return _RootKeys.FirstOrDefault(k => string.Equals(k.Name, Name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Listeners of one key or value, each under its own cookie.
    /// </summary>
    internal class Listeners<T>
    {
        private static uint _LastCookie;
        private Dictionary<uint, T> _Listeners = new Dictionary<uint, T>();

        public uint Add(T Listener)
        {
            uint Cookie = ++_LastCookie;
            _Listeners.Add(Cookie, Listener);
            return Cookie;
        }

        public T Remove(uint Cookie)
        {
            T Listener;
            if (_Listeners.TryGetValue(Cookie, out Listener))
                _Listeners.Remove(Cookie);
            return Listener;
        }

        /// <summary>
        /// Tells each listener; a listener may unsubscribe while it is told.
        /// </summary>
        public void Notify(Action<T> Notice)
        {
            foreach (T Listener in _Listeners.Values.ToArray())
                Notice(Listener);
        }
    }

    internal class BxRegKey : IBxRegKey
    {
        private string _Name;
        private BxRegKey _Parent;
        private bool _IsVirtual;
        private bool _IsVirtuallyDeleted;
        private List<BxRegKey> _SubKeys = new List<BxRegKey>();
        private List<BxRegValue> _Values = new List<BxRegValue>();
        private Listeners<IBxRegKeyEvents> _Listeners = new Listeners<IBxRegKeyEvents>();

        /// <summary>
        /// A new key takes its parent's embedded state.
        /// </summary>
        internal BxRegKey(string Name, BxRegKey Parent)
        {
            _Name = Name;
            _Parent = Parent;
            _IsVirtual = Parent != null && Parent._IsVirtual;
        }

        public string Name { get { return _Name; } }

        public void put_Name(string Name)
        {
            if (_Parent != null && _Parent.FindKey(Name) != null && !string.Equals(Name, _Name, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Key already exists.");
            _Name = Name;
            NotifyPropChanged(BxEnumRegKeyProp.Name);
        }

        public string FullPath
        {
            get { return (_Parent == null) ? _Name : _Parent.FullPath + "\\" + _Name; }
        }

        public IBxRegKey Parent { get { return _Parent; } }

        public bool IsPredefinedKey { get { return _Parent == null; } }

        public bool IsVirtual { get { return _IsVirtual; } }

        public void put_IsVirtual(bool IsVirtual)
        {
            _IsVirtual = IsVirtual;
            NotifyPropChanged(BxEnumRegKeyProp.IsVirtual);
        }

        public bool IsVirtuallyDeleted { get { return _IsVirtuallyDeleted; } }

        public void put_IsVirtuallyDeleted(bool IsVirtuallyDeleted)
        {
            _IsVirtuallyDeleted = IsVirtuallyDeleted;
            NotifyPropChanged(BxEnumRegKeyProp.IsVirtuallyDeleted);
        }

        public bool ContainsKey()
        {
            return _SubKeys.Count > 0;
        }

        public IBxEnumRegKey EnumKey()
        {
            return new BxEnumRegKey(_SubKeys);
        }

        public uint AddListener(IBxRegKeyEvents Listener)
        {
            uint Cookie = _Listeners.Add(Listener);
            Listener.OnSubscribed(this, Cookie);
            return Cookie;
        }

        public void RemoveListener(uint Cookie)
        {
            IBxRegKeyEvents Listener = _Listeners.Remove(Cookie);
            if (Listener != null)
                Listener.OnUnsubscribed(this, Cookie);
        }

        public IBxRegKey CreateKey(string Name)
        {
            BxRegKey SubKey = FindKey(Name);
            if (SubKey == null)
            {
                SubKey = new BxRegKey(Name, this);
                _SubKeys.Add(SubKey);
                _Listeners.Notify(l => l.OnSubKeyAdded(this, SubKey));
            }
            return SubKey;
        }

        public IBxRegValue CreateValue(string Name, BxEnumRegValueType Type, byte[] Data)
        {
            BxRegValue Old = FindValue(Name);
            if (Old != null)
                Old.Delete();
            BxRegValue Value = new BxRegValue(Name, Type, Data, this);
            _Values.Add(Value);
            _Listeners.Notify(l => l.OnValueAdded(this, Value));
            return Value;
        }

        public IBxRegValue[] Values
        {
            get { return _Values.ToArray(); }
        }

        /// <summary>
        /// Deletes the key with its subkeys and values; each of them tells its listeners.
        /// </summary>
        public void Delete()
        {
            if (_Parent == null)
                throw new InvalidOperationException("A predefined key can't be deleted.");
            foreach (BxRegKey SubKey in _SubKeys.ToArray())
                SubKey.Delete();
            foreach (BxRegValue Value in _Values.ToArray())
                Value.Delete();
            _Parent._SubKeys.Remove(this);
            _Listeners.Notify(l => l.OnRemoved(this));
            _Parent._Listeners.Notify(l => l.OnSubKeyRemoved(_Parent, this));
        }

        internal BxRegKey FindKey(string Name)
        {
            return _SubKeys.FirstOrDefault(k => string.Equals(k._Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        internal BxRegValue FindValue(string Name)
        {
            return _Values.FirstOrDefault(v => string.Equals(v.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        internal void RemoveValue(BxRegValue Value)
        {
            _Values.Remove(Value);
            _Listeners.Notify(l => l.OnValueRemoved(this, Value));
        }

        private void NotifyPropChanged(BxEnumRegKeyProp Prop)
        {
            _Listeners.Notify(l => l.OnPropChanged(this, Prop));
        }
    }

    internal class BxRegValue : IBxRegValue
    {
        private string _Name;
        private BxEnumRegValueType _Type;
        private byte[] _Data;
        private bool _IsVirtual;
        private bool _IsVirtuallyDeleted;
        private BxRegKey _Parent;
        private Listeners<IBxRegValueEvents> _Listeners = new Listeners<IBxRegValueEvents>();

        /// <summary>
        /// A new value takes its key's embedded state.
        /// </summary>
        internal BxRegValue(string Name, BxEnumRegValueType Type, byte[] Data, BxRegKey Parent)
        {
            _Name = Name;
            _Type = Type;
            _Data = Data;
            _Parent = Parent;
            _IsVirtual = Parent.IsVirtual;
        }

        public string Name { get { return _Name; } }

        public void put_Name(string Name)
        {
            if (_Parent.FindValue(Name) != null && !string.Equals(Name, _Name, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Value already exists.");
            _Name = Name;
            NotifyPropChanged(BxEnumRegValueProp.Name);
        }

        public BxEnumRegValueType Type { get { return _Type; } }

        public byte[] Data { get { return (byte[])_Data.Clone(); } }

        public void put_Data(byte[] Data)
        {
            _Data = (byte[])Data.Clone();
            NotifyPropChanged(BxEnumRegValueProp.Data);
        }

        /// <summary>
        /// DWORD data is 4 bytes, QWORD 8, the string types (UTF-16) an even count; other types
        /// take any bytes.
        /// </summary>
        public bool IsValidData
        {
            get
            {
                switch (_Type)
                {
                    case BxEnumRegValueType.ebxREG_DWORD:
                        return _Data.Length == 4;
                    case BxEnumRegValueType.ebxREG_QWORD:
                        return _Data.Length == 8;
                    case BxEnumRegValueType.ebxREG_SZ:
                    case BxEnumRegValueType.ebxREG_EXPAND_SZ:
                    case BxEnumRegValueType.ebxREG_MULTI_SZ:
                        return _Data.Length % 2 == 0;
                    default:
                        return true;
                }
            }
        }

        public bool IsVirtual { get { return _IsVirtual; } }

        public void put_IsVirtual(bool IsVirtual)
        {
            _IsVirtual = IsVirtual;
            NotifyPropChanged(BxEnumRegValueProp.Virtual);
        }

        public bool IsVirtuallyDeleted { get { return _IsVirtuallyDeleted; } }

        public void put_IsVirtuallyDeleted(bool IsVirtuallyDeleted)
        {
            _IsVirtuallyDeleted = IsVirtuallyDeleted;
            NotifyPropChanged(BxEnumRegValueProp.VirtuallyDeleted);
        }

        public IBxRegKey Parent { get { return _Parent; } }

        public uint AddListener(IBxRegValueEvents Listener)
        {
            uint Cookie = _Listeners.Add(Listener);
            Listener.OnSubscribed(this, Cookie);
            return Cookie;
        }

        public void RemoveListener(uint Cookie)
        {
            IBxRegValueEvents Listener = _Listeners.Remove(Cookie);
            if (Listener != null)
                Listener.OnUnsubscribed(this, Cookie);
        }

        public void Delete()
        {
            _Listeners.Notify(l => l.OnRemoved(this));
            _Parent.RemoveValue(this);
        }

        private void NotifyPropChanged(BxEnumRegValueProp Prop)
        {
            _Listeners.Notify(l => l.OnPropChanged(this, Prop));
        }
    }

    /// <summary>
    /// Enumerates the subkeys that a key had when the enumeration began.
    /// </summary>
    internal class BxEnumRegKey : IBxEnumRegKey
    {
        private List<BxRegKey> _Keys;
        private List<BxEnumRegKeyProp> _SortProps = new List<BxEnumRegKeyProp>();
        private int _Position;

        internal BxEnumRegKey(IEnumerable<BxRegKey> Keys)
        {
            _Keys = Keys.ToList();
        }

        /// <summary>
        /// The first property added sorts first; names compare without case.
        /// </summary>
        public void AddPropSortOrder(BxEnumRegKeyProp Prop, BxEnumSortOrder Order)
        {
            _SortProps.Add(Prop);
            _Keys = _Keys.OrderBy(k => k, Comparer<BxRegKey>.Create(Compare)).ToList();
        }

        private int Compare(BxRegKey x, BxRegKey y)
        {
            foreach (BxEnumRegKeyProp Prop in _SortProps)
            {
                int Result;
                switch (Prop)
                {
                    case BxEnumRegKeyProp.Name:
                        Result = StringComparer.OrdinalIgnoreCase.Compare(x.Name, y.Name);
                        break;
                    case BxEnumRegKeyProp.IsVirtual:
                        Result = x.IsVirtual.CompareTo(y.IsVirtual);
                        break;
                    default:
                        Result = x.IsVirtuallyDeleted.CompareTo(y.IsVirtuallyDeleted);
                        break;
                }
                if (Result != 0)
                    return Result;
            }
            return 0;
        }

        public void NextAsArray(int Count, out IBxRegKey[] Keys)
        {
            Keys = _Keys.Skip(_Position).Take(Count).ToArray<IBxRegKey>();
            _Position += Keys.Length;
        }
    }
}
