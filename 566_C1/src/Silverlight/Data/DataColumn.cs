using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// Represents the schema of a column in a <see cref="DataTable"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class DataColumn : NamedObject, INotifyPropertyChanged
    {
        DataTable _table;
        Type _type;
        bool _readOnly, _computing, _autoIncrement, _allowDbNull;
        int _ordinal, _autoIncrementSeed, _autoIncrementStep, _maxLength, _autoIncrementValue;
        object _defaultValue;
        string _expression, _caption;
        MappingType _mappingType;
        internal int _errors;

        /// <summary>
        /// Creates a new DataColumn with the equivalent column name and data type.
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="dataType"></param>
        public DataColumn(string columnName, Type dataType)
        {
            Name = columnName;
            DataType = dataType;
            AutoIncrementStep = 1;
            _maxLength = -1;
            // New columns accept nulls, have no length limit (-1) and step auto-increment by 1.
            AllowDBNull = true;
            ColumnMapping = MappingType.Attribute;
        }

        /// <summary>
        /// Creates a new DataColumn with the equivalent column name.
        /// </summary>
        /// <param name="columnName"></param>
        public DataColumn(string columnName)
            : this(columnName, null)
        {
        }

        /// <summary>
        /// Creates a new DataColumn.
        /// </summary>
        public DataColumn()
            : this(null, null)
        {
        }

        /// <summary>
        /// Gets or sets the type of data stored in the column.
        /// </summary>
        public Type DataType
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                RaisePropertyChanged("DataType");
            }
        }

        /// <summary>
        /// Gets or sets the name of this column.
        /// </summary>
        public string ColumnName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
                RaisePropertyChanged("ColumnName");
                RaisePropertyChanged("ColumnEscapedName");
            }
        }

        /// <summary>
        /// Gets a value that can be used in <see cref="DataTable.Select(string)"/>.
        /// </summary>
        public string ColumnEscapedName
        {
            get
            {
                // Escapes the name into an identifier: letters and underscores stay, spaces become
                // '_', a leading digit gets a '_' prefix, and any other character becomes '_' plus
                // four hex digits. For example, "2 a-b" becomes "_2_a_002db".
                if (ColumnName == null)
                    return null;

                var sb = new StringBuilder();
                foreach (char c in ColumnName)
                {
                    if (char.IsLetter(c) || c == '_')
                    {
                        // Underscore and all letters are valid everywhere
                        sb.Append(c);
                    }
                    else if (c == ' ')
                    {
                        // Space needs to be escaped to '_' everywhere
                        sb.Append('_');
                    }
                    else if (char.IsDigit(c))
                    {
                        // Digits are valid in all positions except first,
                        // so if we're still at the beginning of the string
                        // we need to prepend it with '_'
                        if (sb.Length == 0)
                        {
                            sb.Append('_');
                        }
                        sb.Append(c);
                    }
                    else
                    {
                        // Everything else needs to be escaped
                        sb.AppendFormat(CultureInfo.InvariantCulture, "_{0:x4}", (int)c);
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the caption for this column.
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
                RaisePropertyChanged("Caption");
            }
        }

        /// <summary>
        /// Gets the <see cref="DataTable"/> to which this <see cref="DataColumn"/> belongs.
        /// </summary>
        public DataTable Table
        {
            get
            {
                return _table;
            }
        }

        /// <summary>
        /// Gets the position of the <see cref="DataColumn"/> in the <see cref="DataTable.Columns"/> collection.
        /// </summary>
        public int Ordinal
        {
            get
            {
                return _ordinal;
            }
        }

        /// <summary>
        /// Gets or sets whether the column allows changes once a <see cref="DataRow"/> has been added to the table.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                // A column with an expression is always reported as read-only, whatever _readOnly
                // holds.
                return _readOnly || !string.IsNullOrEmpty(_expression);
            }
            set
            {
                _readOnly = value;
                RaisePropertyChanged("ReadOnly");
            }
        }

        /// <summary>
        /// Gets or sets the default value for the column when creating new <see cref="DataRow"/>s.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public object DefaultValue
        {
            get
            {
                return _defaultValue;
            }
            set
            {
                // Compares references, so a boxed value equal to the current default is still
                // validated and stored again.
                if (_defaultValue != value)
                {
                    // value can only be null for reference types or Nullable<T>
                    if (value != null && DataType != null && !DataType.IsAssignableFrom(value.GetType()))
                    {
                        throw new ArgumentException("Default value is incompatible with DataType.");
                    }
                    _defaultValue = value;
                    RaisePropertyChanged("DefaultValue");
                }            
            }
        }

        /// <summary>
        /// Gets or sets whether the column can contain nulls.
        /// </summary>
        public bool AllowDBNull
        {
            get
            {
                return _allowDbNull;
            }
            set
            {
                _allowDbNull = value;
                RaisePropertyChanged("AllowDBNull");
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the column automatically increments the value of the column for new rows added to the table.
        /// </summary>
        public bool AutoIncrement
        {
            get
            {
                return _autoIncrement;
            }
            set
            {
                _autoIncrement = value;
                RaisePropertyChanged("AutoIncrement");
            }
        }

        /// <summary>
        /// Gets or sets the starting value for a column that has its <see cref="AutoIncrement"/> property set to true.
        /// </summary>
        public int AutoIncrementSeed
        {
            get
            {
                return _autoIncrementSeed;
            }
            set
            {
                _autoIncrementSeed = value;
                // Raising the seed also raises the next value to be issued; lowering the seed
                // leaves that value where it is.
                if (_autoIncrementValue < _autoIncrementSeed)
                {
                    _autoIncrementValue = value;
                }

                RaisePropertyChanged("AutoIncrementSeed");
            }
        }

        /// <summary>
        /// Gets or sets the starting value for a column that has its AutoIncrement property set to true.
        /// </summary>
        internal int AutoIncrementValue
        {
            get
            {
                return _autoIncrementValue;
            }
            set
            {
                _autoIncrementValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the increment used by a column with its AutoIncrement property set to true.
        /// </summary>
        public int AutoIncrementStep
        {
            get
            {
                return _autoIncrementStep;
            }
            set
            {
                // A zero step would give every new row the same value.
                if (value == 0)
                {
                    throw new ArgumentException("AutoIncrementStep must be a non-zero value.");
                }

                _autoIncrementStep = value;
                RaisePropertyChanged("AutoIncrementStep");
            }
        }

        /// <summary>
        /// Gets or sets the maximum length of a text column.  Only relevant to columns with type 'String'.
        /// </summary>
        [DefaultValue(-1)]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                if (_maxLength != value)
                {
                    // Any change, including resetting to -1, throws on a column that is not of
                    // string type.
                    if (DataType != typeof(string))
                    {
                        throw new ArgumentException(string.Format("MaxLength applies to string data type only. You cannot set Column '{0}' property MaxLength to be non-negative number.", ColumnName));
                    }
                    int oldMaxLength = _maxLength;
                    _maxLength = Math.Max(value, -1); // clamp negatives to -1
                    // Existing rows are checked only when the limit goes from unlimited to limited
                    // or becomes smaller; a larger limit cannot invalidate any row.
                    if (((oldMaxLength < 0) || (value < oldMaxLength)))
                    {
                        if (_table != null)
                        {
                            if (_table.EnforceConstraints && (!CheckMaxLength()))
                            {
                                // The old limit is restored before throwing, so a rejected change
                                // leaves the column as it was.
                                _maxLength = oldMaxLength;
                                throw new ArgumentException(string.Format("Cannot set Column '{0}' property MaxLength to '{1}'. There is at least one string in the table longer than the new limit.", ColumnName, value.ToString(CultureInfo.InvariantCulture)));
                            }
                        }
                    }
                    // Stores the raw value, so a negative value other than -1 is kept as given.
                    _maxLength = value;
                    RaisePropertyChanged("MaxLength");
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="MappingType"/> of this column.
        /// </summary>
        public MappingType ColumnMapping
        {
            get
            {
                // Object columns mapped as Attribute are reported as Element, because arbitrary
                // objects cannot be held in an attribute.
                if (DataType == typeof(object) && _mappingType == MappingType.Attribute)
                {
                    return MappingType.Element;
                }
                else
                {
                    return _mappingType;
                }
            }
            set
            {
                _mappingType = value;
                RaisePropertyChanged("ColumnMapping");
            }
        }

        internal void SetTable(DataTable value)
        {
            _table = value;
        }

        internal void SetOrdinal(int value)
        {
            _ordinal = value;
        }

        internal bool CheckMaxLength()
        {
            // Returns true when the column has no limit, no table or no rows; null and empty
            // strings never violate the limit.
            if ((0 <= _maxLength) && (_table != null) && (0 < _table.Rows.Count))
            {
                foreach (DataRow record in _table.Rows)
                {
                    // The cast requires string values; any other non-null type throws
                    // InvalidCastException.
                    var val = (string)record[this];
                    if ((!string.IsNullOrEmpty(val)) && (_maxLength < val.Length))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal bool IsMaxLengthViolated()
        {
            // An unlimited column returns true here, the opposite of what the name suggests, and
            // in that case rows are not examined.
            if (_maxLength < 0)
            {
                return true;
            }

            bool maxLengthViolated = false;
            foreach (DataRow inRecord in _table.Rows)
            {
                var val = (string)inRecord[this];
                if (!string.IsNullOrEmpty(val))
                {
                    if (val.Length > _maxLength)
                    {
                        maxLengthViolated = true;
                    }
                }
            }

            return maxLengthViolated;
        }

        /// <summary>
        /// Throws if the string in this row is longer than the limit; a negative limit skips the
        /// check.
        /// </summary>
        internal void CheckMaxLength(DataRow dr)
        {
            if (_maxLength >= 0)
            {
                var val = (string)dr[this];
                if (!string.IsNullOrEmpty(val))
                {
                    if (_maxLength < val.Length)
                    {
                        throw new ArgumentException(string.Format("Cannot set column '{0}'. The value violates the MaxLength limit of this column.", ColumnName));
                    }
                }
            }
        }

        #region INotifyPropertyChanged members

        /// <summary>
        /// Occurs when the value of a property in this <see cref="DataColumn"/> changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises a <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property that has been changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
