namespace C1.DataEngine
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using static C1.DataEngine.Metadata;
	using System.Globalization;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Represents a string column.
	/// </summary>
	internal partial class StringColumn : ColumnImpl
    {
		/// <summary>
		/// Parses OperationProperties such as "caseSensitive: true, culture: en-US". Group 1 is the
		/// flag and group 2 is the rest of the string, used whole as a culture name.
		/// </summary>
#if REPEATED_MEMBER
		static Regex regex = new Regex(@"caseSensitive: (true|false),\sculture:\s(.*)", RegexOptions.IgnoreCase);
#endif
        /// <summary>
        /// Initializes a new instance of the StringColumn class.
        /// </summary>
        /// <param name="column">The column info object.</param>
#if REPEATED_MEMBER
        public StringColumn(ColumnInfo column)
            : base(column)
        {
			// Defaults give a non-unique, case-insensitive column that uses the invariant culture.
			// Properties parsed below may override the last two.
			_offsets = null;
            _dict = new Dictionary<string, long>();
			_unique = false;
			_caseSensitive = false;
			_culture = CultureInfo.InvariantCulture;
			_unique = Info.Operation == "UniqueString";
			// The offsets column is looked up under this column's operation name, keyed by its
			// full name. Entry i holds the end position, in chars, of string i in the character
			// data.
			ColumnInfo offsetsInfo = Meta.GetColumnInfo(Info.Operation, new string[] { column.FullName });
			_offsets = ColumnImpl.Get(offsetsInfo);
			if (!string.IsNullOrEmpty(Info.OperationProperties))
			{
				// A malformed flag or an unknown culture name throws. The exception is swallowed,
				// so whatever values were set before the throw stay in place.
				try
				{
					var match = regex.Match(Info.OperationProperties);
					if (match.Success && match.Groups.Count == 3 && match.Groups[1].Success && match.Groups[2].Success)
					{
						_caseSensitive = bool.Parse(match.Groups[1].Value);
						_culture = new CultureInfo(match.Groups[2].Value);
					}
				}
				catch { }
			}
        }
#endif

		/// <summary>
		/// Builds the value-to-index map lazily, and only for unique columns. An empty map is taken
		/// to mean "not built yet". A column with no rows therefore scans again on every call,
		/// which is harmless because the scan covers nothing.
		/// </summary>
#if REPEATED_MEMBER
		void InitDictionary()
		{
			if (_unique && _dict.Keys.Count == 0)
			{
				BeginRead();
				for (long i = 0; i < _offsets.Count; i++)
				{
					string value;
					Read(i, out value);
					// Keys are upper-cased in the column culture when matching is
					// case-insensitive. Find and Write must apply the same folding, or lookups
					// miss.
					if (!_caseSensitive)
						value = _culture.TextInfo.ToUpper(value);
					// If folded values collide, the later index overwrites the earlier one.
					_dict[value] = i;
				}
				EndRead();
			}
		}
#endif

		bool _unique;

#if REPEATED_MEMBER
		public bool Unique
		{
			get
			{
				return _unique;
			}
		}
#endif

#if REPEATED_MEMBER
		bool _caseSensitive;
#endif
#if REPEATED_MEMBER
		public bool CaseSensitive
		{
			get
			{
				return _caseSensitive;
			}
		}
#endif


#if REPEATED_MEMBER
		CultureInfo _culture;
#endif
#if REPEATED_MEMBER
		public CultureInfo Culture
		{
			get
			{
				return _culture;
			}
		}
#endif

		/// <summary>
		/// Returns the index of the first stored string equal to value, or -1 if there is none.
		/// Unique columns answer from the map. Other columns run a linear scan over the offsets.
		/// </summary>
#if REPEATED_MEMBER
		public unsafe long Find(string value)
		{
			if (_unique)
			{
				InitDictionary();
				if (!_caseSensitive)
					value = _culture.TextInfo.ToUpper(value);
				return _dict.ContainsKey(value) ? _dict[value] : -1;
			}
			else
			{
				var length = value.Length;
				BeginRead();
				long pos = 0;
				// Case-insensitive matching compares each char against both the upper and the
				// lower form in the column culture. This is done per char, not over the whole
				// string.
				var v1 = _caseSensitive ? null : _culture.TextInfo.ToUpper(value);
				var v2 = _caseSensitive ? null : _culture.TextInfo.ToLower(value);
				var start = (long*)_offsets.PtrRead;
				// The loop ends at start + Count * 8 bytes, so it walks every offset entry.
				for (var offsets = (long*)start; offsets < (long*)((long)start + _offsets.Count * 8); offsets++)
				{
					{
						// Only strings whose length equals value's length are compared. Entry end
						// minus the previous end gives that length. For example, offsets {3, 8}
						// mean string 1 spans chars 3 to 7, five chars long.
						if (*offsets - pos == length)
						{
							char* d = (char*)((long)PtrRead + pos * 2);
							bool equals = true;
							if (_caseSensitive)
							{
								for (int i = 0; i < length; i++)
									if (d[i] != value[i]) { equals = false; break; }
							}
							else
							{
								for (int i = 0; i < length; i++)
									if (d[i] != v2[i] && d[i] != v1[i]) { equals = false; break; }
							}
							if (equals)
							{
								// Returns straight from inside the loop, so EndRead is not called
								// on this path.
								return offsets - start;
							}
						}
						// The current end becomes the start of the next string.
						pos = *offsets;
					}
				}
				EndRead();
				return -1;
			}
		}
#endif

#if REPEATED_MEMBER
		public override void Close()
		{
			lock (this)
			{
				base.Close();
				if (_offsets != null)
					_offsets.Close();
			}
		}
#endif

#if REPEATED_MEMBER
		public override void Resize(long capacity)
		{
			lock (this)
			{
				base.Resize(capacity);
				if (_offsets != null)
					_offsets.Resize(capacity);
			}
		}
#endif

#if REPEATED_MEMBER
		public override string Read(long offset, out string value)
		{
			// The index ~0 (that is, -1) reads back as a null string.
			if (offset == ~0)
			{
				value = null;
				return value;
			}

			long e;
			e = _offsets.Read(offset, out e);
			long s;
			// String i starts where string i-1 ended. String 0 starts at 0.
			s = offset == 0 ? 0 : _offsets.Read(offset - 1, out s);
			int p = (int)(e - s);
			char[] c = new char[p];
			ReadArray(s, c, p);
			value = new string(c);
			return value;
		}
#endif

		/// <summary>
		/// Bulk read of count consecutive strings from index offset. The code indexes raw pointers
		/// directly, so it assumes the column is open for reading.
		/// </summary>
#if REPEATED_MEMBER
		public unsafe override void ReadArray(long offset, string[] buf, int count)
		{
			long* o = (long*)((long)_offsets.PtrRead + offset * 8);
			long s = (offset == 0) ? 0 : *(o - 1);
			char* d = (char*)PtrRead;
			for (int i = 0; i < count; i++, o++)
			{
				int n = (int)(*o - s);
				buf[i] = new string(d + s, 0, n);
				// Each string's start is the running sum of the lengths before it, which equals
				// the previous offset entry.
				s += n;
			}
		}
#endif

		/// <summary>
		/// Reads the strings whose indexes come from filterOids, starting at position offset in
		/// that list. Entries equal to the filter's null value give null when it allows nulls.
		/// </summary>
#if REPEATED_MEMBER
		public unsafe override void ReadArray(ColumnImpl filterOids, long offset, string[] buf, int count)
		{
			if (filterOids == null)
			{
				ReadArray(offset, buf, count);
			}
			else
			{
				bool allowNull = filterOids.AllowNull;
				long nullValue = filterOids.NullValue.longValue;
				long* ptr = (long*)((long)filterOids.PtrRead + offset * 8);
				char* str = (char*)PtrRead;
				for (int i = 0; i < count; i++, ptr++)
				{
					if (allowNull && nullValue == *ptr)
						buf[i] = null;
					else
					{
						long* o = (long*)((long)_offsets.PtrRead + *ptr * 8);
						long s = (*ptr == 0) ? 0 : *(o- 1);
						buf[i] = new string(str + s, 0, (int)(*o - s));
					}
				}
			}
		}
#endif

		/// <summary>
		/// The offset argument is ignored. New strings always go at the end. A unique column
		/// returns the existing index for a value it already holds, comparing after case folding.
		/// </summary>
#if REPEATED_MEMBER
		public override long Write(long offset, string value)
		{
			var v = _caseSensitive ? value : _culture.TextInfo.ToUpper(value);
			if (_unique && _dict.ContainsKey(v))
				return _dict[v];
			else
			{
				offset = _offsets.Count;
				var chars = value.ToCharArray();
				long o;
				// The new string's chars start at the previous entry's end, or at 0 when the
				// column is empty.
				o = offset > 0 ? _offsets.Read(offset - 1, out o) : 0;
				long nextOffset = o + chars.Length;
				// The offset entry is written before the chars are.
				_offsets.Write(offset, nextOffset);
				WriteArray(o, chars, chars.Length);
				if (_unique)
					_dict[v] = offset;
				return offset;
			}
		}
#endif

		/// <summary>
		/// Writes count strings starting at index offset. Each char run follows the previous
		/// entry's end, and the offsets are updated through the raw pointer.
		/// </summary>
#if REPEATED_MEMBER
		public unsafe override void WriteArray(long offset, string[] buf, int count)
		{
			long* offsets = (long*)((long)_offsets.PtrRead + offset * 8);
			long pos = (offset == 0) ? 0 : *(offsets - 1);
			long c;
			for (int i = 0; i < count; i++, offsets++)
			{
				var data = buf[i].ToCharArray();
				WriteArray(pos, data, data.Length);
				pos += data.Length;
				*offsets = pos;
			}
			// Count is raised to the new total when the write extends past the old count.
			c = offset + count;
			if (c > _offsets.Count)
				_offsets.Count = c;
		}
#endif

#if REPEATED_MEMBER
		public override void BeginWrite()
		{
			base.BeginWrite();
			if (_offsets != null)
				_offsets.BeginWrite();
			// The uniqueness map is built before any Write, so values already stored are
			// deduplicated as well.
			InitDictionary();
		}
#endif

#if REPEATED_MEMBER
		public override void EndWrite()
		{
			base.EndWrite();
			if (_offsets != null)
				_offsets.EndWrite();
		}
#endif

#if REPEATED_MEMBER
		public override void BeginRead()
		{
			base.BeginRead();
			if (_offsets != null)
				_offsets.BeginRead();
		}
#endif

#if REPEATED_MEMBER
		public override void EndRead()
		{
			base.EndRead();
			if (_offsets != null)
				_offsets.EndRead();
		}
#endif
		/// <summary>
		/// Materialises a new string column holding this column's values, taken in the order of the
		/// row indexes in oids. The work runs in chunks of 100000.
		/// </summary>
#if REPEATED_MEMBER
		public ColumnImpl GetFilteredColumn(ColumnImpl oids, string resultName)
		{
			var resultCol = ColumnImpl.Get(oids.Meta, resultName, DisplayType, base.Capacity, this) as StringColumn;
			oids.BeginRead();
			BeginRead();
			resultCol.BeginWrite();
			long offset = 0;
			long[] buf = new long[100000];
			string[] valBuf = new string[100000];
			while (offset < oids.Count)
			{

				int count = (int)Math.Min(100000, oids.Count - offset);
				oids.ReadArray(offset, buf, count);
				for (int i = 0; i < count; i++)
					Read(buf[i], out valBuf[i]);
				resultCol.WriteArray(offset, valBuf, count);
				offset += count;
			}
			resultCol.EndWrite();
			EndRead();
			oids.EndRead();
			return resultCol;
		}
#endif

#if REPEATED_MEMBER
		public virtual void CopyTo(StringColumn dst, long offsetFrom, long offsetTo, long count)
		{
			// The copy is clamped so it never reads past the end of this column.
			count = Math.Min(count, Count - offsetFrom);
			BeginRead();
			dst.BeginWrite();
			string[] buf = new string[100000];
			long offs = 0;
			while (offs < count)
			{
				int n = (int)Math.Min(100000, count - offs);
				ReadArray(offsetFrom + offs, buf, n);
				dst.WriteArray(offsetTo + offs, buf, n);
				offs += n;
			}
			dst.EndWrite();
			EndRead();
		}
#endif
	}
}
