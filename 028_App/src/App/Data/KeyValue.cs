    using System;
    using System.Globalization;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlTypes;
    using C1.Data.SchemaObjects;
    using C1.Data.InternalImpl;
    
namespace C1.Data
{
    /// <summary>
    /// Represents a key value that is used for fetching a segment. 
    /// The value of this object and <see cref="C1.Data.VirtualFetchInfo.TableViewName">table/view name</see>, 
    /// <see cref="C1.Data.VirtualFetchInfo.SegmentSize">segment size</see>
    /// and  <see cref="C1.Data.VirtualFetchInfo.Sort">sort</see> 
    /// make it a group of parameters necessary for virtual fetching. 
    /// This object is passed as a parameter of the asynchronous event handlers 
    /// that are related to the virtual fetching mechanism.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Serializable]
    public class KeyValue : IComparable
    {
        /// <summary>
        /// Key parts in sort-index order; CompareTo walks them by position, so both keys must hold
        /// at least as many parts as this one.
        /// </summary>
        object[] _values;

        /// <summary>
        /// Culture, compare options, sort, accepted flag and row values are not serialized; after
        /// deserialization the culture is null, so strings fall back to IComparable.CompareTo.
        /// </summary>
        [NonSerialized]
        CultureInfo _cultureInfo = null;

        [NonSerialized]
        CompareOptions _compareOptions = CompareOptions.None;

        [NonSerialized]
        KeyIndex _sort = null;

        [NonSerialized]
        bool _accepted = false;

        [NonSerialized]
        object[] _rowValues = null;

        /// <summary>
        /// Bof and Eof are serialized with the values, so a deserialized key still orders before or
        /// after every ordinary key.
        /// </summary>
        bool _Bof = false;
        bool _Eof = false;

        internal KeyValue(bool Bof, bool Eof, CultureInfo ci, CompareOptions compareOptions)
        {
            _Bof = Bof; _Eof = Eof;
            _cultureInfo = ci; _compareOptions = compareOptions;
        }

        /// <summary>
        /// The array is copied, so later changes to the caller's array do not move this key.
        /// </summary>
        internal KeyValue(object[] values, CultureInfo ci, CompareOptions compareOptions)
        {
            _Bof = false; _Eof = false;
            _cultureInfo = ci; _compareOptions = compareOptions;

            if (values != null)
            {
                _values = new object[values.Length];
                System.Array.Copy(values, _values, values.Length);
            }
        }


        internal KeyValue(bool Bof, bool Eof, RowsetBase rs)
        {
            _Bof = Bof; _Eof = Eof;
            _cultureInfo = rs.GetCulture();
            _compareOptions = GetCompareOptions(rs);
        }

        internal KeyValue(object[] values, RowsetBase rs)
        {
            _Bof = false; _Eof = false;
            _cultureInfo = rs.GetCulture();
            _compareOptions = GetCompareOptions(rs);

            if (values != null)
            {
                _values = new object[values.Length];
                System.Array.Copy(values, _values, values.Length);
            }
        }

        /// <summary>
        /// Reads each key field's current value from the row, without refreshing, so the key
        /// matches what the row shows now.
        /// </summary>
        internal KeyValue(DataItem di, EntityItem[] dbFields)
        {
            _Bof = false; _Eof = false;
            _cultureInfo = di.Rowset.GetCulture();
            _compareOptions = GetCompareOptions(di.Rowset);

            _values = new object[dbFields.Length];
            for (int ii = 0; ii < dbFields.Length; ii++)
            {
                _values[ii] = dbFields[ii].GetValue(di, false, DataRowVersionEnum.Current, false, false);
            }
        }

