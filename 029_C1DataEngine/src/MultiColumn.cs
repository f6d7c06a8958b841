/*
 * Presents several ColumnImpl members as one composite column whose rows are tuples of their
 * values. The constructor builds a "#"-joined name and then gets an index for this composite,
 * building a new Index2 when Find.Index gives none. Size adds up member sizes, while Count takes
 * the shortest member, so every row below Count exists in all members. Locking, Open and Close
 * pass through to each member in array order. ReadArray, WriteArray and CopyTo move raw bytes
 * through each member's PtrRead pointer, scaling row numbers by the element width of that member.
 */
#region Using directives

using System;

#endregion

namespace C1.DataEngine
{
	internal class MultiColumn : IColumn
	{
		#region Construction

		/// <summary>
		/// The array reference itself is stored, so the composite shares its members with the
		/// caller.
		/// </summary>
		public MultiColumn(ColumnImpl[] columns)
		{
			_columns = columns;

			var nameList = new string[columns.Length];
			for(int i=0;i<nameList.Length;i++) nameList[i] = columns[i].Name;
			// For example, members named A and B give the name "A#B".
			this._name = String.Join("#", nameList);

			_index = Find.Index(this); // find or create
			// A null result from the lookup means no index exists yet, so a new Index2 is built
			// over this composite.
			if(_index == null) _index = new Index2(this);

			_bufferAny = new any[100000];
		}


		#endregion

		#region Public members


		internal Metadata Meta
		{
			// Metadata comes from the first member only, and is null when there are no members.
			get { if(_columns != null && _columns.Length > 0) return _columns[0].Meta; return null; }
		}

		public long Size
		{
			get
			{
				if(_columns == null || _columns.Length == 0) return 0;
				long v = 0;
				// For example, members of size 80 and 40 give 120.
				for(int i = 0; i < _columns.Length; i++) v += _columns[i].Size;
				return v;
			}
		}

		public long Count
		{
			get 
			{
				if(_columns == null || _columns.Length == 0) return 0;
				// Count is the smallest member count: counts 10 and 7 give 7.
				long v = _columns[0].Count;
				for(int i = 1; i < _columns.Length; i++)
					if(_columns[i].Count < v)
						v = _columns[i].Count;
				return v;
			}
		}


		public string Name			
		{
			get { return _name; }
		}

		public string FullName
		{
			get
			{
				// The table part comes from the first member, so members A and B of table T give
				// "T.A#B", and a composite with no members gives ".A#B".
				return String.Format("{0}.{1}",
					(_columns != null && _columns.Length > 0) ? _columns[0].Table : "",
					_name);
			}
		}

		public ColumnImpl[] Columns
		{
			get {return _columns;}
		}

		/// <summary>
		/// Number of rows since the index was rebuilt.
		/// </summary>
		public long UnindexedValues
		{
			// For example, 120 rows with an index covering 100 gives 20.
			get { return this.Count - this.Index.Count; }
		}

		public BaseIndex2 Index
		{
			get { return _index; }
			internal set { _index = value; }
		}

		#endregion

		#region Mutex (BeginRead, BeginWrite, EndRead, EndWrite)
		/// <summary>
		/// Each member is locked in turn, and every BeginRead needs a matching EndRead so that all
		/// members are released again.
		/// </summary>
		public void BeginRead()
		{
			for(int i = 0; i < _columns.Length; i++) _columns[i].BeginRead();
		}

		public void BeginWrite()
		{
			for(int i = 0; i < _columns.Length; i++) _columns[i].BeginWrite();
		}

		public void EndRead()
		{
			for(int i = 0; i < _columns.Length; i++) _columns[i].EndRead();
		}

		public void EndWrite()
		{
			for(int i = 0; i < _columns.Length; i++) _columns[i].EndWrite();
		}
		#endregion

		#region Open & Close
		/// <summary>
		/// Null members are skipped here and in Close.
		/// </summary>
		public void Open()
		{
			for (int i = 0; i < _columns.Length; i++)
			{
				if(_columns[i] != null) _columns[i].Open();
			}
		}

		public void Close()
		{
			for(int i = 0; i < _columns.Length; i++)
			{
				if(_columns[i] != null) _columns[i].Close();
			}
		}
		#endregion

