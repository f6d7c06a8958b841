using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;
using System.Globalization;
using System.Runtime.InteropServices;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents string column. Uses data and offsets columns to store strings.
	/// </summary>
	internal class StringColumn : Column
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StringColumn"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="displayType">Type of the display.</param>
		/// <param name="table">The table.</param>
		/// <param name="capacity">The capacity.</param>
		/// <param name="unique">true value enables indexing.</param>
		/// <param name="caseSensitive">true value enables case-sensitive string comparison.</param>
		/// <param name="culture">Culture.</param>
		public StringColumn(string name, Type displayType, string table, long capacity, bool unique, bool caseSensitive = false, CultureInfo culture = null)
			: base(name, typeof(char), table, capacity)
		{
			// A unique column keeps one stored copy per distinct string; Write returns the
			// existing position instead of appending a duplicate.
			_unique = unique;
			_caseSensitive = caseSensitive;

			if (culture != null)
			{
				_culture = culture;
			}

			Info.Operation = _unique ? "UniqueString" : "String";
			Info.OperationProperties = string.Format("caseSensitive: {0}, culture: {1}", _caseSensitive, _culture.Name);

			// The offsets column is looked up in metadata by operation and column name, so
			// reopening the same column reuses its existing end offsets.
			_offsets = Metadata.Find(Info.Operation, new[] { new ColumnId(name, table).FullName });

			if (_offsets == null)
			{
				// Create a new category offset column on the fly or
				// update the category offset column.
				_offsets = Column.Get(null, typeof(long), table, Capacity);

				// Save the column to metadata if it is new column.
				Metadata.Add(_offsets, Info.Operation, new string[] { FullName });
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StringColumn"/> class.
		/// </summary>
		public StringColumn(Metadata.ColumnInfo column)
			: base(column)
		{
			// Only the operation name is persisted for uniqueness, so it must stay "UniqueString"
			// for a reload to rebuild the dictionary.
			_unique = Info.Operation == "UniqueString";
			var info = Metadata.GetColumnInfo(Info.Operation, new string[] { column.FullName });
			_offsets = Column.Get(info);

			if (!string.IsNullOrEmpty(Info.OperationProperties))
			{
				try
				{
					// The pattern must match the text written by the other constructor; if parsing
					// fails, the defaults (case-insensitive, invariant culture) stay in place.
					var match = regex.Match(Info.OperationProperties);
					if (match.Success && match.Groups.Count == 3 && match.Groups[1].Success && match.Groups[2].Success)
					{
						_caseSensitive = bool.Parse(match.Groups[1].Value);
						_culture = new CultureInfo(match.Groups[2].Value);
					}
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// Captures the boolean and the culture name from "caseSensitive: True, culture: en-US";
		/// IgnoreCase lets the capitalised "True" match.
		/// </summary>
		static Regex regex = new Regex(@"caseSensitive: (true|false),\sculture:\s(.*)", RegexOptions.IgnoreCase);

		/// <summary>
		/// Builds the lookup lazily and only once: an empty dictionary is taken to mean it was
		/// never filled. Keys are upper-cased with the column culture when comparison is
		/// case-insensitive.
		/// </summary>
		void InitDictionary()
		{
			if (_unique && _dict.Keys.Count == 0)
			{
				BeginRead(false);

				for (long i = 0; i < _offsets.Count; i++)
				{
					string s;
					Read(i, out s);
					s = _caseSensitive ? s : s.ToUpper(_culture);

					// If two stored strings fold to the same key, the later position wins.
					_dict[s] = i;
				}

				EndRead(false);
			}
		}

		internal Column _offsets;
		bool _unique;
		Dictionary<string, long> _dict = new Dictionary<string, long>();
		bool _caseSensitive;
		CultureInfo _culture = CultureInfo.InvariantCulture;
		/// <summary>
		/// Gets a value indicating whether column is unique.
		/// </summary>
		public bool Unique
		{
			get { return _unique; }
		}
		/// <summary>
		/// Determines whether string comparisons are case-sensitive.
		/// </summary>
		public bool CaseSensitive
		{
			get { return _caseSensitive; }
		}
		public CultureInfo Culture
		{
			get { return _culture; }
		}

		/// <summary>
		/// Returns the row position of the first match, or -1. Unique columns use the dictionary;
		/// others scan the offsets comparing only strings of equal length.
		/// </summary>
		public unsafe long Find(string value)
		{
			if (_unique)
			{
				InitDictionary();
				value = _caseSensitive ? value : value.ToUpper(_culture);

				return _dict.ContainsKey(value) ? _dict[value] : -1;
			}
			else
			{
				var len = value.Length;

				BeginRead(false);
				long pos = 0;
				var toUpper = _caseSensitive ? null : value.ToUpper(_culture);
				var toLower = _caseSensitive ? null : value.ToLower(_culture);

				var offsetsPtr = (long*)(_offsets.PtrRead);
				for (var ptr = offsetsPtr; (long)ptr < (long)offsetsPtr + _offsets.Count * sizeof(long); ptr++)
				{
					// Each offset is the end of a string, so the length is this end minus the
					// previous end. For ends 3, 5, 9 the lengths are 3, 2, 4.
					if (*ptr - pos == len)
					{
						char* p = (char*)(PtrRead + (pos) * sizeof(char));
						var found = true;

						if (_caseSensitive)
						{
							for (int j = 0; j < len; j++)
							{
								if (p[j] != value[j])
								{
									found = false;
									break;
								}
							}
						}
						else
						{
							for (int j = 0; j < len; j++)
							{
								// Case-insensitive match accepts each char in either its lower or
								// upper form, compared position by position, so folding that
								// changes length is not handled.
								if (p[j] != toLower[j] && p[j] != toUpper[j])
								{
									found = false;
									break;
								}
							}
						}

						if (found)
						{
							// Pointer difference yields the row index, since there is one long per
							// row.
							return ptr - offsetsPtr;
						}
					}

					pos = *ptr;
				}

				EndRead(false);
				return -1;
			}
		}

		/// <summary>
		/// Reads the string at the specified position.
		/// </summary>
		/// <param name="offset">The position.</param>
		/// <param name="value">Out value.</param>
		/// <returns>String at the specified position.</returns>
		public override string Read(long offset, out string value)
		{
			// -1 is the "no row" marker, for example from an outer join, and reads back as an
			// empty string.
			if (offset == -1)
			{
				value = String.Empty;
				return value;
			}

			long len;
			// Offsets hold cumulative end positions; row 0 starts at character 0 and every other
			// row starts at the previous row's end.
			len = _offsets.Read(offset, out len);
			long pos;
			pos = offset == 0 ? 0 : _offsets.Read(offset - 1, out pos);

			int count = (int)(len - pos);
			char[] chars = new char[count];
			ReadArray(pos, chars, count);
			value = new string(chars);

			return value;
		}

		/// <summary>
		/// Reads the array.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <param name="buf">The buf.</param>
		/// <param name="count">The count.</param>
		public override unsafe void ReadArray(long offset, string[] buf, int count)
		{
			// The start of the first string is the end of the row before offset, so a batch can
			// begin mid-column.
			long* start = (long*)(_offsets.PtrRead + offset * sizeof(long));
			long oldStrOffset = offset == 0 ? 0 : *((long*)(start) - 1);

			char* p = (char*)PtrRead;
			for (int i = 0; i < count;)
			{
				int tmp = (int)(*start - oldStrOffset);
				buf[i] = new string((char*)(p + oldStrOffset), 0, tmp);

				oldStrOffset = oldStrOffset + tmp;
				i++;
				start++;
			}
		}

		/// <summary>
		/// Reads the array using another filtering column (oids).
		/// </summary>
		/// <param name="filterOids">The filtering column (source positions).</param>
		/// <param name="offset">The offset in filterOids.</param>
		/// <param name="buf">The buffer.</param>
		/// <param name="count">The amount of items to read.</param>
		public unsafe override void ReadArray(Column filterOids, long offset, string[] buf, int count)
		{
			if (filterOids == null)
			{
				ReadArray(offset, buf, count);
				return;
			}

			long* oidsPtr = (long*)(filterOids.PtrRead + offset * sizeof(long));
			char* charsPtr = (char*)PtrRead;

			for (int i = 0; i < count; i++)
			{
				// A -1 oid yields an empty string, matching Read.
				if (*oidsPtr == -1)
				{
					buf[i] = String.Empty;
					oidsPtr++;
					continue;
				}

				long* start = (long*)(_offsets.PtrRead + (*oidsPtr) * sizeof(long));
				var tmpOffset = *oidsPtr == 0 ? 0 : *((long*)(start) - 1);
				oidsPtr++;

				buf[i] = new string((char*)(charsPtr + tmpOffset), 0, (int)(*start - tmpOffset));
			}
		}

		/// <summary>
		/// Writes the string at the specified position.
		/// </summary>
		/// <param name="offset">The position.</param>
		/// <param name="value">The value.</param>
		public override long Write(long offset, string value)
		{
			// Strings are always appended; the offset argument is ignored and the new row index is
			// returned.
			var val = _caseSensitive ? value : value.ToUpper(_culture);
			if (_unique && _dict.ContainsKey(val))
				return _dict[val];

			offset = _offsets.Count;

			char[] s = value.ToCharArray();

			long preLen;
			// The new string starts where the last one ended. For example, after "ab" and "cde"
			// the ends are 2 and 5, so writing "xy" stores end 7 at row 2.
			preLen = (offset > 0) ? _offsets.Read(offset - 1, out preLen) : 0;
			long currLen = preLen + s.Length;
			_offsets.Write(offset, currLen);
			WriteArray(preLen, s, s.Length);

			if (_unique)
			{
				_dict[val] = offset;
			}

			return offset;
		}

		/// <summary>
		/// Writes the array.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <param name="buf">The buffer.</param>
		/// <param name="count">The count.</param>
		public override unsafe void WriteArray(long offset, string[] buf, int count)
		{
			// Rewrites ends in place from offset onwards, continuing from the previous row's end,
			// so rows must be written in order.
			long* start = (long*)(_offsets.PtrRead + offset * sizeof(long));
			long oldStrOffset = offset == 0 ? 0 : *((long*)(start) - 1);

			for (int i = 0; i < count;)
			{
				char[] s = buf[i].ToCharArray();
				WriteArray(oldStrOffset, s, s.Length);
				oldStrOffset = oldStrOffset + s.Length;
				*start = oldStrOffset;
				i++;
				start++;
			}

			var oldLen = offset + count - this._offsets.Count;
			if (oldLen > 0)
			{
				_offsets.Count = offset + count;
			}
		}

		public override void BeginWrite(bool force = true)
		{
			base.BeginWrite(force);

			if (_offsets != null)
				_offsets.BeginWrite(force);

			// Loads existing strings into the dictionary so Write can deduplicate against data
			// that was stored earlier.
			InitDictionary();
		}

		public override void EndWrite(bool force = true)
		{
			base.EndWrite(force);
			if (_offsets != null)
				_offsets.EndWrite(force);
		}

		public override void BeginRead(bool force = true)
		{
			base.BeginRead(force);
			if (_offsets != null)
				_offsets.BeginRead(force);
		}

		public override void EndRead(bool force = true)
		{
			base.EndRead(force);
			if (_offsets != null)
				_offsets.EndRead(force);
		}

		public Column GetFilteredColumn(Column oids, string resultName)
		{
			// The result is a new column with the same settings. Its rows follow the order of the
			// oids, and a -1 oid becomes an empty string.
			var result = Column.Get(resultName, DisplayType, Capacity, this) as StringColumn;

			oids.BeginRead();
			BeginRead();
			result.BeginWrite();

			const int chunk = 100000;
			long pos = 0;
			var buf1 = new long[chunk];
			var buf2 = new string[chunk];
			while (pos < oids.Count)
			{
				// read chunk
				int cnt = (int)Math.Min(chunk, oids.Count - pos);
				oids.ReadArray(pos, buf1, cnt);

				for (int i = 0; i < cnt; i++)
				{
					Read(buf1[i], out buf2[i]);
				}

				result.WriteArray(pos, buf2, cnt);
				pos += cnt;
			}

			result.EndWrite();
			EndRead();
			oids.EndRead();

			return result;
		}

		public virtual void CopyTo(StringColumn dst, long offsetFrom, long offsetTo, long count)
		{
			// validate
			count = Math.Min(count, Count - offsetFrom);

			BeginRead(false);
			dst.BeginWrite(false);

			const int chunk = 100000;
			var buf = new string[chunk];

			for (long pos = 0; pos < count;)
			{
				int bsize = (int)Math.Min(chunk, count - pos);
				ReadArray(offsetFrom + pos, buf, bsize);
				dst.WriteArray(offsetTo + pos, buf, bsize);
				pos += bsize;
			}

			dst.EndWrite(false);
			EndRead(false);
		}
	}
}
