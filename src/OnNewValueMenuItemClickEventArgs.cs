using System;

namespace BelviRio
{
	/// <summary>
	/// Arguments of the RegKeyContextMenu.OnNewValueMenuItemClick event
	/// </summary>
	internal class OnNewValueMenuItemClickEventArgs
	{
		/// <summary>
		/// Set only by the constructor and exposed read-only, so the value type cannot change after
		/// creation.
		/// </summary>
		private BxPackerApi.BxEnumRegValueType _Type;

		/// <summary>
		/// Type of the value
		/// </summary>
		public BxPackerApi.BxEnumRegValueType Type
		{
			get
			{
				return _Type;
			}
		}

		/// <summary>
		/// Creates a new instance of OnNewValueMenuItemClickEventArgs
		/// </summary>
		/// <param name="Type">Type of the value</param>
		public OnNewValueMenuItemClickEventArgs(BxPackerApi.BxEnumRegValueType Type)
		{
			_Type = Type;
		}
	}
}