        /// <summary>
        /// Maps the rowset's sort mode and case sensitivity to culture compare options; an unknown
        /// mode leaves None, a culture-aware case-sensitive compare.
        /// </summary>
        CompareOptions GetCompareOptions(RowsetBase rs)
        {
            CompareOptions ret = CompareOptions.None;

            switch (rs.GetSortMode())
            {
                case SortComparisonMode.C1Data:
                    if (rs.IsCaseSensitive())
                        ret = CompareOptions.Ordinal;
                    else
                        ret = CompareOptions.IgnoreCase;
                    break;
                case SortComparisonMode.AdoNet:
                    if (rs.IsCaseSensitive())
                        ret = CompareOptions.None;
                    else
                        ret = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;
                    break;
                case SortComparisonMode.Ordinal:
                    if (rs.IsCaseSensitive())
                        ret = CompareOptions.Ordinal;
                    else
                        ret = CompareOptions.OrdinalIgnoreCase;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Only used to flip the sign of part comparisons for descending sort columns; without it
        /// every part sorts ascending.
        /// </summary>
        internal void SetSortOrder(KeyIndex sortInfo)
        {
            _sort = sortInfo;
        }

        #region IComparable Members
        
        /// <summary>
        /// Compares the value of this KeyValue object to another object.
        /// </summary>
        /// <param name="obj"> An object to compare.</param>
        /// <returns>Returns an integer value to indicate which object is larger.
        /// A positive integer indicates that this object is larger, zero indicates that they are equal, 
        /// and a negative integer indicates that the other object is larger.</returns>
        public int CompareTo(object obj)
        {
       
           // Bof sorts before everything and Eof after everything; two Bof keys, or two Eof keys,
           // are equal whatever their values.
           KeyValue value = obj as KeyValue;

            // Compare Bof/Eof value
            if (this._Bof == true)
            {
                if (value._Bof == true)
                    return 0;
                else
                    return -1;
            }
            else if (this._Eof == true)
            {
                if (value._Eof == true)
                    return 0;
                else
                    return 1;
            }
            else if (value._Bof == true)
                return 1;
            else if (value._Eof == true)
                return -1;

			// A key with no values compares equal to any non-Bof, non-Eof key.
			if (_values == null || value._values == null)return 0;

            for (int ii = 0; ii < _values.Length; ii++)
            {
                int k = 0;
                object v1 = _values[ii];
                object v2 = value._values[ii];

                // Compare DBNull.Value
                if (v1 == System.Convert.DBNull)
                {
                    k = (v2 == System.Convert.DBNull ? 0 : -1);
                }
                else if (v2 == System.Convert.DBNull)
                {
                    k = (v1 == System.Convert.DBNull ? 0 : 1);
                }

                // Compare ignoreable value (null)
                if (DbValueHelper.IsNullOrEmptyValue(v1))
                {
                    k = (DbValueHelper.IsNullOrEmptyValue(v2)) ? 0 : -1;
                }
                else if (DbValueHelper.IsNullOrEmptyValue(v2))
                {
                    k = (DbValueHelper.IsNullOrEmptyValue(v1)) ? 0 : 1;
                }
                else
                {
                    IComparable icv1 = v1 as IComparable;
                    IComparable icv2 = v2 as IComparable;

                    // Trailing ASCII spaces (32) and ideographic spaces (0x3000) are dropped, so
                    // "ab  " equals "ab", matching padded fixed-width columns.
                    if (icv1.GetType() == typeof(System.String) && this._cultureInfo != null)
                    {
                        string s1 = (string)icv1;
                        string s2 = (string)icv2;

                        int n1 = s1.Length;
                        int n2 = s2.Length;

                        while (n1 > 0 && (((int)s1[n1 - 1] == 32) || ((int)s1[n1 - 1] == 0x3000))) n1--;
                        while (n2 > 0 && (((int)s2[n2 - 1] == 32) || ((int)s2[n2 - 1] == 0x3000))) n2--;

                        k = this._cultureInfo.CompareInfo.Compare(s1, 0, n1, s2, 0, n2, this._compareOptions);

                    }
                    else if (icv1.GetType() == typeof(System.Guid))
                    {
                        // Guids are ordered as SqlGuid, so keys order as SQL Server sorts them,
                        // not by Guid.CompareTo.
                        SqlGuid tempValue1 = new SqlGuid((System.Guid)icv1);
                        SqlGuid tempValue2 = new SqlGuid((System.Guid)icv2);

                        k = tempValue1.CompareTo(tempValue2);
                    }
                    else
                        k = icv1.CompareTo(icv2);
                }
                // The first differing part decides; a descending sort column negates it, e.g. k =
                // 1 becomes -1.
                if (k != 0)
                {
                    if (_sort != null && _sort.GetItem(ii).IsDescending())
                    {
                        return -k;
                    }
                    return k;
                }
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// Returns a value indicating whether this KeyValue is equivalent to 
        /// a specified KeyValue.
        /// </summary>
        /// <param name="obj"> A KeyValue object. </param>
        /// <returns> 
        /// Returns a Boolean indicating whether this KeyValue is equivalent to obj.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equality means CompareTo returns 0, so trimmed or case-folded strings and two Bof
            // keys count as equal.
            KeyValue _keyValue = obj as KeyValue;
            if (_keyValue == null)
            {
                return base.Equals(obj);
            }

            return (CompareTo(_keyValue) == 0);
        }

        /// <summary>
        /// Returns the hash code for this KeyValue.
        /// </summary>
        /// <returns> Returns the hash code of the object. </returns>
        public override int GetHashCode()
        {
            // Equal keys can hash differently, so KeyValue should not be used as a dictionary or
            // hash set key.
            return base.GetHashCode();
        }

        /// <summary>
        /// Supports the logical "Equal" comparison of two KeyValue objects.
        /// Returns <b>true</b> if value of two KeyValue objects are same each other 
        /// and <b>false</b> otherwise.
        /// </summary>
        public static bool operator == (KeyValue key1, KeyValue key2)
        {
            // Uses object.Equals to test for null, because == here would call this operator again
            // and never return.
            if (object.Equals(key1, null))
            {
                return (object.Equals(key2, null));
            }
            if (object.Equals(key2, null))
            {
                return (object.Equals(key1, null));
            }
            return key1.CompareTo(key2) == 0;
        }
        /// <summary>
        /// Supports the logical "Not Equal" comparison of two KeyValue objects.
        /// Returns <b>false</b> if value of two KeyValue objects are same each other 
        /// and <b>true</b> otherwise.
        /// </summary>
         public static bool operator != (KeyValue key1, KeyValue key2)
        {
           if (object.Equals(key1, null))
            {
                return !(object.Equals(key2, null));
            }
            if (object.Equals(key2, null))
            {
                return !(object.Equals(key1, null));
            }
            return !(key1.CompareTo(key2) == 0);
        }

        /// <summary>
        /// Supports the logical "Lager" comparison of two KeyValue objects.
        /// Returns <b>true</b> if a value of key1 is larger than a value of key2. 
        /// </summary>
        public static bool operator > (KeyValue key1, KeyValue key2)
        {
            return key1.CompareTo(key2) > 0;
        }

        /// <summary>
        /// Supports the logical "Larger &amp; Equal" comparison of two KeyValue objects.
        /// Returns <b>true</b> if a value of key1 is larger or equal than a value of key2. 
        /// </summary>
        public static bool operator >= (KeyValue key1, KeyValue key2)
        {
            return key1.CompareTo(key2) >= 0;
        }

        /// <summary>
        /// Supports the logical "Less" comparison of two KeyValue objects.
        /// Returns <b>true</b> if a value of key1 is smaller than a value of key2. 
        /// </summary>
        public static bool operator < (KeyValue key1, KeyValue key2)
        {
            return key1.CompareTo(key2) < 0;
        }

        /// <summary>
        /// Supports the logical "Less &amp; Equal" comparison of two KeyValue objects.
        /// Returns <b>true</b> if a value of key1 is smaller or equal than a value of key2. 
        /// </summary>
        public static bool operator <= (KeyValue key1, KeyValue key2)
        {
            return key1.CompareTo(key2) <= 0;
        }

        /// <summary>
        ///  Gets the number of key values.
        /// </summary>
        public int Count
        {
            get { return (_values != null) ? _values.Length : 0; }
        }

        /// <summary>
        ///  Gets the key value at the specified index.
        /// </summary>
        public object this[int index]
        {
            get { return _values[index]; }
        }

        /// <summary>
        ///  Gets or sets the key values.
        /// </summary>
        public object[] Values
        {
            get { return _values; }
            // Copies into the existing array: it must already exist and be at least as long as the
            // new array.
            set { System.Array.Copy(value, _values, value.Length); }
        }

        /// <summary>
        ///  Gets whether this key value represents Bof (Begin Of the File) or not.
        /// </summary>
        public bool Bof
        {
            get { return _Bof; }
        }

        /// <summary>
        ///  Gets whether this key value represents Eof (End Of the File) or not.
        /// </summary>
        public bool Eof
        {
            get { return _Eof; }
        }

        /// <summary>
        /// Accepted flag and row values are not serialized, so they are lost when the key crosses a
        /// serialization boundary.
        /// </summary>
        internal bool Accepted
        {
            get { return _accepted; }
            set { _accepted = value; }
        }

        internal object[] RowValues
        {
            get { return _rowValues; }
            set { _rowValues = value; }
        }
    }
}