		#region Modify
		/// <summary>
		/// Copies a part of the column to an other column
		/// </summary>
		/// <param name="dest">Destination column.</param>
		/// <param name="offsetFrom">Start index from source column.</param>
		/// <param name="offsetTo">Start index on destination column.</param>
		/// <param name="count">The number of elements to copy.</param>
		public unsafe void CopyTo(MultiColumn dest, long offsetFrom, long offsetTo, long count)
		{
			// Each member is copied separately, with row positions and the count turned into bytes
			// by that member's ItemSize. For example, with ItemSize 8, offsetFrom 2 and count 3,
			// source bytes 16 to 40 are copied. The destination offset also uses the source
			// member's ItemSize, so dest.Columns[i] must have the same element layout.
			for(int i = 0; i < _columns.Length; i++)
			{
				long length = _columns[i].ItemSize;

				long offset = offsetFrom * length;
				long bytesToCopy = count * length;
				long destOffset = offsetTo * length;
				// src marks the end of the range, and the loop copies byte by byte until sra
				// reaches it.
				byte* src = (byte*)_columns[i].PtrRead + offset + bytesToCopy;
				byte* sra = (byte*)_columns[i].PtrRead + offset;
				byte* dst = (byte*)dest.Columns[i].PtrRead + destOffset;
				while(sra < src)
					*dst++ = *sra++;
			}
		}
		#endregion

		#region Read & Write

		/// <summary>
		/// buf is row-major: buf[j] is the j-th row read, and buf[j][i] holds member i's value in
		/// the any field that matches its type. offset is a row number multiplied by the element
		/// width, so an Int32 member with offset 5 starts at byte 20. Members of any other type
		/// leave their slot in buf unchanged, and buf must hold at least count rows.
		/// </summary>
		public unsafe void ReadArray(long offset, any[][] buf, int count)
		{
			if(_columns.Length ==0 || count==0) return;

			for(int i = 0; i < _columns.Length; i++)
			{		
				if(_columns[i].Type == typeof(Int64))
				{
					// Each Int64 takes 8 bytes, so offset is multiplied by 8.
					long* src = (long*)((byte*)_columns[i].PtrRead + (offset * 8));
					for(int j = 0; j < count; j++)
						buf[j][i].longValue = *src++;
				}
				else if (_columns[i].Type == typeof(Int32))
				{
					int* src = (int*)((byte*)_columns[i].PtrRead + (offset * 4));
					for(int j = 0; j < count; j++)
						buf[j][i].intValue = *src++;
				}
				else if (_columns[i].Type == typeof(Int16))
				{
					short* src = (short*)((byte*)_columns[i].PtrRead + (offset * 2));
					for(int j = 0; j < count; j++)
						buf[j][i].shortValue = *src++;
				}
				else if (_columns[i].Type == typeof(sbyte))
				{
					// Byte-wide types need no scaling of the offset.
					sbyte* src = (sbyte*)((byte*)_columns[i].PtrRead + (offset));
					for(int j = 0; j < count; j++)
						buf[j][i].sbyteValue = *src++;
				}
				else if (_columns[i].Type == typeof(Byte))
				{
					byte* src = (byte*)((byte*)_columns[i].PtrRead + (offset));
					for(int j = 0; j < count; j++)
						buf[j][i].byteValue = *src++;
				}
				else if (_columns[i].Type == typeof(Char))
				{
					// Char is 2 bytes wide, the same as Int16.
					char* src = (char*)((byte*)_columns[i].PtrRead + (offset*2));
					for(int j = 0; j < count; j++)
						buf[j][i].charValue = *src++;
				}
				else if (_columns[i].Type == typeof(Double))
				{
					double* src = (double*)((byte*)_columns[i].PtrRead + (offset*8));
					for(int j = 0; j < count; j++)
						buf[j][i].doubleValue = *src++;
				}
				else if (_columns[i].Type == typeof(Single))
				{
					float* src = (float*)((byte*)_columns[i].PtrRead + (offset*4));
					for(int j = 0; j < count; j++)
						buf[j][i].floatValue = *src++;
				}
				else if (_columns[i].Type == typeof(Decimal))
				{
					// Decimal values take 16 bytes each.
					decimal* src = (decimal*)((byte*)_columns[i].PtrRead + (offset*16));
					for(int j = 0; j < count; j++)
						buf[j][i].decimalValue = *src++;
				}
			}
		}

