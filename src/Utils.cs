using System;
using System.Linq;
using System.Text;

using BxPackerApi;

namespace BelviRio
{
    class Utils
    {
        /// <summary>
        /// Returns the value's data as text: the string types as their string, DWORD and QWORD as
        /// hex with the decimal in brackets, other types as hex bytes. Data that does not fit the
        /// type gives Resource.InvalidRegValue.
        /// </summary>
        public static string RegValueToString(IBxRegValue Value)
        {
            if (!Value.IsValidData)
            {
                return Resource.InvalidRegValue;
            }

            byte[] Data = Value.Data;
            switch (Value.Type)
            {
                case BxEnumRegValueType.ebxREG_SZ:
                case BxEnumRegValueType.ebxREG_EXPAND_SZ:
                    return Encoding.Unicode.GetString(Data).Split('\0')[0];
                case BxEnumRegValueType.ebxREG_MULTI_SZ:
                    return string.Join(" ", Encoding.Unicode.GetString(Data).Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries));
                case BxEnumRegValueType.ebxREG_DWORD:
                    {
                        uint Number = BitConverter.ToUInt32(Data, 0);
                        return string.Format("0x{0:x8} ({0})", Number);
                    }
                case BxEnumRegValueType.ebxREG_QWORD:
                    {
                        ulong Number = BitConverter.ToUInt64(Data, 0);
                        return string.Format("0x{0:x16} ({0})", Number);
                    }
                default:
                    return BytesToString(Data);
            }
        }

        /// <summary>
        /// Returns the bytes in hex, separated by spaces: "0a 1b ff".
        /// </summary>
        public static string BytesToString(byte[] Data)
        {
            return string.Join(" ", Data.Select(b => b.ToString("x2")));
        }
    }
}
