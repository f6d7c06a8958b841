/*
 * Small property store that maps integer keys to values through two parallel arrays, Keys and
 * Values, plus a 96-bit mask (three 32-bit blocks) marking which keys are present. Lookups test
 * the bit first and search the key array only when it is set, so keys must lie in 0 to 95. The
 * arrays grow and shrink by one element per change.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class PropsHashTable<T>
	{
		private const int c_BitsPerBlock = 32;
		private const int c_MaxSize = c_BitsPerBlock * 3;

		private uint[] _flags = null;
		private int[] _keys = null;
		private T[] _values = null;

		private bool GetBit(int index)
		{
			if (_flags == null)
				return false;
			return (_flags[index / c_BitsPerBlock] & (1 << (index % c_BitsPerBlock))) != 0;
		}

		/// <summary>
		/// The mask is created on the first bit that is set; clearing a bit while there is no mask
		/// does nothing.
		/// </summary>
		private void SetBit(int index, bool value)
		{
			if (value)
			{
				if (_flags == null)
					_flags = new uint[c_MaxSize / c_BitsPerBlock];
				_flags[index / c_BitsPerBlock] |= (uint)1 << (index % c_BitsPerBlock);
			}
			else
			{
				if (_flags == null)
					return;
				_flags[index / c_BitsPerBlock] &= ~((uint)1 << (index % c_BitsPerBlock));
			}
		}

		public void Clear()
		{
			_flags = null;
			_keys = null;
			_values = null;
		}

		public int GetPropIndex(int propKey)
		{
			if (_keys == null)
				return -1;
			int index;
			if (GetBit(propKey) && Utils.FastFind(_keys, propKey, out index))
				return index;
			return -1;
		}

		/// <summary>
		/// A new key goes at the index FastFind reports. For example, with keys {3, 10} and a
		/// reported index of 1, key 3 is copied before it, the new key lands at 1, and 10 moves to
		/// slot 2.
		/// </summary>
		public void SetPropValue(int propKey, T value)
		{
			SetBit(propKey, true);
			int index;
			if (_keys == null)
			{
				_keys = new int[] { propKey };
				_values = new T[] { value };
			}
			else if (Utils.FastFind(_keys, propKey, out index))
			{
				_values[index] = value;
			}
			else
			{
				// keys and vals
				var keys = _keys;
				var vals = _values;

				// grow 
				_keys = new int[_keys.Length + 1];
				_values = new T[_values.Length + 1];

				// copy before
				if (index > 0)
				{
					System.Array.Copy(keys, _keys, index);
					System.Array.Copy(vals, _values, index);
				}

				// copy new
				_keys[index] = propKey;
				_values[index] = value;

				// copy after
				if (index < _keys.Length - 1)
				{
					System.Array.Copy(keys, index, _keys, index + 1, keys.Length - index);
					System.Array.Copy(vals, index, _values, index + 1, vals.Length - index);
				}
			}
		}

		public virtual void DeletePropValue(int propKey)
		{
			var index = GetPropIndex(propKey);
			if (index == -1)
				return;

			// Removing the last key nulls all three arrays, which returns the table to its initial
			// empty state.
			if (_keys.Length == 1)
			{
				_flags = null;
				_keys = null;
				_values = null;
				return;
			}

			SetBit(propKey, false);

			// keys and vals
			var keys = _keys;
			var vals = _values;

			// shrink 
			_keys = new int[_keys.Length - 1];
			_values = new T[_values.Length - 1];

			// copy before
			if (index > 0)
			{
				System.Array.Copy(keys, _keys, index);
				System.Array.Copy(vals, _values, index);
			}

			// copy after
			if (index < _keys.Length)
			{
				System.Array.Copy(keys, index + 1, _keys, index, keys.Length - index - 1);
				System.Array.Copy(vals, index + 1, _values, index, vals.Length - index - 1);
			}
		}

		public bool IsEmpty()
		{
			if (_keys != null)
				return _keys.Length == 0;
			return true;
		}

		/// <summary>
		/// Answers from the mask alone, without searching the keys.
		/// </summary>
		public bool IsPropExists(int propKey)
		{
			return GetBit(propKey);
		}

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
		/// The internal setters replace the arrays directly; callers must keep each key's bit set
		/// and keep Values as long as Keys.
		/// </summary>
		public uint[] Flags
		{
			get { return _flags; }
			internal set { _flags = value; }
		}

		public int[] Keys
		{
			get { return _keys; }
			internal set { _keys = value; }
		}

		public T[] Values
		{
			get { return _values; }
			internal set { _values = value; }
		}
	}
}
