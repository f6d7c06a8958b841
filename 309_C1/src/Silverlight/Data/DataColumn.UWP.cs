using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace C1.Silverlight.Data
{
  /// <summary>
  /// Describes one column of a DataTable: its type, its constraints and its auto-numbering state.
  /// It raises PropertyChanged for every settable property.
  /// </summary>
  internal class DataColumn :  NamedObject, INotifyPropertyChanged
  {
        #region Fields
        private DataTable _table;     
        private System.Type _type;
        private bool _readOnly;        
        private bool _computing;
        private bool _autoIncrement;
        private bool _allowDbNull;        
        private int _ordinal;
        private int _autoIncrementSeed;
        private int _autoIncrementStep;
        private int _maxLength;
        private int _autoIncrementValue;
        private object _defaultValue;
        private string _expression;
        private string _caption;
        private MappingType _mappingType;        
        internal int _errors;        
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the DataColumn class.
        /// </summary>
        public DataColumn() : this(null, null){}
        /// <summary>
        /// Initializes a new instance of the DataColumn class using the specified column name.
        /// </summary>
        public DataColumn(string columnName) : this(columnName, null){}
        /// <summary>
        /// Initializes a new instance of the <see cref="DataColumn"/> class using the specified column name and data type.
        /// </summary>
        public DataColumn(string columnName, Type dataType)
        {            
            Name = columnName;
            DataType = dataType;
            AutoIncrementStep = 1;
            // -1 means no length limit. MaxLength's setter is bypassed here because that setter
            // throws unless DataType is string.
            _maxLength = -1;            
            AllowDBNull = true;
            // The Attribute mapping is reported as Element while DataType is object; see the
            // ColumnMapping getter.
            ColumnMapping = MappingType.Attribute;
        }
        #endregion
        
        #region Public Properties
        /// <summary>
        /// Gets or sets the System.Type of data stored in this column.
        /// </summary>
        public Type DataType
        {
            get { return _type; }
            set
            {
                _type = value;
                RaisePropertyChanged("DataType");
            }
        }
        /// <summary>
        /// Returns or sets the name of the column.
        /// </summary>
        public string ColumnName
        {
            get { return Name; }
            set
            {
                Name = value;                
                RaisePropertyChanged("ColumnName");                
                RaisePropertyChanged("ColumnEscapedName");
            }
        }
        /// <summary>
        /// Builds an identifier-like form of the name. Letters and '_' are kept, a space becomes
        /// '_', and a leading digit gets a '_' prefix. Any other character becomes '_' plus four
        /// hex digits, so "1 a-b" becomes "_1_a_002db".
        /// </summary>
        public string ColumnEscapedName
        {
            get
            {
                if (ColumnName == null) return null;
                var sb = new StringBuilder();
                foreach (char c in ColumnName)
                {
                    if (char.IsLetter(c) || c == '_')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (c == ' ')
                    {
                        sb.Append('_');
                        continue;
                    }
                    if (char.IsDigit(c))
                    {
                        if (sb.Length == 0)
                            sb.Append('_');
                        sb.Append(c);
                    }
                    else
                        sb.AppendFormat("_{0:x4}", (int)c);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the user friendly caption.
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
        internal void SetTable(DataTable value)
        {
            _table = value;
        }
        /// <summary>
        /// Returns the <see cref="DataTable"/> to which the column belongs to.
        /// </summary>
        public DataTable Table
        {
            get
            {
                return _table;
            }
        }
        internal void SetOrdinal(int value)
        {
            _ordinal = value;
        }
        /// <summary>
        /// Returns the zero-based position of the column in the DataColumnCollection.
        /// </summary>
        public int Ordinal
        {
            get { return _ordinal; }
        }
        #region ReadOnly property
        /// <summary>
        /// Gets or sets a value indicating whether the column allows changes
        /// once a row has been added to the table.
        /// </summary>
        public bool ReadOnly
        {
            get
            {                
                // A column that has an expression is read-only even when _readOnly is false.
                return _readOnly || !string.IsNullOrEmpty(_expression);
            }
            set 
            {
                _readOnly = value;
                RaisePropertyChanged("ReadOnly");
            }
        }                
        #endregion
        #region DefaultValue property
        /// <summary>
        /// Gets or sets the default value for the column when creating new rows.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return _defaultValue;
            }
            set
            {                
                // The comparison is by reference, so a boxed value equal to the current one still
                // passes through and raises the event again.
                if (_defaultValue != value)
                {
                    // Null is always accepted. Type checking is skipped while DataType is still
                    // unset.
                    if (value != null && DataType != null && !DataType.IsAssignableFrom(value.GetType()))
                    {
                        throw new ArgumentException("Default value is incompatible with DataType.");
                    }

                    _defaultValue = value;
                    RaisePropertyChanged("DefaultValue");
                }
            }
        }

        

        #endregion
        #region AllowDBNull property
        /// <summary>
        /// Gets or sets a value indicating whether null values are allowed in this column for rows belonging to the table.
        /// </summary>
        public bool AllowDBNull
        {
            get
            {
                return this._allowDbNull;
            }
            set
            {
                this._allowDbNull = value;
                this.RaisePropertyChanged("AllowDBNull");
            }
        }
        #endregion

        #region AutoIncrement property
        /// <summary>
        /// Gets or sets a value indicating whether the column automatically increments the value of the column for new rows added to the table.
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
        /// Gets or sets the starting value for an auto-increment column.
        /// </summary>        
        public int AutoIncrementSeed
        {
            get
            {
                return this._autoIncrementSeed;
            }
            set
            {
                this._autoIncrementSeed = value;
                // Raising the seed pulls the next value up to it. Lowering the seed leaves the
                // next value unchanged, so numbers already issued are not reused.
                if (this._autoIncrementValue < this._autoIncrementSeed)
                {
                    this._autoIncrementValue = value;
                }

                RaisePropertyChanged("AutoIncrementSeed");
            }
        }

        /// <summary>
        /// This is the next number NewRow will hand out. Each handout advances it by
        /// AutoIncrementStep.
        /// </summary>
        internal int AutoIncrementValue
        {
            get
            {
                return _autoIncrementValue;
            }
            set
            {
                this._autoIncrementValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the increment used by a DataColumn for new rows added to the table.
        /// </summary>
        public int AutoIncrementStep
        {
            get
            {
                return _autoIncrementStep;
            }
            set
            {
                // A step of zero would give every new row the same number.
                if (value == 0)
                {
                    throw new ArgumentException("AutoIncrementStep must be a non-zero value.");
                }
                else
                {
                    _autoIncrementStep = value;
                    RaisePropertyChanged("AutoIncrementStep");
                }
            }
        }
        #endregion AutoIncrement property
       
        #region MaxLength
        /// <summary>
        /// Gets or sets the maximum length of a text column (string).
        /// </summary>
        [DefaultValue(-1)]        
        public int MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                if (_maxLength != value)
                {
                    // Any change on a non-string column throws, including a change back to -1.
                    if (typeof(string) != DataType)
                    {
                        throw new ArgumentException(string.Format("MaxLength applies to string data type only. You cannot set Column '{0}' property MaxLength to be non-negative number.", ColumnName));
                    }
                    
                    // Values below -1 are treated as "no limit" while the existing rows are
                    // checked.
                    int newLength = Math.Max(value, -1);
                    int curLength = _maxLength;

                    _maxLength = newLength;
                    // Existing rows need checking only when the limit goes from unlimited to
                    // limited, or when it becomes tighter.
                    if (curLength < 0 || newLength < curLength)
                    {
                        if (_table != null && _table.EnforceConstraints && !CheckMaxLength())
                        {
                            // The old limit is restored before throwing, so a failed set leaves
                            // the column unchanged.
                            _maxLength = curLength;
                            throw new ArgumentException(string.Format("Cannot set Column '{0}' property MaxLength to '{1}'. There is at least one string in the table longer than the new limit.",
                                ColumnName, value.ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                    // The raw value is stored, not the clamped one, so for example -5 is kept as
                    // -5.
                    _maxLength = value;
                    RaisePropertyChanged("MaxLength");                    
                }
            }
        }

        #endregion

        #region ColumnMapping
        /// <summary>
        /// Gets or sets the mapping type of the column.
        /// </summary>
        public MappingType ColumnMapping
        {
            get
            {
                // Only an object-typed column with the Attribute mapping is reported as Element;
                // every other case returns what was set.
                if (typeof(object) != DataType || _mappingType != MappingType.Attribute)
                {
                    return _mappingType;
                }
                return MappingType.Element;
            }

            set
            {
                _mappingType = value;
                RaisePropertyChanged("ColumnMapping");
            }
        }

        #endregion

        #endregion

        #region Helper methods
        //
        // Check all rows in the table to see if a value exceeds MaxLength.
        //
        internal bool CheckMaxLength()
        {
            // Returns true when every row fits the limit. Without a limit, or with no rows, it is
            // trivially true.
            if (0 <= _maxLength)
            {
                if (null != _table && 0 < _table.Rows.Count)
                {
                    foreach (DataRow vRow in _table.Rows)
                    {
                        // The cast assumes a string column and throws for any other stored type.
                        string value = (string)vRow[this];
                        if (!string.IsNullOrEmpty(value) && (_maxLength < value.Length))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        //
        // Check the values of this column in all rows to see if any exceeds MaxLength
        //
        internal bool IsMaxLengthViolated()
        {
            // Despite its name, this returns true when the limit is violated. With no limit
            // (negative) it also returns true.
            if (_maxLength < 0)
                return true;
            
            bool ok = false;

            foreach (DataRow vRow in _table.Rows)
            {
                string value = (string)vRow[this];
                if (!string.IsNullOrEmpty(value) && value.Length > _maxLength)
                {
                    ok = true;
                }
            }
            return ok;
        }

        //
        // Check the specified row's value to see if it exceeds MaxLength
        //
        internal void CheckMaxLength(DataRow dr)
        {
            // Throws when this row's value is longer than the limit. Null and empty values always
            // pass.
            if (_maxLength >= 0)
            {
                string value = (string)dr[this];
                if (!string.IsNullOrEmpty(value) && _maxLength < value.Length)
                {
                    throw new ArgumentException(string.Format("Cannot set column '{0}'. The value violates the MaxLength limit of this column.", ColumnName));
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the value of one of this instance's properties has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies components data property has changed
        /// </summary>
        /// <param name="propertyName">name of the property that was changed</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
