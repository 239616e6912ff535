// Stand-in for the packer engine's COM API (BxPackerApi), which cannot be had here: its enums.
namespace BxPackerApi
{
    /// <summary>
    /// Value types, numbered as the Windows registry numbers them.
    /// </summary>
    public enum BxEnumRegValueType
    {
        ebxREG_SZ = 1,
        ebxREG_EXPAND_SZ = 2,
        ebxREG_BINARY = 3,
        ebxREG_DWORD = 4,
        ebxREG_MULTI_SZ = 7,
        ebxREG_QWORD = 11
    }

    public enum BxEnumRegKeyProp
    {
        Name,
        IsVirtual,
        IsVirtuallyDeleted
    }

    public enum BxEnumRegValueProp
    {
        Name,
        Data,
        Virtual,
        VirtuallyDeleted
    }

    public enum BxEnumSortOrder
    {
        BxSO_Asc
    }
}
