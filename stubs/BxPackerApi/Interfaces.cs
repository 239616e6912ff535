// Stand-in for the packer engine's COM API (BxPackerApi), which cannot be had here: its interfaces,
// with the members that the program calls and the engine calls that its start needs.
namespace BxPackerApi
{
    public interface IBxRegKey
    {
        string Name { get; }
        void put_Name(string Name);
        string FullPath { get; }
        /// <summary>
        /// Null for a root key.
        /// </summary>
        IBxRegKey Parent { get; }
        bool IsPredefinedKey { get; }
        bool IsVirtual { get; }
        void put_IsVirtual(bool IsVirtual);
        bool IsVirtuallyDeleted { get; }
        void put_IsVirtuallyDeleted(bool IsVirtuallyDeleted);
        bool ContainsKey();
        IBxEnumRegKey EnumKey();
        uint AddListener(IBxRegKeyEvents Listener);
        void RemoveListener(uint Cookie);

        /// <summary>
        /// Opens the subkey of that name, creating it when there is none.
        /// </summary>
        IBxRegKey CreateKey(string Name);
        /// <summary>
        /// Creates the value, replacing one of the same name.
        /// </summary>
        IBxRegValue CreateValue(string Name, BxEnumRegValueType Type, byte[] Data);
        IBxRegValue[] Values { get; }
        void Delete();
    }

    public interface IBxRegValue
    {
        string Name { get; }
        void put_Name(string Name);
        BxEnumRegValueType Type { get; }
        /// <summary>
        /// The raw bytes, as the registry keeps them.
        /// </summary>
        byte[] Data { get; }
        void put_Data(byte[] Data);
        bool IsValidData { get; }
        bool IsVirtual { get; }
        void put_IsVirtual(bool IsVirtual);
        bool IsVirtuallyDeleted { get; }
        void put_IsVirtuallyDeleted(bool IsVirtuallyDeleted);
        IBxRegKey Parent { get; }
        uint AddListener(IBxRegValueEvents Listener);
        void RemoveListener(uint Cookie);
        void Delete();
    }

    public interface IBxEnumRegKey
    {
        void AddPropSortOrder(BxEnumRegKeyProp Prop, BxEnumSortOrder Order);
        /// <summary>
        /// Hands out at most Count keys; an empty array at the end.
        /// </summary>
        void NextAsArray(int Count, out IBxRegKey[] Keys);
    }

    public interface IBxRegKeyEvents
    {
        void OnSubscribed(IBxRegKey TargetKey, uint Cookie);
        void OnUnsubscribed(IBxRegKey TargetKey, uint Cookie);
        void OnPropChanged(IBxRegKey TargetKey, BxEnumRegKeyProp propid);
        void OnSubKeyAdded(IBxRegKey TargetKey, IBxRegKey AddedSubKey);
        void OnSubKeyRemoved(IBxRegKey TargetKey, IBxRegKey RemovedSubKey);
        void OnValueAdded(IBxRegKey TargetKey, IBxRegValue AddedValue);
        void OnValueRemoved(IBxRegKey TargetKey, IBxRegValue RemovedValue);
        void OnRemoved(IBxRegKey TargetKey);
    }

    public interface IBxRegValueEvents
    {
        void OnSubscribed(IBxRegValue TargetValue, uint Cookie);
        void OnUnsubscribed(IBxRegValue TargetValue, uint Cookie);
        void OnPropChanged(IBxRegValue TargetValue, BxEnumRegValueProp propid);
        void OnRemoved(IBxRegValue TargetValue);
    }
}
