using System;
using System.Collections;

namespace BelviRio
{
	/// <summary>
	/// Represents set of helper routines for Registry abstraction in Packer
	/// </summary>
	public class RegUtils
	{
		private static Hashtable _BxEnumRegValueTypeDisplayNames;

		/// <summary>
		/// Static constructor
		/// Initializes _BxEnumRegValueTypeDisplayNames array by valid type names
		/// </summary>
		static RegUtils()
		{
			// Only these six types have display names. GetDisplayName falls back to the numeric
			// value for any other type.
			_BxEnumRegValueTypeDisplayNames = new Hashtable();
			_BxEnumRegValueTypeDisplayNames.Add(BxPackerApi.BxEnumRegValueType.ebxREG_SZ, "REG_SZ");
			_BxEnumRegValueTypeDisplayNames.Add(BxPackerApi.BxEnumRegValueType.ebxREG_EXPAND_SZ, "REG_EXPAND_SZ");
			_BxEnumRegValueTypeDisplayNames.Add(BxPackerApi.BxEnumRegValueType.ebxREG_BINARY, "REG_BINARY");
			_BxEnumRegValueTypeDisplayNames.Add(BxPackerApi.BxEnumRegValueType.ebxREG_DWORD, "REG_DWORD");
			_BxEnumRegValueTypeDisplayNames.Add(BxPackerApi.BxEnumRegValueType.ebxREG_MULTI_SZ, "REG_MULTI_SZ");
			_BxEnumRegValueTypeDisplayNames.Add(BxPackerApi.BxEnumRegValueType.ebxREG_QWORD, "REG_QWORD");
		}

		/// <summary>
		/// Returns a string name of the value type
		/// </summary>
		/// <param name="BxEnumRegValueType">Type of the reg value</param>
		/// <returns>Name of the type</returns>
		public static string GetDisplayName(BxPackerApi.BxEnumRegValueType BxEnumRegValueType)
		{
			if (_BxEnumRegValueTypeDisplayNames.Contains(BxEnumRegValueType))
			{
				return (string)_BxEnumRegValueTypeDisplayNames[BxEnumRegValueType];
			}

			// A type without an entry is shown as its underlying number, for example a value of 42
			// returns "42".
			return ((int)(BxEnumRegValueType)).ToString();
		}
	}
}
