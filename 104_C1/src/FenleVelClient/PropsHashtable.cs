/*
 * Keeps a small map from integer property keys to values of type T in two parallel arrays, with a
 * bit vector marking which keys are present. Lookups test the bit first and only then scan the key
 * array, and each insert or delete rebuilds both arrays one element larger or smaller.
 * Serialization through IC1NativeSerializable writes the flag vector and the key array under two
 * property ids, and deserialization reads properties by id until the reader reports no more.
 */
using System;
using System.Drawing.Printing;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	abstract class PropsHashtable<T> : IC1NativeSerializable
	{
		/// <summary>
		/// One bit per key marks presence; SetPropValue and DeletePropValue keep it in step with
		/// the key array.
		/// </summary>
		BitVector128 flags;
		/// <summary>
		/// keys[i] pairs with values[i]; both are null when the map is empty.
		/// </summary>
		int[] keys;
		T[] values;

		#region IC1NativeSerializable Members

		/// <summary>
		/// True when any flag is set or either array has elements.
		/// </summary>
		internal virtual bool ShouldSerialize()
		{
			if (flags.ShouldSerialize())
				return true;

			if (keys == null || keys.Length == 0)
			{
				if (values == null || values.Length == 0)
					return false;
			}

			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		const int c_pidFlags = c_pidFirst;
		const int c_pidValues = c_pidFirst + 1;

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			if (flags.ShouldSerialize())
				writer.WriteStructProp<BitVector128>(c_pidFlags, flags);
			writer.WriteIntArrayProp(c_pidValues, keys);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			// Ids not matched here are ignored, so derived classes handle their own ids by
			// overriding and passing the rest down.
			switch (reader.PropId)
			{
				case c_pidFlags:
					reader.ReadStruct<BitVector128>(ref flags);
					break;
				case c_pidValues:
					keys = reader.ReadIntArray();
					break;
			}
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		#endregion

		internal BitVector128 Flags
		{
			get { return flags; }
			set { flags = value; }
		}

		public void Clear()
		{
			keys = null;
			values = null;
			flags.Clear();
		}

		public int GetPropIndex(int propKey)
		{
			if (keys == null)
				return -1;

			// A clear bit rejects the key without scanning the array.
			if (!flags.IsBitSet(propKey))
				return -1;

			for (int i = 0; i < keys.Length; ++i)
			{
				if (keys[i] == propKey)
					return i;
			}

			return -1;
		}

		public void SetPropValue(int propKey, T value)
		{
			flags.SetBit(propKey, true);

			if (keys == null)
			{
				// The first insert creates one-element arrays.
				keys = new[] { propKey };
				values = new[] { value };
				return;
			}

			int index = GetPropIndex(propKey);
			if (index != -1)
			{
				values[index] = value;
				return;
			}

			// New keys are appended at the end: with keys {3, 7}, setting 5 gives {3, 7, 5}, and
			// the value goes into the same last slot of values.
			var oldKeys = keys;
			keys = new int[keys.Length + 1];
			Array.Copy(oldKeys, keys, oldKeys.Length);
			oldKeys = null;
			keys[keys.Length - 1] = propKey;

			var oldValues = values;
			values = new T[values.Length + 1];
			Array.Copy(oldValues, values, oldValues.Length);
			oldValues = null;
			values[values.Length - 1] = value;
		}

		public virtual void DeletePropValue(int propKey)
		{
			int index = GetPropIndex(propKey);
			if (index == -1)
				return;

			flags.SetBit(propKey, false);

			// Removing the only entry returns to the null state that IsEmpty and Count treat as
			// empty.
			if (keys.Length == 1)
			{
				keys = null;
				values = null;
				return;
			}

			var oldKeys = keys;
			keys = new int[keys.Length - 1];
			// Copies the part before index, then shifts the rest left by one: deleting 7 from {3,
			// 7, 5} (index 1) copies {3}, then {5}, giving {3, 5}.
			Array.Copy(oldKeys, 0, keys, 0, index);
			Array.Copy(oldKeys, index + 1, keys, index, oldKeys.Length - index - 1);
			oldKeys = null;

			var oldValues = values;
			values = new T[values.Length - 1];
			Array.Copy(oldValues, 0, values, 0, index);
			Array.Copy(oldValues, index + 1, values, index, oldValues.Length - index - 1);
			oldValues = null;
		}

		public bool IsEmpty()
		{
			return keys == null || keys.Length == 0;
		}

		public bool IsPropExists(int propKey)
		{
			// Answers from the flags alone, without looking at the key array.
			return flags.IsBitSet(propKey);
		}

		public int Count
		{
			get
			{
				if (keys != null)
					return keys.Length;
				return 0;
			}
		}

		/// <summary>
		/// Returns the live array, not a copy, so changes made through it alter this map; may be
		/// null.
		/// </summary>
		public int[] Keys
		{
			get { return keys; }
			internal set { keys = value; }
		}

		public T[] Values
		{
			get { return values; }
			internal set { values = value; }
		}
	}
}