		/// <summary>
		/// Works the same way, except that the j-th row read goes to buf[order[j]]. For example,
		/// order {2,0,1} puts the first row read into buf[2]. order needs at least count entries,
		/// each a valid row of buf.
		/// </summary>
		public unsafe void ReadArray(long offset, any[][] buf, int count, long[] order)
		{
			if(_columns.Length ==0 || count == 0) return;

			for(int i = 0; i < _columns.Length; i++)
			{	
				if(_columns[i].Type == typeof(Int64))
				{
					long* src = (long*)((byte*)_columns[i].PtrRead + (offset * 8));
					for(int j = 0; j < count; j++)
						buf[order[j]][i].longValue = *src++;
				}
				else if (_columns[i].Type == typeof(Int32))
				{
					int* src = (int*)((byte*)_columns[i].PtrRead + (offset * 4));
					for(int j = 0; j < count; j++)
						buf[order[j]][i].intValue = *src++;
				}
				else if (_columns[i].Type == typeof(Int16))
				{
					short* src = (short*)((byte*)_columns[i].PtrRead + (offset * 2));
					for(int j = 0; j < count; j++)
						buf[order[j]][i].shortValue = *src++;
				}
				else if (_columns[i].Type == typeof(sbyte))
				{
					sbyte* src = (sbyte*)((byte*)_columns[i].PtrRead + (offset));
					for(int j = 0; j < count; j++)
						buf[order[j]][i].sbyteValue = *src++;
				}
				else if (_columns[i].Type == typeof(Byte))
				{
					byte* src = (byte*)((byte*)_columns[i].PtrRead + (offset));
					for(int j = 0; j < count; j++)
						buf[order[j]][i].byteValue = *src++;
				}
				else if (_columns[i].Type == typeof(Char))
				{
					char* src = (char*)((byte*)_columns[i].PtrRead + (offset*2));
					for(int j = 0; j < count; j++)
						buf[order[j]][i].charValue = *src++;
				}
				else if (_columns[i].Type == typeof(Double))
				{
					double* src = (double*)((byte*)_columns[i].PtrRead + (offset*8));
					for(int j = 0; j < count; j++)
						buf[order[j]][i].doubleValue = *src++;
				}
				else if (_columns[i].Type == typeof(Single))
				{
					float* src = (float*)((byte*)_columns[i].PtrRead + (offset*4));
					for(int j = 0; j < count; j++)
						buf[order[j]][i].floatValue = *src++;
				}
				else if (_columns[i].Type == typeof(Decimal))
				{
					decimal* src = (decimal*)((byte*)_columns[i].PtrRead + (offset*16));
					for(int j = 0; j < count; j++)
						buf[order[j]][i].decimalValue = *src++;
				}
			}
		}

		/// <summary>
		/// Works the other way round from ReadArray, writing buf[j][i] through each member's
		/// PtrRead pointer at row offset onward. Independent ifs are used, but a type matches only
		/// one branch, so each member is written once.
		/// </summary>
		public unsafe void WriteArray(long offset, any[][] buf, int count)
		{
			if(_columns.Length ==0 || count==0) return;

			for(int i = 0; i < _columns.Length; i++)
			{		
				if(_columns[i].Type == typeof(Int64))
				{
					long* src = (long*)((byte*)_columns[i].PtrRead + (offset * 8));
					for(int j = 0; j < count; j++)
						*src++ = buf[j][i].longValue;
				}
				if (_columns[i].Type == typeof(Int32))
				{
					int* src = (int*)((byte*)_columns[i].PtrRead + (offset * 4));
					for(int j = 0; j < count; j++)
						*src++ = buf[j][i].intValue;
				}
				if (_columns[i].Type == typeof(Int16))
				{
					short* src = (short*)((byte*)_columns[i].PtrRead + (offset * 2));
					for(int j = 0; j < count; j++)
						*src++ = buf[j][i].shortValue;
				}
				if (_columns[i].Type == typeof(sbyte))
				{
					sbyte* src = (sbyte*)((byte*)_columns[i].PtrRead + (offset));
					for(int j = 0; j < count; j++)
						*src++ = buf[j][i].sbyteValue;
				}
				if (_columns[i].Type == typeof(Byte))
				{
					byte* src = (byte*)((byte*)_columns[i].PtrRead + (offset));
					for(int j = 0; j < count; j++)
						*src++ = buf[j][i].byteValue;
				}
				if (_columns[i].Type == typeof(Char))
				{
					char* src = (char*)((byte*)_columns[i].PtrRead + (offset*2));
					for(int j = 0; j < count; j++)
						*src++ = buf[j][i].charValue;
				}
				if (_columns[i].Type == typeof(Double))
				{
					double* src = (double*)((byte*)_columns[i].PtrRead + (offset*8));
					for(int j = 0; j < count; j++)
						*src++ = buf[j][i].doubleValue;
				}
				if (_columns[i].Type == typeof(Single))
				{
					float* src = (float*)((byte*)_columns[i].PtrRead + (offset*4));
					for(int j = 0; j < count; j++)
						*src++ = buf[j][i].floatValue;
				}
				if (_columns[i].Type == typeof(Decimal))
				{
					decimal* src = (decimal*)((byte*)_columns[i].PtrRead + (offset*16));
					for(int j = 0; j < count; j++)
						*src++ = buf[j][i].decimalValue;
				}
			}
		}

		#endregion

		#region Private members
		/// <summary>
		/// Composite name built in the constructor.
		/// </summary>
		private string _name;
		/// <summary>
		/// Index found or built for this composite, and replaceable through the internal setter.
		/// </summary>
		private BaseIndex2 _index;
		/// <summary>
		/// Member columns, in the order used for the field positions in every buf row.
		/// </summary>
		private ColumnImpl[] _columns;
		private any[] _bufferAny;
		#endregion
	}
}
