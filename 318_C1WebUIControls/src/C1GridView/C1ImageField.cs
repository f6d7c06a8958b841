using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI.Design;
using System.Drawing.Design;
using C1.Util;
using C1.Web.UI.Localization;


namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Represents a field in a <see cref="C1GridView"/> control that displays its
	/// contents in a <see cref="System.Web.UI.WebControls.Image"/> control.
	/// </summary>
	public class C1ImageField : C1Field
	{
		#region ** fields
		/// <summary>
		/// Image options. An empty column name or format string means "not used".
		/// </summary>
		private string _alternateText = _DEF_ALTERNATETEXT;
		private bool _convertEmptyStringToNull = _DEF_CONVERTEMPTYSTRINGTONULL;
		private string _dataAlternateTextColumn = _DEF_DATAALTERNATETEXTCOLUMN;
		private string _dataAlternateTextFormatString = _DEF_DATAALTERNATETEXTFORMATSTRING;
		private string _dataImageUrlColumn = _DEF_DATAIMAGEURLCOLUMN;
		private string _dataImageUrlFormatString = _DEF_DATAIMAGEURLFORMATSTRING;
		private string _nullDisplayText = _DEF_NULLDISPLAYTEXT;
		private string _nullImageUrl = _DEF_NULLIMAGEURL;
		private bool _readOnly = _DEF_READONLY;
		//
		private PropertyDescriptor _alternateTextColumnPD;
		/// <summary>
		/// Cached lookups for DataAlternateTextColumn and DataImageUrlColumn. GetValue fills them
		/// on first use and reuses them for later rows; Initialize clears them.
		/// </summary>
		private PropertyDescriptor _imageUrlColumnPD;

		private const string _DEF_ALTERNATETEXT = "";
		private const bool _DEF_CONVERTEMPTYSTRINGTONULL = true;
		private const string _DEF_DATAALTERNATETEXTCOLUMN = "";
		private const string _DEF_DATAALTERNATETEXTFORMATSTRING = "";
		private const string _DEF_DATAIMAGEURLCOLUMN = "";
		private const string _DEF_DATAIMAGEURLFORMATSTRING = "";
		private const string _DEF_NULLDISPLAYTEXT = "";
		private const string _DEF_NULLIMAGEURL = "";
		private const bool _DEF_READONLY = false;
		#endregion

		#region ** Properties
		/// <summary>
		/// Gets or sets alternate text to display when the image is unavailable or
		/// when the browser does not support images.
		/// </summary>
		[DefaultValue(_DEF_ALTERNATETEXT)]
		[Json(true, true, _DEF_ALTERNATETEXT)] //AlternateText
		public virtual string AlternateText
		{
			get { return _alternateText; }
			set
			{
				if (_alternateText != value)
				{
					_alternateText = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to save null values to the data source if the TextBox 
		/// control in the EditItemTemplate column is set to an empty string.
		/// </summary>
		[DefaultValue(_DEF_CONVERTEMPTYSTRINGTONULL)]
		[Json(true, true, _DEF_CONVERTEMPTYSTRINGTONULL)] //ConvertEmptyStringToNull
		public virtual bool ConvertEmptyStringToNull
		{
			get { return _convertEmptyStringToNull; }
			// Unlike the other options, this setter raises no OnColumnChanged.
			set { _convertEmptyStringToNull = value; }
		}

		/// <summary>
		/// Gets or sets the name of the field that binds to 
		/// <see cref="System.Web.UI.WebControls.Image.AlternateText"/> property.
		/// </summary>
		[DefaultValue(_DEF_DATAALTERNATETEXTCOLUMN)]
		[Json(true, true, _DEF_DATAALTERNATETEXTCOLUMN)] //DataAlternateTextColumn
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public virtual string DataAlternateTextColumn
		{
			get { return _dataAlternateTextColumn; }
			set
			{
				if (_dataAlternateTextColumn != value)
				{
					_dataAlternateTextColumn = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the format string that is applied to the bound value of the column
		/// that the <see cref="DataAlternateTextColumn"/> property specifies and that is
		/// assigned to the <see cref="System.Web.UI.WebControls.Image.AlternateText"/> property.
		/// </summary>
		[DefaultValue(_DEF_DATAALTERNATETEXTFORMATSTRING)]
		[Json(true, true, _DEF_DATAALTERNATETEXTFORMATSTRING)] //DataAlternateTextFormatString
		public virtual string DataAlternateTextFormatString
		{
			get { return _dataAlternateTextFormatString; }
			set
			{
				if (_dataAlternateTextFormatString != value)
				{
					_dataAlternateTextFormatString = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the field that binds to 
		/// <see cref="System.Web.UI.WebControls.Image.ImageUrl"/> property.
		/// </summary>
		[DefaultValue(_DEF_DATAIMAGEURLCOLUMN)]
		[Json(true, true, _DEF_DATAIMAGEURLCOLUMN)] //DataImageUrlColumn
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public virtual string DataImageUrlColumn
		{
			get { return _dataImageUrlColumn; }
			set
			{
				if (_dataImageUrlColumn != value)
				{
					_dataImageUrlColumn = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the format string that is applied to the bound value of the column
		/// that the <see cref="DataImageUrlColumn"/> property specifies and that is
		/// assigned to the <see cref="System.Web.UI.WebControls.Image.ImageUrl"/> property.
		/// </summary>
		[DefaultValue(_DEF_DATAIMAGEURLFORMATSTRING)]
		[Json(true, true, _DEF_DATAIMAGEURLFORMATSTRING)] //DataImageUrlFormatString
		public virtual string DataImageUrlFormatString
		{
			get { return _dataImageUrlFormatString; }
			set
			{
				if (_dataImageUrlFormatString != value)
				{
					_dataImageUrlFormatString = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text to display in place of the image if the
		/// image's value is null.
		/// </summary>
		[DefaultValue(_DEF_NULLDISPLAYTEXT)]
		[Json(true, true, _DEF_NULLDISPLAYTEXT)] //NullDisplayText
		public virtual string NullDisplayText
		{
			get { return _nullDisplayText; }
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
		/// Gets or sets the image to display when the value of the cell is null.
		/// </summary>
		[DefaultValue(_DEF_NULLIMAGEURL)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[Json(true, true, _DEF_NULLIMAGEURL)] //NullImageUrl
		public virtual string NullImageUrl
		{
			get { return _nullImageUrl; }
			set
			{
				if (_nullImageUrl != value)
				{
					_nullImageUrl = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether image field is read only.
		/// </summary>
		[DefaultValue(_DEF_READONLY)]
		[Json(true, true, _DEF_READONLY)] //ReadOnly
		public virtual bool ReadOnly
		{
			get { return _readOnly; }
			set
			{
				if (_readOnly != value)
				{
					_readOnly = value;
					OnColumnChanged();
				}
			}
		}
		#endregion

		#region ** methods
		/// <summary>
		/// Determines the string representation of the C1ImageField
		/// object.
		/// </summary>
		/// <returns>
		/// <para>
		/// A <see cref="String"/> containing the <see cref="System.Object.ToString"/>.
		/// </para>
		/// </returns>
		public override string ToString()
		{
			string s = base.ToString();
			// Falls back to the localized generic name when the base gives an empty string.
			return !string.IsNullOrEmpty(s) ? s : C1Localizer.GetString("Image Column");
		}

		/// <summary>
		/// Creates a new instance of the <see cref="C1ImageField"/> class.
		/// </summary>
		/// <returns>
		/// A <see cref="C1BaseField"/> that represents the new instance.
		/// </returns>
		protected override C1BaseField CreateColumn()
		{
			return new C1ImageField();
		}

		/// <summary>
		/// Copies the write-only properties of the specified instance to this instance.
		/// </summary>
		/// <param name="other">
		/// The <see cref="C1BaseField"/> that represents the object to be copied.
		/// </param>
		protected override void CopyPropertiesFrom(C1BaseField other)
		{
			base.CopyPropertiesFrom(other);
			// Options are copied only from another C1ImageField. Through the setters, each changed
			// value except ConvertEmptyStringToNull raises OnColumnChanged.
			C1ImageField imageField = other as C1ImageField;
			if (imageField != null)
			{
				AlternateText = imageField.AlternateText;
				ConvertEmptyStringToNull = imageField.ConvertEmptyStringToNull;
				DataAlternateTextColumn = imageField.DataAlternateTextColumn;
				DataAlternateTextFormatString = imageField.DataAlternateTextFormatString;
				DataImageUrlColumn = imageField.DataImageUrlColumn;
				DataImageUrlFormatString = imageField.DataImageUrlFormatString;
				NullDisplayText = imageField.NullDisplayText;
				NullImageUrl = imageField.NullImageUrl;
				ReadOnly = imageField.ReadOnly;
			}
		}

		/// <summary>
		/// Initializes the tracked state of the C1ImageField.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// initialize PropertyDescriptors
			_alternateTextColumnPD = null;
			// Forces the next bind to look the descriptors up again.
			_imageUrlColumnPD = null;
		}

		/// <summary>
		/// Initializes the specified <see cref="TableCell"/> object by adding either a
		/// <see cref="TextBox"/> control (for <see cref="ReadOnly"/> = false)
		/// or <see cref="Image"/> and <see cref="Label"/> controls (for <see cref="ReadOnly"/> = true) to
		/// the cell.
		/// </summary>
		/// <param name="cell">
		/// A <see cref="TableCell"/> that represents the cell being 
		/// initialized.
		/// </param>
		/// <param name="columnIndex">
		/// The zero-based index of the column to which the cell belongs.
		/// </param>
		/// <param name="rowType">
		/// A <see cref="C1GridViewRowType"/> enumeration that represents the type of
		/// row.
		/// </param>
		/// <param name="rowState">
		/// A <see cref="C1GridViewRowState"/> enumeration that represents the state of
		/// row.
		/// </param>
		protected internal override void InitializeCell(TableCell cell, int columnIndex,
			C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			base.InitializeCell(cell, columnIndex, rowType, rowState);

			// Only data rows with an image column get bound content. Header, footer and other
			// rows, and columns without DataImageUrlColumn, keep only the base content.
			if (rowType == C1GridViewRowType.DataRow && !string.IsNullOrEmpty(DataImageUrlColumn))
				InitializeDataCell(cell, columnIndex, rowType, rowState);
		}

		/// <summary>
		/// Initializes the specified <see cref="TableCell"/> object for data 
		/// binding by adding either a <see cref="TextBox"/> control or 
		/// <see cref="Image"/> and <see cref="Label"/> control to the 
		/// cell.
		/// </summary>
		/// <param name="cell">
		/// A <see cref="TableCell"/> that represents the cell being 
		/// initialized.
		/// </param>
		/// <param name="columnIndex">
		/// The zero-based index of the column to which the cell belongs.
		/// </param>
		/// <param name="rowType">
		/// A <see cref="C1GridViewRowType"/> enumeration that represents the type of
		/// row.
		/// </param>
		/// <param name="rowState">
		/// A <see cref="C1GridViewRowState"/> enumeration that represents the state of
		/// row.
		/// </param>
		protected virtual void InitializeDataCell(TableCell cell, int columnIndex, 
			C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			// add textBox for edit mode only
			System.Web.UI.Control control = null;
			// A text box is used only when the row state includes Edit and the field is not
			// ReadOnly. Every other state shows the image view.
			if ((rowState & C1GridViewRowState.Edit) != 0 && !ReadOnly)
			{
				control = new TextBox();
				cell.Controls.Add(control);
			}
			// in otherwise case - add image and label (this label will be visible only in design mode)
			else
			{
				// In the image view the binding handler hangs on the cell itself. OnDataBindField
				// uses a non-null cell sender to tell this case from the text box case.
				control = cell;

				// The Image must be at index 0 and the Label at index 1. OnDataBindField and
				// ExtractValuesFromCell read them by position. In design mode no children are
				// added, and the cell text carries a placeholder.
				if (!this.DesignMode)
				{
					cell.Controls.Add(new Image());
					cell.Controls.Add(new Label());
				}
			}
			
			// Invisible fields are never bound, so their controls keep empty values.
			if (Visible)
				control.DataBinding += new EventHandler(OnDataBindField);
		}

		/// <summary>
		/// Extracts the field's value if the control has any field-specific contents,
		/// and stores the value in the specified dictionary.
		/// </summary>
		/// <param name="cell">
		/// A <see cref="TableCell"/> that contains the values of his fields.
		/// </param>
		/// <param name="values">
		/// An <see cref="IOrderedDictionary"/> that represents the values.
		/// </param>
		/// <param name="rowType">
		/// A <see cref="C1GridViewRowType"/> enumeration that represents the type of row.
		/// </param>
		/// <param name="rowState">
		/// A <see cref="C1GridViewRowState"/> enumeration that represents the state of row.
		/// </param>
		/// <param name="includeReadonly">
		/// True to include the value of a field whose <see cref="ReadOnly"/> property is
		/// set to true; otherwise, false.
		/// </param>
		public override void ExtractValuesFromCell(TableCell cell, IOrderedDictionary values, 
			C1GridViewRowType rowType, C1GridViewRowState rowState, bool includeReadonly)
		{
			// Only the first child control is inspected. A text box yields its text. An image
			// yields its URL only when includeReadonly is true, and a hidden image, shown for a
			// null value, contributes null.
			if (cell.Controls.Count > 0)
			{
				object newValue = null;
				bool value = false;

				TextBox textBox = cell.Controls[0] as TextBox;

				// we have text box
				if (textBox != null)
				{
					newValue = textBox.Text;
					value = true;
				}
				else
				{
					Image image = cell.Controls[0] as Image;
					if (image != null)
					{
						if (includeReadonly)
						{
							if (image.Visible)
								newValue = image.ImageUrl;
							value = true;
						}
					}
				}
				
				if (value)
				{
					// With ConvertEmptyStringToNull, an empty text box or image URL is stored as
					// null rather than "".
					if (ConvertEmptyStringToNull && String.IsNullOrEmpty((string)newValue))
						newValue = null;

					// The value is keyed by DataImageUrlColumn. An existing entry is overwritten,
					// so duplicates never arise.
					string columnName = DataImageUrlColumn;
					if (values.Contains(columnName))
						values[columnName] = newValue;
					else
						values.Add(columnName, newValue);
				}
			}
		}

		/// <summary>
		/// Converts a value, using specified format string, to a string that 
		/// can be displayed by <see cref="Image"/> control.
		/// </summary>
		/// <param name="dataValue">
		/// An Object that contains the data value to convert to a string.
		/// </param>
		/// <returns>
		/// A string that contains the formatted data value.
		/// </returns>
		protected virtual string FormatImageUrlValue(object dataValue)
		{
			// Null and DBNull give null, which OnDataBindField treats as a missing image. A value
			// whose ToString is empty gives "", which is treated as missing only when
			// ConvertEmptyStringToNull is set.
			if (dataValue != null && !Convert.IsDBNull(dataValue))
			{
				string value = dataValue.ToString();

				if (String.IsNullOrEmpty(value))
					return String.Empty;

				if (String.IsNullOrEmpty(DataImageUrlFormatString))
					return value;

				// The original value, not its string, fills {0}. For example, "~/img/{0}.png" with
				// 7 gives "~/img/7.png".
				return String.Format(DataImageUrlFormatString, dataValue);
			}
			return null;
		}

		/// <summary>
		/// Converts a value, using specified format string, to a string that 
		/// can be displayed by <see cref="Image"/> control.
		/// </summary>
		/// <param name="row">
		/// The <see cref="C1GridViewRow"/> the data item of which contains a field value 
		/// for the <see cref="System.Web.UI.WebControls.Image.AlternateText"/> 
		/// property.
		/// </param>
		/// <returns>
		/// A string that contains the formatted data value.
		/// </returns>
		protected virtual string FormatAlternateText(C1GridViewRow row)
		{
			// Without a data column, the static AlternateText is used for every row.
			if (!String.IsNullOrEmpty(DataAlternateTextColumn))
			{
				object value = GetValue(row, DataAlternateTextColumn, ref _alternateTextColumnPD);
				
				// we have only text value in DataBoundImage.AlternateText, so perform
				// convertation.
				string textValue = String.Empty;
				// The format string wins even for a null value, whose placeholder becomes empty.
				// For example, "Photo of {0}" with null gives "Photo of ".
				if (!String.IsNullOrEmpty(DataAlternateTextFormatString))
					textValue = String.Format(DataAlternateTextFormatString, value);
				else if (value != null && !Convert.IsDBNull(value))
					textValue = value.ToString();
				
				return textValue;
			}
			return AlternateText;
		}
		
		/// <summary>
		/// Gets value of specified field from the row`s data item.
		/// </summary>
		/// <param name="row">
		/// The <see cref="C1GridViewRow"/> whose data item holds the field value.
		/// </param>
		/// <param name="fieldName">
		/// The name of desired data field.
		/// </param>
		/// <param name="pd">
		/// The reference to the <see cref="PropertyDescriptor"/> object that allows access
		/// to required property of the data item.
		/// </param>
		/// <returns>
		/// The value of the designated data field.
		/// </returns>
		protected virtual object GetValue(C1GridViewRow row, string fieldName, ref PropertyDescriptor pd)
		{
			// Outside design mode a row without a data item throws. In design mode the lookup
			// continues and returns null.
			object data = DataBinder.GetDataItem(row);
			if (data == null && !DesignMode)
				throw new Exception(C1Localizer.GetString("DataItem Not Found"));

			// The descriptor is resolved once through the ref argument, so the caller's cache
			// field is filled. Matching ignores case.
			if (pd == null)
			{
				PropertyDescriptorCollection itemProps = TypeDescriptor.GetProperties(data);
				pd = itemProps.Find(fieldName, true);

				if (pd == null && !DesignMode)
					throw new Exception(C1Localizer.GetString("DataField Not Found"));
			}
			if (pd != null && data != null)
				return pd.GetValue(data);

			// Reached only when the descriptor or the data item is null. Outside design mode both
			// checks above have already thrown in those cases, so this returns null in design
			// mode.
			return DesignMode ? null : data;
		}

		/// <summary>
		/// Gets the value that is displayed by any field-specific values in design mode.
		/// </summary>
		/// <param name="rowState">
		/// A <see cref="C1GridViewRowState"/> enumeration that represents the state of row.
		/// </param>
		protected virtual string GetDesignTimeValue(C1GridViewRowState rowState)
		{
			return C1Localizer.GetString("Databound");
		}

		/// <summary>
		/// Binds field data to the item. This method is called when the 
		/// DataBinding event occurs.
		/// </summary>
		/// <param name="sender">
		/// The C1ImageField object that is being data bound.
		/// </param>
		/// <param name="e">
		/// An EventArgs that contains the event data.
		/// </param>
		protected virtual void OnDataBindField(object sender, EventArgs e)
		{
			// The sender is either the cell (image view) or the TextBox (edit view). Both must sit
			// inside a C1GridViewRow, or the cast throws.
			C1GridViewRow row = (C1GridViewRow)((System.Web.UI.Control)sender).NamingContainer;
			TableCell cell = sender as TableCell;

			// display value in design mode
			if (DesignMode)
			{
				// In design mode no data is read; the cell shows only the placeholder text.
				cell.Text = GetDesignTimeValue(row.RowState);
				return;
			}

			object dataValue = GetValue(row, DataImageUrlColumn, ref _imageUrlColumnPD);
			string ImageUrl = FormatImageUrlValue(dataValue);

			//
			// when we bind to <c1:C1Image> definition
			if (cell != null)
			{
				Image image = (Image)cell.Controls[0];
				Label label = (Label)cell.Controls[1];
				// The label is hidden unless the value turns out to be missing.
				label.Visible = false; // turn off by default

				// handle null value
				if ((ImageUrl == null) || (ConvertEmptyStringToNull && ImageUrl.Length == 0))
				{
					// if NullImageUrl is specified, display null image
					if (!String.IsNullOrEmpty(NullImageUrl))
					{
						// NullImageUrl takes precedence over NullDisplayText when both are set.
						ImageUrl = NullImageUrl;
					}
					// otherwise, display the NullDisplayText if it's specified
					else
					{
						// The image is hidden and the label shows NullDisplayText, which may
						// itself be empty.
						image.Visible = false;
						label.Visible = true;
						label.Text = NullDisplayText;
					}
				}

				// Assigned even when the image is hidden, so a missing value leaves it null or
				// empty.
				image.ImageUrl = ImageUrl;
				// The alternate text is computed for every row, including rows with a missing
				// value.
				image.AlternateText = FormatAlternateText(row);

				return;
			}

			//
			// when we bind to <EditItemTemplate> definition
			TextBox textBox = sender as TextBox;
			if (textBox != null)
			{
				// The text box gets the raw value, not the formatted URL. For a null value it is
				// left untouched. A DBNull value shows its own ToString.
				if (dataValue != null)
				{
					textBox.Text = dataValue.ToString();
					textBox.ToolTip = FormatAlternateText(row);
				}
			}
		}
		#endregion

        #region ** json serialization support
        protected override void RestoreStateFromJson(object state)
        {
            base.RestoreStateFromJson(state);
            // Same contract as the hyperlink column: null resets to defaults, and each missing key
            // falls back to its default without raising change notifications.
            System.Collections.Hashtable dic = (System.Collections.Hashtable)state;
            if (dic == null)
            {
                _alternateText = _DEF_ALTERNATETEXT;
                _convertEmptyStringToNull = _DEF_CONVERTEMPTYSTRINGTONULL;
                _dataAlternateTextColumn = _DEF_DATAALTERNATETEXTCOLUMN;
                _dataAlternateTextFormatString = _DEF_DATAALTERNATETEXTFORMATSTRING;
                _dataImageUrlColumn = _DEF_DATAIMAGEURLCOLUMN;
                _dataImageUrlFormatString = _DEF_DATAIMAGEURLFORMATSTRING;
                _nullDisplayText = _DEF_NULLDISPLAYTEXT;
                _nullImageUrl = _DEF_NULLIMAGEURL;
                _readOnly = _DEF_READONLY;
                return;
            }
            _alternateText = dic["AlternateText"] != null ? (string)dic["AlternateText"] : _DEF_ALTERNATETEXT; //AlternateText
            // Bool entries must be boxed booleans, or this cast throws.
            _convertEmptyStringToNull = dic["ConvertEmptyStringToNull"] != null ? (bool)dic["ConvertEmptyStringToNull"] : _DEF_CONVERTEMPTYSTRINGTONULL; //ConvertEmptyStringToNull
            _dataAlternateTextColumn = dic["DataAlternateTextColumn"] != null ? (string)dic["DataAlternateTextColumn"] : _DEF_DATAALTERNATETEXTCOLUMN; //DataAlternateTextColumn
            _dataAlternateTextFormatString = dic["DataAlternateTextFormatString"] != null ? (string)dic["DataAlternateTextFormatString"] : _DEF_DATAALTERNATETEXTFORMATSTRING; //DataAlternateTextFormatString
            _dataImageUrlColumn = dic["DataImageUrlColumn"] != null ? (string)dic["DataImageUrlColumn"] : _DEF_DATAIMAGEURLCOLUMN; //DataImageUrlColumn
            _dataImageUrlFormatString = dic["DataImageUrlFormatString"] != null ? (string)dic["DataImageUrlFormatString"] : _DEF_DATAIMAGEURLFORMATSTRING; //DataImageUrlFormatString
            _nullDisplayText = dic["NullDisplayText"] != null ? (string)dic["NullDisplayText"] : _DEF_NULLDISPLAYTEXT; //NullDisplayText
            _nullImageUrl = dic["NullImageUrl"] != null ? (string)dic["NullImageUrl"] : _DEF_NULLIMAGEURL; //NullImageUrl
            _readOnly = dic["ReadOnly"] != null ? (bool)dic["ReadOnly"] : _DEF_READONLY; //ReadOnly
        }
        #endregion
    }
}
