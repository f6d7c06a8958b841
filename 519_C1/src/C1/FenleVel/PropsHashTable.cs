using System;
using System.ComponentModel;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
	/// <summary>
	/// PropsHashTable class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class PropsHashtable<T> : IC1NativeSerializable
	{
		#region Internal Fields

		// flags indicating prop is defined
		private PropFlags _flags;
		// array of the prop IDs
		private int[] _keys;
		// values for the prop IDs
		private T[] _values;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int FlagsTag = 1;

		const int FieldFlags		= 1;		// PropFlags
		const int FieldKeys			= 2;		// int[]

		#endregion

		#region overrides

		/// <summary>
		/// Return true if some data serialized.
		/// </summary>
		internal virtual bool ShouldSerializeProps()
		{
			// Serialization is needed if flags are set or if either array is non-empty.
			if (!_flags.ShouldSerialize())
			{
				// no flags nor keys.
				return (_keys != null) && (_keys.Length > 0) || (_values != null) && (_values.Length > 0);
			}
			else
				return true; // flags.
		}

		internal virtual void NS_Serialize(NativeWriter ns)
		{
			if (_flags.ShouldSerialize())
				ns.Write(FieldFlags, _flags);
			// Only keys are written here; values, if any, are left to subclasses that override
			// this.
			ns.Write(FieldKeys, _keys);
		}

		internal virtual void NS_Deserialize(NativeReader ds)
		{
			while (ds.NextProp())
				NS_DeserializeProp(ds);
		}

		internal virtual void NS_DeserializeProp(NativeReader ds)
		{
			switch (ds.PropId)
			{
				case FieldFlags:
					ds.Read(ref _flags);
					break;
				case FieldKeys:
					_keys = ds.ReadInt32Array();
					break;
			}
		}

		#endregion

		#region Internal Methods

		internal PropFlags Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Removes the all properties from this collection.
		/// </summary>
		public void Clear()
		{
			_keys = null;
			_values = null;
			_flags.Clear();
		}

		/// <summary>
		/// Finds the index of the prop with specified ID.
		/// </summary>
		/// <param name="propKey">The prop id.</param>
		/// <returns>The prop index or -1 if not found.</returns>
		public int GetPropIndex(int propKey)
		{
			if (_keys == null)
				return -1;

			// The flags act as a quick filter, so a key whose flag is unset is never found even if
			// it is in _keys.
			if (!_flags.GetPropDefined(propKey))
				return -1;
			for (int i = 0; i < _keys.Length; i++)
				if (_keys[i] == propKey)
					return i;
			return -1;
		}

		/// <summary>
		/// Sets the prop value in this collection.
		/// </summary>
		/// <param name="propKey">The prop id.</param>
		/// <param name="value">The prop value.</param>
		public void SetPropValue(int propKey, T value)
		{
			// The flag is set before lookup so that GetPropIndex can find an existing key.
			_flags.SetPropDefined(propKey, true);

			if (_keys == null) // First property
			{
				_keys = new int[] { propKey };
				_values = new T[] { value };
			}
			else
			{
				int index = GetPropIndex(propKey);
				if (index != -1) // replace existing
				{
					_values[index] = value;
				}
				else
				{
					// Resize the collections
					int[] oldKeys = _keys;
					// The arrays grow by one on each new key, which is O(n) per add; _keys and
					// _values must stay the same length and in the same order.
					_keys = new int[_keys.Length + 1];
					System.Array.Copy(oldKeys, _keys, oldKeys.Length);
					oldKeys = null;
					_keys[_keys.Length - 1] = propKey;

					T[] oldValues = _values;
					_values = new T[_values.Length + 1];
					System.Array.Copy(oldValues, _values, oldValues.Length);
					oldValues = null;
					_values[_values.Length - 1] = value;
				}
			}
		}

		/// <summary>
		/// Removes the prop with specified ID from this collection.
		/// </summary>
		/// <param name="propKey">The prop id.</param>
		public virtual void DeletePropValue(int propKey)
		{
			int index = GetPropIndex(propKey);
			if (index == -1)
				return;
			// The flag is cleared before the arrays shrink. Removing the last key resets both
			// arrays to null, the empty state.
			_flags.SetPropDefined(propKey, false);
			if (_keys.Length == 1)
			{
				_keys = null;
				_values = null;
			}
			else
			{
				// Remove the element at index from both arrays.
				int[] oldKeys = _keys;
				_keys = new int[_keys.Length - 1];
				// The elements before index are copied, then the elements after it are shifted
				// left by one.
				System.Array.Copy(oldKeys, 0, _keys, 0, index);
				System.Array.Copy(oldKeys, index + 1, _keys, index, oldKeys.Length - index - 1);
				oldKeys = null;

				T[] oldValues = _values;
				_values = new T[_values.Length - 1];
				System.Array.Copy(oldValues, 0, _values, 0, index);
				System.Array.Copy(oldValues, index + 1, _values, index, oldValues.Length - index - 1);
				oldValues = null;
			}
		}

		/// <summary>
		/// Determines whether this collection is empty.
		/// </summary>
		public bool IsEmpty()
		{
			return (_keys == null) || (_keys.Length == 0);
		}

		/// <summary>
		/// Determines whether prop with specified ID exists in this collection.
		/// </summary>
		/// <param name="propKey">The prop id.</param>
		public bool IsPropExists(int propKey)
		{
			// This reads only the flags and does not check the key arrays.
			return _flags.GetPropDefined(propKey);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the number of properties (keys) in this hashtable.
		/// </summary>
		public int Count
		{
			get
			{
				if (_keys != null)
					return _keys.Length;
				return 0;
			}
		}

		/// <summary>
		/// Gets the array of property (key) IDs in this hashtable.
		/// </summary>
		public int[] Keys
		{
			get { return _keys; }
			internal set
			{
				_keys = value;
			}
		}

		/// <summary>
		/// Gets the array of property values in this hashtable.
		/// </summary>
		public T[] Values
		{
			get { return _values; }
			internal set
			{
				_values = value;
			}
		}
		#endregion

		#region IC1NativeSerializable Members

		void IC1NativeSerializable.Serialize(NativeWriter ns)
		{
			NS_Serialize(ns);
		}

		void IC1NativeSerializable.Deserialize(NativeReader ds)
		{
			NS_Deserialize(ds);
		}

		#endregion
	}
}
