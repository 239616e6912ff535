using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelviRio
{
	/// <summary>
	/// Specifies type of the key
	/// </summary>
	public enum RegKeyType
	{
		/// <summary>
		/// Specifies a key from the system
		/// </summary>
		External,

		/// <summary>
		/// Specifies an embedded key
		/// </summary>
		Embedded
	}
	/// <summary>
	/// A somewhat special reg key pane of the properties grid
	/// Transparently works as an interface between this control and the input argument - an instance of key interface
	/// </summary>
	internal class RegKeyProperties : BxPackerApi.IBxRegKeyEvents, INotifyPropertyChanged, IDisposable
	{
		internal const string _GeneralCategory = "General";

		private BxPackerApi.IBxRegKey _Key;

		/// <summary>
		/// Cookie returned by AddListener. Dispose hands it back to RemoveListener to end this
		/// subscription.
		/// </summary>
		private uint _ListenerCookie = 0;

		/// <summary>
		/// Creates a new instance of RegKeyProperties
		/// </summary>
		/// <param name="Key">A key object which contains all the data for the properties grid</param>
		public RegKeyProperties(BxPackerApi.IBxRegKey Key)
		{
			// Subscribing here means OnPropChanged refreshes the grid for as long as this instance
			// stays registered with the key, until Dispose.
			_Key = Key;
			//
			// Subscribe a new listener for updates
			//
			_ListenerCookie = _Key.AddListener(this);
		}

		/// <summary>
		/// Ends the subscription when the pane is dropped: the key holds this instance till then,
		/// so the finalizer alone never runs
		/// </summary>
		public void Dispose()
		{
			_Key.RemoveListener(_ListenerCookie);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Finalizes the instance of the class
		/// </summary>
		~RegKeyProperties()
		{
			// Only reached once the key no longer holds this instance.
			// Exceptions are discarded because one escaping a finalizer would end the process.
			try
			{
				_Key.RemoveListener(_ListenerCookie);
			}
			catch(Exception)
			{
			}
		}

		#region Property Changed stuff
		/// <summary>
		/// Implements indirect form of binding notification support
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// A shortcut of PropertyChanged event call
		/// </summary>
		private void NotifyPropertyChanged()
		{
			if (PropertyChanged != null)
			{
				// An empty property name tells binding consumers that every property may have
				// changed, so all of them are re-read.
				PropertyChanged(this, new PropertyChangedEventArgs(""));
			}
		}
		#endregion

		#region Reg Key properties
		/// <summary>
		/// Gets/sets predefined key name
		/// </summary>
		[DisplayName("Name")]
		[Category(_GeneralCategory)]
		[Description("Key name")]
		public string Name
		{
			get
			{
				return _Key.Name;
			}
			set
			{
				// Predefined keys keep their name. The new value is dropped and an error box is
				// shown instead of throwing to the grid.
				if (_Key.IsPredefinedKey)
				{
					System.Windows.Forms.MessageBox.Show(Resource.CantChangeNameOfPredefinedKey, Resource.Error);
				}
				else
				{
					_Key.put_Name(value);
				}
			}
		}

		/// <summary>
		/// Gets full path of a selected key
		/// </summary>
		[DisplayName("Path")]
		[Category(_GeneralCategory)]
		[Description("Key full path")]
		public string FullPath
		{
			get
			{
				return _Key.FullPath;
			}
		}

		/// <summary>
		/// Specifies whether the key is embedded or it's a real key
		/// </summary>
		[DisplayName("Type")]
		[Category(_GeneralCategory)]
		[Description("Defines whether the key data is embedded into packed exe, or it's a real key")]
		public RegKeyType RegKeyType
		{
			get
			{
				// Virtual maps to Embedded and non-virtual to External. The setter below applies
				// the reverse mapping.
				return (_Key.IsVirtual) ? (RegKeyType.Embedded) : (RegKeyType.External);
			}
			set
			{
				// A failure is shown as a message rather than reaching the property grid. The
				// getter then keeps reporting whatever state the key actually holds.
				try
				{
					_Key.put_IsVirtual((RegKeyType.Embedded == value));
				}
				catch (Exception Ex)
				{
					MessageBox.Show(Ex.Message);
				}
			}
		}

		/// <summary>
		/// Specifies whether the key is marked as virtually deleted
		/// Virtually deleted key means that if the app requests it (the key), the Box Engine always returns "key not found"
		/// </summary>
		[DisplayName("Virtually Deleted")]
		[Category(_GeneralCategory)]
		[Description("If a key is marked as virtually deleted, then the application will not see it")]
		public bool VirtuallyDeleted
		{
			get
			{
				return _Key.IsVirtuallyDeleted;
			}
			set
			{
				_Key.put_IsVirtuallyDeleted(value);
			}
		}

		#endregion

		#region IBxRegKeyEvents Implementation
		/// <summary>
		/// Occurs when the listener is subscribed
		/// </summary>
		/// <param name="TargetKey">The key, a listener is subscribed to</param>
		/// <param name="Cookie">A cookie identifying the subscription</param>
		public void OnSubscribed(BxPackerApi.IBxRegKey TargetKey, uint Cookie)
		{
			// Empty
		}

		/// <summary>
		/// Occurs when the listener is unsubscribed
		/// </summary>
		/// <param name="TargetKey">The key, a listener is subscribed to</param>
		/// <param name="Cookie">A cookie identifying the subscription</param>
		public void OnUnsubscribed(BxPackerApi.IBxRegKey TargetKey, uint Cookie)
		{
			// Empty
		}

		/// <summary>
		/// Occurs when some of the key's properties are changed
		/// </summary>
		/// <param name="TargetKey">The target key</param>
		/// <param name="propid">Id of the property which has been changed</param>
		public void OnPropChanged(BxPackerApi.IBxRegKey TargetKey, BxPackerApi.BxEnumRegKeyProp propid)
		{
			// Any change, whatever its propid, refreshes the whole pane through a single
			// all-properties notification.
			NotifyPropertyChanged();
		}

		/// <summary>
		/// Occurs when a sub key added to the base key
		/// </summary>
		/// <param name="TargetKey">The base key</param>
		/// <param name="AddedSubKey">The sub key that was added</param>
		public void OnSubKeyAdded(BxPackerApi.IBxRegKey TargetKey, BxPackerApi.IBxRegKey AddedSubKey)
		{
			// Empty
		}

		/// <summary>
		/// Occurs when a sub key removed from the base key
		/// </summary>
		/// <param name="TargetKey">The base key</param>
		/// <param name="RemovedSubKey">The sub key that was removed</param>
		public void OnSubKeyRemoved(BxPackerApi.IBxRegKey TargetKey, BxPackerApi.IBxRegKey RemovedSubKey)
		{
			// Empty
		}

		/// <summary>
		/// Occurs when the key is removed
		/// </summary>
		/// <param name="TargetKey">The key that was removed</param>
		public void OnRemoved(BxPackerApi.IBxRegKey TargetKey)
		{
			// Empty
		}

		/// <summary>
		/// Occurs when a value added to the base key
		/// </summary>
		/// <param name="TargetKey">The base key</param>
		/// <param name="pRegValue">The value that was added</param>
		public void OnValueAdded(BxPackerApi.IBxRegKey TargetKey, BxPackerApi.IBxRegValue pRegValue)
		{
			// Empty
		}

		/// <summary>
		/// Occurs when a value removed from the base key
		/// </summary>
		/// <param name="TargetKey">The base key</param>
		/// <param name="pRegValue">The value that was removed</param>
		public void OnValueRemoved(BxPackerApi.IBxRegKey TargetKey, BxPackerApi.IBxRegValue pRegValue)
		{
			// Empty
		}
		#endregion
	}
}
