using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using C1.Web.UI.Controls.C1GridView.Controls;
using C1.Web.UI.Controls.C1GridView.Data;
using C1.Web.UI.Localization;
using System.CodeDom;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Provides the ability to specify a <see cref="C1GridView"/> column
	/// through code or declaratively.
	/// </summary>
	public class C1BoundField : C1Field
	{
		#region Private vars

		// default values
		private const string CONST_FILTERCONTROL_ID = "Filter";
		private const bool DEF_APPLYFORMATINEDITMODE = false;
		private const bool DEF_CONVERTEMPTYSTRINGTONULL = true;
		private const string DEF_DATAFIELD = "";
		private const string DEF_DATAFORMATSTRING = "";
		private const string DEF_FILTERCUSTOMOPERATOR = "";
		private const FilterOperator DEF_FILTEROPERATOR = FilterOperator.Contains;
		private const string DEF_FILTERVALUE = "";
		private const bool DEF_HTMLENCODE = true;
		private const bool DEF_HTMLENCODEFORMATSTRING = true;
		private const string DEF_NULLDISPLAYTEXT = "";
		private const bool DEF_READONLY = false;
		private const bool DEF_SHOWFILTER = true;

		private bool _applyFormatInEditMode;
		private bool _convertEmptyStringToNull = DEF_CONVERTEMPTYSTRINGTONULL;
		private string _dataField = DEF_DATAFIELD;
		private string _dataFormatString = DEF_DATAFORMATSTRING;
		private string _filterCustomOperator = DEF_FILTERCUSTOMOPERATOR;
		private FilterOperator _filterOperator;
		private string _filterValue = DEF_FILTERVALUE;
		private bool _htmlEncode = DEF_HTMLENCODE;
		private bool _htmlEncodeFormatString = DEF_HTMLENCODEFORMATSTRING;
		private string _nullDisplayText = DEF_NULLDISPLAYTEXT;
		private bool _readOnly;
		private bool _showFilter = DEF_SHOWFILTER;
		private IDictionary _valueList;

		private ColumnInfo _columnInfo; // The column info for this column
		private PropertyDescriptor _pd;
		private TableItemStyle _filterStyle;
		private C1FilterControl _filterControl;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1BoundField"/> class.
		/// </summary>
		public C1BoundField()
			: base()
		{
		}

		internal C1BoundField(ColumnInfo columnInfo)
			: this()
		{
			this.ColumnInfo = columnInfo;

			HeaderText = columnInfo.ColumnName;
			DataField = columnInfo.ColumnName;
			SortExpression = columnInfo.ColumnName;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Determines if the converted display text is applied.
		/// </summary>
		[DefaultValue(DEF_APPLYFORMATINEDITMODE)]
		[Json(true, true, DEF_APPLYFORMATINEDITMODE)]
		public virtual bool ApplyFormatInEditMode
		{
			get
			{
				return _applyFormatInEditMode;
			}
			set
			{
				_applyFormatInEditMode = value;
			}
		}

		/// <summary>
		/// Determines if values from empty, <b>DataControlField.NullDisplayText</b> cells are
		/// converted to <b>null</b> when the cell converted to a cell value.
		/// </summary>
		/// <include file='Class1.Doc.xml' path='C1GridView/C1BoundField/ConvertEmptyStringToNull/*' />
		[Json(true, true, DEF_CONVERTEMPTYSTRINGTONULL)]
		[DefaultValue(DEF_CONVERTEMPTYSTRINGTONULL)]
		public virtual bool ConvertEmptyStringToNull
		{
			get
			{
				return _convertEmptyStringToNull;
			}
			set
			{
				_convertEmptyStringToNull = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the field binded to the grid cell.
		/// </summary>
		[TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design")]
		[DefaultValue(DEF_DATAFIELD)]
		[Json(true, true, DEF_DATAFIELD)]
		public virtual string DataField
		{
			get
			{
				return _dataField;
			}
			set
			{
				if (_dataField != value)
				{
					_dataField = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the string that specifies the display format for the value that is displayed in the column.
		/// </summary>
		/// <value>
		/// The string that specifies the display format for the value that is
		/// displayed in the column. The default is String.Empty.
		/// </value>
		[DefaultValue(DEF_DATAFORMATSTRING)]
		[Json(true, true, DEF_DATAFORMATSTRING)]
		[TypeConverter("C1.Web.UI.Design.C1GridViewFormatConverter, C1.Web.UI.Design.3")]
		public virtual string DataFormatString
		{
			get
			{
				return _dataFormatString;
			}
			set
			{
				if (_dataFormatString != value)
				{
					_dataFormatString = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the custom filtering operator in filter editor.
		/// </summary>
		[DefaultValue(DEF_FILTERCUSTOMOPERATOR)]
		[Json(true, true, DEF_FILTERCUSTOMOPERATOR)]
		public virtual string FilterCustomOperator
		{
			get
			{
				return _filterCustomOperator;
			}
			set
			{
				if (_filterCustomOperator != value)
				{
					_filterCustomOperator = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the filtering operator in filter editor.
		/// </summary>
		[DefaultValue(DEF_FILTEROPERATOR)]
		[Json(true, true, DEF_FILTEROPERATOR)]
		public virtual FilterOperator FilterOperator
		{
			get
			{
				return _filterOperator;
			}
			set
			{
				if (_filterOperator != value)
				{
					_filterOperator = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the style of the column's filter row.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[Browsable(false)] // hide from designer grid-like property editor
		public TableItemStyle FilterStyle
		{
			get
			{
				if (_filterStyle == null)
				{
					_filterStyle = new TableItemStyle();
					if (IsTrackingViewState)
						((IStateManager)_filterStyle).TrackViewState();
				}
				return _filterStyle;
			}
		}

		/// <summary>
		/// Gets or sets the value that filter row will filter.
		/// </summary>
		[DefaultValue(DEF_FILTERVALUE)]
		[Json(true, true, DEF_FILTERVALUE)]
		public virtual string FilterValue
		{
			get
			{
				return _filterValue;
			}
			set
			{
				if (_filterValue != value)
				{
					_filterValue = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Determines if column will encode the cell text.
		/// </summary>
		/// <include file='Class1.Doc.xml' path='C1GridView/C1BoundField/HtmlEncode/*' />
		[Json(true, true, DEF_HTMLENCODE)]
		[DefaultValue(DEF_HTMLENCODE)]
		public virtual bool HtmlEncode
		{
			get { return _htmlEncode; }
			set
			{
				if (_htmlEncode != value)
				{
					_htmlEncode = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the text value is HTML-encoded.
		/// </summary>
		[DefaultValue(DEF_HTMLENCODEFORMATSTRING)]
		[Json(true, true, DEF_HTMLENCODEFORMATSTRING)]
		public virtual bool HtmlEncodeFormatString
		{
			set
			{
				if (_htmlEncodeFormatString != value)
				{
					_htmlEncodeFormatString = value;
					OnColumnChanged();
				}
			}
			get { return _htmlEncodeFormatString; }
		}

		/// <summary>
		/// Gets or sets the text to display instead of <b>null</b> value in value
		/// list.
		/// </summary>
		[DefaultValue(DEF_NULLDISPLAYTEXT)]
		[Json(true, true, DEF_NULLDISPLAYTEXT)]
		public virtual string NullDisplayText
		{
			get
			{
				return _nullDisplayText;
			}
			set
			{
				if (_nullDisplayText != value)
				{
					_nullDisplayText = value;
					OnColumnChanged();
				}
			}
		}
		/// <summary>
		/// Determines the display text of cell value.
		/// </summary>
		[Browsable(false)]
		public IDictionary ValueList
		{
			get { return _valueList; }
			set { _valueList = value; }
		}
		/// <summary>
		/// Determines if column is read-only.
		/// </summary>
		[DefaultValue(DEF_READONLY)]
		[Json(true, true, DEF_READONLY)]
		public virtual bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				if (_readOnly != value)
				{
					_readOnly = value;
					OnColumnChanged();
				}
			}
		}
		/// <summary>
		/// Determines if column will show filter row cell.
		/// </summary>
		[DefaultValue(DEF_SHOWFILTER)]
		[Json(true, true, DEF_SHOWFILTER)]
		public virtual bool ShowFilter
		{
			get {
				return _showFilter;
			}
			set
			{
				if (_showFilter != value)
				{
					_showFilter = value;
					OnColumnChanged();
				}
			}
		}
		#endregion

		#region Override methods
		/// <summary>
		/// Returns a string representation of C1BoundField.
		/// </summary>
		public override string ToString()
		{
			string str = DataField;
			if (string.IsNullOrEmpty(str))
				str = base.ToString();
			if (!string.IsNullOrEmpty(str))
				return str;
			return C1Localizer.GetString("Bound Column");
		}

		/// <summary>
		/// Extracts a cell value.
		/// </summary>
		/// <param name="cell">The cell to extract.</param>
		/// <param name="values">The extracted values of the cell.</param>
		/// <param name="rowType">The type of the row that the cell is contained within.</param>
		/// <param name="rowState">The state of the row that the cell is contained within.</param>
		/// <param name="includeReadonly">Whether to extract the value of readonly cells, false - the value of readonly cell should not be extracted.</param>
		public override void ExtractValuesFromCell(TableCell cell, IOrderedDictionary values, C1GridViewRowType rowType, C1GridViewRowState rowState, bool includeReadonly)
		{
			base.ExtractValuesFromCell(cell, values, rowType, rowState, includeReadonly);

			if (cell != null)
			{
				string text = null;

				// if the cell contains a control, use the text of that control if possible
				if (cell.Controls.Count > 0)
				{
					TextBox textBox = cell.Controls[0] as TextBox;
					if (textBox != null)
						text = textBox.Text;
				}
				else if (includeReadonly)
				{
					// no underlying control, so use the text value of the cell instead
					string cellText = cell.Text;
					if (cellText == "&nbsp;")
						text = string.Empty;
					else
						text = HtmlEncode ? HttpUtility.HtmlDecode(cellText) : cellText;
				}

				// convert blank text to null if required to do so
				if (text != null && (text.Length == 0 && ConvertEmptyStringToNull || text.Length > 0 && text == NullDisplayText))
				{
					text = null;
				}

				// extract the value
				string dataField = DataField;
				if (ShowFilter && rowType == C1GridViewRowType.Filter)
				{
					text = FilterValue;
				}
				if (values.Contains(dataField))
				{
					values[dataField] = text;
				}
				else
				{
					values.Add(dataField, text);
				}
			}
		}
		#endregion

		#region Protected and internal Methods

		private ColumnInfo ColumnInfo
		{
			get
			{
				return _columnInfo;
			}
			set
			{
				_columnInfo = value;
			}
		}

		internal override object getRawValues()
		{
			bool isAggregateSet = Aggregate != AggregateEnum.None;
			if ((isAggregateSet && DataFormatString.Length > 0) ||
				(Grouped && !Visible))
				return _values;
			return null;
		}

		/// <summary>
		/// Creates an empty C1BoundField field object.
		/// </summary>
		protected override C1BaseField CreateColumn()
		{
			return new C1BoundField();
		}

		/// <summary>
		/// Copies the properties of another <see cref="C1BoundField"/>
		/// object into the current object.
		/// </summary>
		/// <param name="other">An <see cref="C1BoundField"/> that represents the field to copy.</param>
		protected override void CopyPropertiesFrom(C1BaseField other)
		{
			base.CopyPropertiesFrom(other);

			C1BoundField copySource = other as C1BoundField;
			if (copySource != null)
			{
				ApplyFormatInEditMode = copySource.ApplyFormatInEditMode;
				ConvertEmptyStringToNull = copySource.ConvertEmptyStringToNull;
				DataField = copySource.DataField;
				DataFormatString = copySource.DataFormatString;
				FilterCustomOperator = copySource.FilterCustomOperator;
				FilterOperator = copySource.FilterOperator;
				FilterValue = copySource.FilterValue;
				FilterStyle.Reset();
				FilterStyle.CopyFrom(copySource.FilterStyle);
				HtmlEncode = copySource.HtmlEncode;
				HtmlEncodeFormatString = copySource.HtmlEncodeFormatString;
				NullDisplayText = copySource.NullDisplayText;
				ReadOnly = copySource.ReadOnly;
				ShowFilter = copySource.ShowFilter;
			}
		}

		/// <summary>
		/// Returns a typical value for use at design time.
		/// </summary>
		/// <param name="rowState">The state of the row that contains the cell.</param>
		/// <returns>A <see cref="System.Object"/> that contains a typical value for the field.</returns>
		protected virtual object GetDesignTimeValue(C1GridViewRowState rowState)
		{
			return C1Localizer.GetString("Databound");
		}

		/// <summary>
		/// Performs initialization tasks such as setting the default header text.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// invalidate the cache of the property descriptor of the DataField when the field is initialized
			_pd = null;
		}

		/// <summary>
		/// Initializes the cells in the column based on the state of the row
		/// they will belong to.
		/// </summary>
		/// <param name="cell">The cell to initialize.</param>
		/// <param name="columnIndex">The index of the field that the cell belongs to.</param>
		/// <param name="rowType">A <see cref="C1GridViewRowType"/> enumeration.</param>
		/// <param name="rowState">A <see cref="C1GridViewRowState"/> enumeration.</param>
		/// <remarks>
		/// Initializing a cell involves adding Web controls to the <see cref="TableCell"/>
		/// object's control collection, and also possibly attaching a <see cref="OnDataBindField"/>
		/// event handler to cell's <b>DataBinding</b> event.
		/// </remarks>
		protected internal override void InitializeCell(TableCell cell, int columnIndex, C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			base.InitializeCell(cell, columnIndex, rowType, rowState);

			switch (rowType)
			{
				case C1GridViewRowType.DataRow:
					InitializeDataCell(cell, columnIndex, rowType, rowState);
					break;
				case C1GridViewRowType.Filter:
					InitializeFilterCell(cell, columnIndex);
					break;
			}
		}

		/// <summary>
		/// Initializes the cells in the column based on the state of the row
		/// they will belong to. 
		/// </summary>
		/// <param name="cell">The cell to initialize.</param>
		/// <param name="columnIndex">The index of the field that the cell belongs to.</param>
		/// <param name="rowType">A <see cref="C1GridViewRowType"/> enumeration.</param>
		/// <param name="rowState">A <see cref="C1GridViewRowState"/> enumeration.</param>
		/// <remarks>
		/// Initializing a cell involves adding Web controls to the <b>TableCell</b>
		/// object's control collection, and also possibly attaching an <see cref="OnDataBindField"/>
		/// event handler to cell's <b>DataBinding</b> event.
		/// </remarks>
		protected virtual void InitializeDataCell(TableCell cell, int columnIndex, C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			Control c = null;
			if ((rowState & C1GridViewRowState.Edit) != 0 && !ReadOnly)
			{
				// in edit mode, initialize a text box
				TextBox editBox = new TextBox();
				cell.Controls.Add(editBox);
				c = editBox;
			}
			else
			{
				// show text in readonly cell
				c = cell;
			}

			if (c != null)
				c.DataBinding += new EventHandler(OnDataBindField);
		}

		internal Control FilterControl
		{
			get { return _filterControl; }
		}

		/// <include file='Class1.Doc.xml' path='/C1GridView/C1BoundField/FCClientID/*' />
		[Json(true, true, "")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FCClientID
		{
			get
			{
				return _filterControl == null ? string.Empty : _filterControl.ClientID;
			}
		}

		/// <summary>
		/// Initializes the filter cell.
		/// </summary>
		protected virtual void InitializeFilterCell(TableCell cell, int columnIndex)
		{
			
			if (ShowFilter)
			{
				Type fieldType = null;
				if (GridOwner != null && !GridOwner.ColumnTypes.TryGetValue(DataField, out fieldType))
					fieldType = null;

				_filterControl = new C1FilterControl(fieldType, GridOwner);
				cell.Controls.Add(_filterControl);
				_filterControl.ID = CONST_FILTERCONTROL_ID + columnIndex;
				_filterControl.FilterValue = FilterValue;
				_filterControl.FilterOperator = FilterOperator;
			}
		}

		/// <summary>
		/// Formats the value of the bound field according to the field format.
		/// </summary>
		/// <param name="dataValue">The value of the field to format.</param>
		/// <param name="encode">Determines if value should be encoded </param>
		/// <returns>A string that contains the formatted version of the bound field value.</returns>
		protected virtual string FormatDataValue(object dataValue, bool encode)
		{
			if (dataValue != null && !Convert.IsDBNull(dataValue))
			{
				string res = dataValue.ToString();

				// checking for blank here is required so that this function
				// doesn't return String.Format(DataFormatString...) which would
				// actually return non blank text in the data cell when the
				// underlying data field has an empty string.
				if (res.Length == 0 && ConvertEmptyStringToNull)
				{
					return NullDisplayText;
				}

				if (HtmlEncodeFormatString)
				{
					if (!string.IsNullOrEmpty(DataFormatString))
						res = string.Format(DataFormatString, dataValue);
					if (!string.IsNullOrEmpty(res))
					{
						if (encode)
							res = HttpUtility.HtmlEncode(res);
					}
				}
				else
				{
					// note: not possible to immediately combine the two ifs, because..
					if (res.Length > 0)
						// ..if we're encoding, the value must be transformed in two steps:
					{
						if (encode)
							res = HttpUtility.HtmlEncode(res);
					}

					// format the value
					if (DataFormatString.Length > 0)
					{
						// Note that an empty DataFormatString is not a valid format string to pass
						// to string.format()
						res = encode ? 
							string.Format(DataFormatString, res) :
							string.Format(DataFormatString, dataValue);
					}
				}
				return res;
			}
			else
			{
				if (!ConvertEmptyStringToNull)
				{
					return string.Empty;
				}
				else
				{
					return NullDisplayText;
				}
			}
		}

		internal override TableItemStyle GetCompoundStyle(CompoundStyle style)
		{
			if (style == CompoundStyle.Filter)
			{
				TableItemStyle filterStyle = new TableItemStyle();
				if (_filterStyle != null)
					filterStyle.CopyFrom(_filterStyle);
				return filterStyle;
			}
			return base.GetCompoundStyle(style);
		}

		protected internal virtual string GetFilterValue()
		{
			string filterString = string.Empty;
			string filterValue = FilterValue.Replace("'", "''");
			string columnName = EscapeColumnName(DataField);
			Type fieldType = GridOwner.ColumnTypes[DataField];
			string datetimeFormat = "{0}";

			if (fieldType.Equals(typeof(string)) || fieldType.Equals(typeof(Char)))
				datetimeFormat = "'{0}'";
			else if (fieldType.Equals(typeof(DateTime)) || fieldType.Equals(typeof(TimeSpan)))
			{
				datetimeFormat = "#{0}#";
				if (_filterOperator == FilterOperator.None ||
					_filterOperator == FilterOperator.NotContain ||
					_filterOperator == FilterOperator.BeginsWith ||
					_filterOperator == FilterOperator.EndsWith)
					_filterOperator = FilterOperator.Equals;
			}
			else if (_filterOperator == FilterOperator.None ||
					_filterOperator == FilterOperator.NotContain ||
					_filterOperator == FilterOperator.BeginsWith ||
					_filterOperator == FilterOperator.EndsWith)
				_filterOperator = FilterOperator.Equals;
	
			if (!string.IsNullOrEmpty(FilterValue))
			{
				switch (_filterOperator)
				{
					case FilterOperator.Contains:
						filterString = string.Format("[{0}] LIKE '*{1}*'", columnName, filterValue);
						break;
					case FilterOperator.NotContain:
						filterString = string.Format("[{0}] NOT LIKE '*{1}*'", columnName, filterValue);
						break;
					case FilterOperator.BeginsWith:
						filterString = string.Format("[{0}] LIKE '{1}*'", columnName, filterValue);
						break;
					case FilterOperator.EndsWith:
						filterString = string.Format("[{0}] LIKE '*{1}'", columnName, filterValue);
						break;
					case FilterOperator.Equals:
						filterString = string.Format("[{0}] = {1}", columnName, FormatComparand(fieldType, datetimeFormat, filterValue, FilterValue));
						break;
					case FilterOperator.NotEqual:
						filterString = string.Format("[{0}] <> {1}", columnName, FormatComparand(fieldType, datetimeFormat, filterValue, FilterValue));
						break;
					case FilterOperator.Greater:
						filterString = string.Format("[{0}] > {1}", columnName, FormatComparand(fieldType, datetimeFormat, filterValue, FilterValue));
						break;
					case FilterOperator.Less:
						filterString = string.Format("[{0}] < {1}", columnName, FormatComparand(fieldType, datetimeFormat, filterValue, FilterValue));
						break;
					case FilterOperator.GreaterOrEqual:
						filterString = string.Format("[{0}] >= {1}", columnName, FormatComparand(fieldType, datetimeFormat, filterValue, FilterValue));
						break;
					case FilterOperator.LessOrEqual:
						filterString = string.Format("[{0}] <= {1}", columnName, FormatComparand(fieldType, datetimeFormat, filterValue, FilterValue));
						break;
					case FilterOperator.Custom:
						filterString = string.Format(FilterCustomOperator, DataField, filterValue);
						break;
				}
			}

			switch (_filterOperator)
			{
				case FilterOperator.IsEmpty:
					filterString = string.Format("([{0}] = '') OR ([{0}] is null)", columnName);
					break;
				case FilterOperator.NotIsEmpty:
					filterString = string.Format("([{0}] <> '') AND ([{0}] is not null)", columnName);
					break;
				case FilterOperator.IsNull:
					filterString = string.Format("[{0}] is null", columnName);
					break;
				case FilterOperator.NotIsNull:
					filterString = string.Format("[{0}] is not null", columnName);
					break;
			}

			return filterString;
		}

		private static string EscapeColumnName(string name)
		{
			return name.Replace("\\", "\\\\").Replace("]", "\\]");
		}

		private static string FormatComparand(Type fieldType, string format, string quotedValue, string rawValue)
		{
			if (fieldType.Equals(typeof(string)) || fieldType.Equals(typeof(Char)))
				return string.Format(format, quotedValue);
			object value = TypeDescriptor.GetConverter(fieldType).ConvertFromInvariantString(rawValue);
			return string.Format(format, Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Gets the value of the <see cref='PropertyDescriptor.Name'/>
		/// represented by the current <see cref="C1BoundField"/> object.
		/// </summary>
		/// <param name="row">A <see cref="C1GridViewRow"/> that contains the data to display in the column.</param>
		/// <returns>
		/// The value of the data field represented by the current
		/// <see cref="C1BoundField"/> object.
		/// </returns>
		protected object GetValue(C1GridViewRow row)
		{
			if (ColumnInfo != null)
			{
				return ColumnInfo.GetValue(DataBinder.GetDataItem(row));
			}

			string dataField = DataField;
			if (!string.IsNullOrEmpty(dataField))
			{
				object data = DataBinder.GetDataItem(row);
				if (data == null)
				{
					if (!DesignMode)
						throw new System.Exception(C1Localizer.GetString("DataItem Not Found"));
				}

				// cache the PropertyDescriptor for performance.
				if (_pd == null)
				{
					_pd = TypeDescriptor.GetProperties(data).Find(dataField, true);
					if (_pd == null && !DesignMode)
					{
						throw new System.Exception(C1Localizer.GetString("DataField Not Found"));
					}
				}
				if (_pd != null && data != null)
				{
					object value = _pd.GetValue(data);
					if (!_values.ContainsKey(row.RowIndex)) //this is the data value for row-index
						_values.Add(row.RowIndex, value == null ? null : value.ToString());
					return value;
				}

				// return the text to display in cells at design time
				if (DesignMode)
				{
					return GetDesignTimeValue(row.RowState);
				}
			}
			return null;
		}

		/// <summary>
		/// Marks the starting point to begin tracking and saving changes to the control as part 
		/// of the control's view state.
		/// </summary>
		protected internal override void SetDirty()
		{
			base.SetDirty();
			if (_filterStyle != null)
				_filterStyle.SetDirty();
		}

		/// <summary>
		/// Restores the view-state information from a previous request that was saved with
		/// the <see cref="SaveViewState"/> method.
		/// </summary>
		/// <param name="savedState">An <see cref="System.Object"/> that represents the control state to be restored.</param>
		protected override void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				object[] myState = (object[])savedState;

				int length = myState.Length;
				if (length > 0 && myState[0] != null)
				{
					base.LoadViewState(myState[0]);
				}
				if (length > 1 && myState[1] != null)
				{
					((IStateManager)FilterStyle).LoadViewState(myState[1]);
				}
			}
		}

		/// <summary>
		/// Saves any state that was modified after the <see cref="TrackViewState"/> method
		/// was invoked.
		/// </summary>
		/// <returns>
		/// An <see cref="System.Object"/> that represents the control state to be restored.
		/// </returns>
		protected override object SaveViewState()
		{
			object[] myState = new object[2];

			myState[0] = base.SaveViewState();
			myState[1] = (_filterStyle != null) ? ((IStateManager)_filterStyle).SaveViewState() : null;

			if (!AllIsNull(myState))
				return myState;
			return null;
		}

		///<summary>
		/// Causes the tracking of state changes between the time when button is created and displayed in the browser.
		///</summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			if (_filterStyle != null)
				((IStateManager)_filterStyle).TrackViewState();
		}
		#endregion

		#region State handling

		/// <summary>
		/// Restores the state of the field from its deserialized JSON representation.
		/// </summary>
		/// <param name="state">The deserialized state.</param>
		protected override void RestoreStateFromJson(object state)
		{
			base.RestoreStateFromJson(state);

			Hashtable map = (Hashtable)state;
			if (map == null)
			{
				this._applyFormatInEditMode = DEF_APPLYFORMATINEDITMODE;
				this._convertEmptyStringToNull = DEF_CONVERTEMPTYSTRINGTONULL;
				this._dataField = DEF_DATAFIELD;
				this._dataFormatString = DEF_DATAFORMATSTRING;
				this._filterCustomOperator = DEF_FILTERCUSTOMOPERATOR;
				this._filterOperator = DEF_FILTEROPERATOR;
				this._filterValue = DEF_FILTERVALUE;
				this._htmlEncode = DEF_HTMLENCODE;
				this._htmlEncodeFormatString = DEF_HTMLENCODEFORMATSTRING;
				this._nullDisplayText = DEF_NULLDISPLAYTEXT;
				this._readOnly = DEF_READONLY;
				this._showFilter = DEF_SHOWFILTER;
				return;
			}

			Object value;
			value = map["ApplyFormatInEditMode"];
			this._applyFormatInEditMode = (value == null) ? DEF_APPLYFORMATINEDITMODE : (bool)value;
			value = map["ConvertEmptyStringToNull"];
			this._convertEmptyStringToNull = (value == null) ? DEF_CONVERTEMPTYSTRINGTONULL : (bool)value;
			value = map["DataField"];
			this._dataField = (value == null) ? DEF_DATAFIELD : (string)value;
			value = map["DataFormatString"];
			this._dataFormatString = (value == null) ? DEF_DATAFORMATSTRING : (string)value;
			value = map["FilterCustomOperator"];
			this._filterCustomOperator = (value == null) ? DEF_FILTERCUSTOMOPERATOR : (string)value;
			value = map["FilterOperator"];
			this._filterOperator = (value == null) ? DEF_FILTEROPERATOR : (FilterOperator)value;
			value = map["FilterValue"];
			this._filterValue = (value == null) ? DEF_FILTERVALUE : (string)value;
			value = map["HtmlEncode"];
			this._htmlEncode = (value == null) ? DEF_HTMLENCODE : (bool)value;
			value = map["HtmlEncodeFormatString"];
			this._htmlEncodeFormatString = (value == null) ? DEF_HTMLENCODEFORMATSTRING : (bool)value;
			value = map["NullDisplayText"];
			this._nullDisplayText = (value == null) ? DEF_NULLDISPLAYTEXT : (string)value;
			value = map["ReadOnly"];
			this._readOnly = (value == null) ? DEF_READONLY : (bool)value;
			value = map["ShowFilter"];
			this._showFilter = (value == null) ? DEF_SHOWFILTER : (bool)value;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Handles the <see cref="Control.DataBinding"/> events of an
		/// <see cref="C1BoundField"/> object.
		/// </summary>
		/// <include file='Class1.Doc.xml' path='C1GridView/C1BoundField/OnDataBindField/*' />
		protected virtual void OnDataBindField(object sender, EventArgs e)
		{
			Control c = (Control)sender;

			C1GridViewRow row = (C1GridViewRow)c.NamingContainer;
			TableCell cell = sender as TableCell;

			object value = GetValue(row);
			string formattedValue = this.FormatDataValue(value, HtmlEncode && cell != null);
			if (cell != null)
			{
				if (ValueList != null)
				{
					string strKey = formattedValue;
					object strText = ValueList[strKey];
					if (strText != null)
						formattedValue = strText.ToString();
				}
				//Set visible cells with &nbsp; text if its text is empty to maintain backwards compatibility with client-side script.
				if (formattedValue.Length == 0)
					formattedValue = "&nbsp;";
				((TableCell)sender).Text = formattedValue;
				return;
			}

			TextBox textBox = sender as TextBox;
			if (textBox != null)
			{
				if (ApplyFormatInEditMode)
				{
					textBox.Text = formattedValue;
					return;
				}
				
				if (value != null)
					textBox.Text = value.ToString();
			}
		}

		#endregion
	}
}
