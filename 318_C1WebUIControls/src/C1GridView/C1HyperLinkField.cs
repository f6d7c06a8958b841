using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web;
using System.Web.UI.Design;
using C1.Util;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Represents a field in a <see cref="C1GridView"/> control that displays its contents
	/// in a <see cref="System.Web.UI.WebControls.HyperLink "/> control.
	/// </summary>
	public class C1HyperLinkField : C1Field
	{
		#region ** fields
		/// <summary>
		/// All seven string options default to empty, and an empty name or format string means "not
		/// used" throughout this class.
		/// </summary>
		private string _dataNavigateUrlField = _DEF_DATANAVIGATEURLFIELD;
		private string _dataNavigateUrlFormatString = _DEF_DATANAVIGATEURLFORMATSTRING;
		private string _dataTextField = _DEF_DATATEXTFIELD;
		private string _dataTextFormatString = _DEF_DATATEXTFORMATSTRING;
		private string _navigateUrl = _DEF_NAVIGATEURL;
		private string _target = _DEF_TARGET;
		private string _text = _DEF_TEXT;
		//
		private PropertyDescriptor _urlFieldDesc;
		/// <summary>
		/// Lookups for DataTextField and DataNavigateUrlField. They are cached after the first row
		/// binds and reused for every later row, so all data items are expected to expose the same
		/// properties. Initialize resets both to null.
		/// </summary>
		private PropertyDescriptor _textFieldDesc;

		private const string _DEF_DATANAVIGATEURLFIELD = "";
		private const string _DEF_DATANAVIGATEURLFORMATSTRING = "";
		private const string _DEF_DATATEXTFIELD = "";
		private const string _DEF_DATATEXTFORMATSTRING = "";
		private const string _DEF_NAVIGATEURL = "";
		private const string _DEF_TARGET = "";
		private const string _DEF_TEXT = "";
		#endregion

		#region ** options

		/// <summary>
		/// Gets or sets the name of the field that provides the URL to link to when the
		/// field is displayed as a hyperlink.
		/// </summary>
		[DefaultValue(_DEF_DATANAVIGATEURLFIELD)]
		[Json(true, true, _DEF_DATANAVIGATEURLFIELD)] //DataNavigateUrlField
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public virtual string DataNavigateUrlField
		{
			get { return _dataNavigateUrlField; }
			set
			{
				// Change notification fires only on a real change. Assigning the same value again
				// does not raise OnColumnChanged.
				if (_dataNavigateUrlField != value)
				{
					_dataNavigateUrlField = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the URL format string to apply to the DataNavigateUrlField 
		/// property for the field.
		/// </summary>
		[DefaultValue(_DEF_DATANAVIGATEURLFORMATSTRING)]
		[Json(true, true, _DEF_DATANAVIGATEURLFORMATSTRING)] //DataNavigateUrlFormatString
		[TypeConverter("C1.Web.UI.Design.C1GridViewFormatConverter, C1.Web.UI.Design.3")]
		public virtual string DataNavigateUrlFormatString
		{
			get { return _dataNavigateUrlFormatString; }
			set
			{
				if (_dataNavigateUrlFormatString != value)
				{
					_dataNavigateUrlFormatString = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the field from the data source to bind to the Text property of the
		/// HyperLink control displayed in the field.
		/// </summary>
		[DefaultValue(_DEF_DATATEXTFIELD)]
		[Json(true, true, _DEF_DATATEXTFIELD)] //DataTextField
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public virtual string DataTextField
		{
			get { return _dataTextField; }
			set
			{
				if (_dataTextField != value)
				{
					_dataTextField = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the format string to apply to the value displayed in the hyperlink.
		/// </summary>
		[DefaultValue(_DEF_DATATEXTFORMATSTRING)]
		[Json(true, true, _DEF_DATATEXTFORMATSTRING)] //DataTextFormatString
		[TypeConverter("C1.Web.UI.Design.C1GridViewFormatConverter, C1.Web.UI.Design.3")] 
		public virtual string DataTextFormatString
		{
			get { return _dataTextFormatString; }
			set
			{
				if (_dataTextFormatString != value)
				{
					_dataTextFormatString = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the URL to link to when the field is displayed as a hyperlink.
		/// The property gets or sets is the URL itself, the DataNavigateUrlField 
		/// property gets or sets the name of the data source field to use to determine 
		/// the URL.
		/// </summary>
		[DefaultValue(_DEF_NAVIGATEURL)]
		[Json(true, true, _DEF_NAVIGATEURL)] //NavigateUrl
		public virtual string NavigateUrl
		{
			get { return _navigateUrl; }
			set
			{
				if (_navigateUrl != value)
				{
					_navigateUrl = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the frame in which the HyperLink control is rendered.
		/// </summary>
		[DefaultValue(_DEF_TARGET)]
		[Json(true, true, _DEF_TARGET)] //Target
		[TypeConverter(typeof(TargetConverter))]
		public virtual string Target
		{
			get { return _target; }
			set
			{
				if (_target != value)
				{
					_target = value;
					OnColumnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text displayed for the hyperlink.
		/// </summary>
		[DefaultValue(_DEF_TEXT)]
		[Json(true, true, _DEF_TEXT)] //Text
		public virtual string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					OnColumnChanged();
				}
			}
		}
		#endregion

		#region ** methods
		/// <summary>
		/// Determines the string representation of the C1HyperLinkField
		/// object.
		/// </summary>
		/// <returns>
		/// <para>
		/// A <see cref="String"/> containing the <see cref="Text"/>.
		/// </para>
		/// </returns>
		public override string ToString()
		{
			// A column with no Text shows the localized generic name instead, for example in
			// designer lists.
			return !string.IsNullOrEmpty(Text) ? Text : C1Localizer.GetString("HyperLink Column");
		}

		/// <summary>
		/// Creates a new instance of the <see cref="C1HyperLinkField "/> class.
		/// </summary>
		/// <returns>
		/// A <see cref="C1BaseField"/> that represents the new instance.
		/// </returns>
		protected override C1BaseField CreateColumn()
		{
			return new C1HyperLinkField();
		}

		/// <summary>
		/// Copies the write-only properties of the specified instance to this instance.
		/// </summary>
		/// <param name="other">
		/// The <see cref="C1BaseField "/> that represents the object to be copied.
		/// </param>
		protected override void CopyPropertiesFrom(C1BaseField other)
		{
			// The base properties are copied first. The hyperlink-specific ones are copied only
			// when the source is also a C1HyperLinkField; any other field type contributes just
			// its base properties.
			base.CopyPropertiesFrom(other);
			C1HyperLinkField hyperLinkField = other as C1HyperLinkField;
			if (hyperLinkField != null)
			{
				// Copying goes through the setters, so every value that differs raises
				// OnColumnChanged.
				DataNavigateUrlField = hyperLinkField.DataNavigateUrlField;
				DataNavigateUrlFormatString = hyperLinkField.DataNavigateUrlFormatString;
				DataTextField = hyperLinkField.DataTextField;
				DataTextFormatString = hyperLinkField.DataTextFormatString;
				NavigateUrl = hyperLinkField.NavigateUrl;
				Target = hyperLinkField.Target;
				Text = hyperLinkField.Text;
			}
		}

		/// <summary>
		/// Converts a value, using specified format string, to a string that can be 
		/// displayed in the hyperlink.
		/// </summary>
		/// <param name="dataUrlValue">
		/// An Object that contains the data value to convert to a string.
		/// </param>
		/// <returns>
		/// A string that contains the formatted data value.
		/// </returns>
		protected virtual string FormatDataNavigateUrlValue(object dataUrlValue)
		{
			// If it's an empty string or not data value, return an empty string.
			string formattedValue = String.Empty;

			// If the data value is not null, format it.
			if ((dataUrlValue != null) && !(Convert.IsDBNull(dataUrlValue)))
			{
				// If DataNavigateUrlFormatString not empty, return the formatted value.
				if (DataNavigateUrlFormatString.Length == 0)
				{
					// With no format string, the raw value's ToString is used unchanged.
					formattedValue = dataUrlValue.ToString();
				}
				else
				{
					// The value fills placeholder {0}. For example, "~/item.aspx?id={0}" with 42
					// gives "~/item.aspx?id=42". A malformed format string throws FormatException
					// during binding.
					formattedValue = String.Format(DataNavigateUrlFormatString, dataUrlValue);
				}
			}
			// Return the formatted data value.
			return formattedValue;
		}

		/// <summary>
		/// Converts a value, using specified format string, to a string that can be 
		/// displayed in the hyperlink.
		/// </summary>
		/// <param name="dataTextValue">
		/// An Object that contains the data value to convert to a string.
		/// </param>
		/// <returns>
		/// A string that contains the formatted data value.
		/// </returns>
		protected virtual string FormatDataTextValue(object dataTextValue)
		{
			// Null and DBNull both produce an empty string, never null.
			string formattedValue = String.Empty;

			// If the data value is not null, format it.
			if ((dataTextValue != null) && !(Convert.IsDBNull(dataTextValue)))
			{
				// If DataTextFormatString not empty, then format value.
				if (DataTextFormatString.Length == 0)
				{
					formattedValue = dataTextValue.ToString();
				}
				else
				{
					// Example: format "Order {0:D5}" with 42 gives "Order 00042".
					formattedValue = String.Format(DataTextFormatString, dataTextValue);
				}
			}
			return formattedValue;
		}

		/// <summary>
		/// Initializes the tracked state of the C1HyperLinkField.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// initialize PropertyDescriptors
			_textFieldDesc = null;
			// Clearing the caches makes the next bind look up the descriptors again against the
			// current data item type.
			_urlFieldDesc = null;
		}

		/// <summary>
		/// Initializes the specified <see cref="System.Web.UI.WebControls.TableCell"/> object by 
		/// adding a <see cref="System.Web.UI.WebControls.HyperLink"/> control to the cell.
		/// </summary>
		/// <param name="cell">
		/// A <see cref="System.Web.UI.WebControls.TableCell"/> that represents the cell being 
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
		protected internal override void InitializeCell(System.Web.UI.WebControls.TableCell cell, 
			int columnIndex, C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			// The base initialization runs first, so the hyperlink is added after whatever the
			// base puts in the cell.
			base.InitializeCell(cell, columnIndex, rowType, rowState);

			// we handle only rows (not headers and footers)
			if (rowType != C1GridViewRowType.Header && 
				rowType != C1GridViewRowType.Footer &&
				rowType != C1GridViewRowType.GroupColumn)
			{
				// Only data-bearing rows get a link. Header, footer and group column rows keep
				// just the base content.
				HyperLink hyperLinkControl = new HyperLink();

				// HyperLink Controls Init
				hyperLinkControl.Text = Text;
				hyperLinkControl.NavigateUrl = NavigateUrl;
				hyperLinkControl.Target = Target;

				// handle databinding
				if (DataNavigateUrlField.Length != 0 || DataTextField.Length != 0)
				{
					// The handler is attached only if at least one data field is named. A column
					// with neither field set never touches the data item.
					hyperLinkControl.DataBinding += new EventHandler(OnDataBindColumn);						
				}

				cell.Controls.Add(hyperLinkControl);
			}
		}

		/// <summary>
		/// Binds the field to the current data item.
		/// </summary>
		/// <param name="sender">
		/// An object that contains the event sender.
		/// </param>
		/// <param name="e">
		/// An EventArgs that contains the event data.
		/// </param>
		private void OnDataBindColumn(object sender, EventArgs e)
		{
			HyperLink hyperLink = (HyperLink)sender;

			// The link's naming container must be a C1GridViewRow; otherwise this cast throws.
			object dataItem = ((C1GridViewRow)hyperLink.NamingContainer).DataItem;

			// cache the PropertyDescriptor object
			if (_textFieldDesc == null)
			{
				// Descriptors are matched ignoring case, so "name" finds a property "Name".
				PropertyDescriptorCollection itemProps = TypeDescriptor.GetProperties(dataItem);

				if (DataTextField.Length != 0)
				{
					_textFieldDesc = itemProps.Find(DataTextField, true);
					if (_textFieldDesc == null && !DesignMode)
					{
						// An unknown field name fails the whole bind at run time. In design mode
						// the descriptor stays null and a placeholder is shown instead.
						throw new Exception(C1Localizer.GetString("DataTextField Not Found"));
					}
				}
			}
			// cache the PropertyDescriptor object
			if (_urlFieldDesc == null)
			{
				// This block is independent of the text lookup: a null text descriptor does not
				// stop the URL descriptor from being resolved, and vice versa.
				PropertyDescriptorCollection itemProps = TypeDescriptor.GetProperties(dataItem);

				if (DataNavigateUrlField.Length != 0)
				{
					_urlFieldDesc = itemProps.Find(DataNavigateUrlField, true);
					if (_urlFieldDesc == null && !DesignMode)
					{
						throw new Exception(C1Localizer.GetString("DataNavigateUrlField Not Found"));
					}
				}
			}

			// set the text
			if (_textFieldDesc != null)
			{
				hyperLink.Text = FormatDataTextValue(_textFieldDesc.GetValue(dataItem));
			}
			else if (DesignMode && DataTextField.Length != 0)
			{
				// Design-time placeholder text, shown because there is no real data item to read.
				hyperLink.Text = C1Localizer.GetString("Databound");
			}

			// set the ULR
			if (_urlFieldDesc != null)
			{
				hyperLink.NavigateUrl = FormatDataNavigateUrlValue(_urlFieldDesc.GetValue(dataItem));
			}
			else if (DesignMode && DataNavigateUrlField.Length != 0)
			{
				// Design-time placeholder URL, for the same reason.
				hyperLink.NavigateUrl = "url";
			}
		}
		#endregion

        #region ** json serialization support
        protected override void RestoreStateFromJson(object state)
        {
            base.RestoreStateFromJson(state);
            // State is expected to be a Hashtable keyed by property name, or null.
            System.Collections.Hashtable dic = (System.Collections.Hashtable)state;
            if (dic == null)
            {
                // A null state resets every option to its default.
                _dataNavigateUrlField = _DEF_DATANAVIGATEURLFIELD;
                _dataNavigateUrlFormatString = _DEF_DATANAVIGATEURLFORMATSTRING;
                _dataTextField = _DEF_DATATEXTFIELD;
                _dataTextFormatString = _DEF_DATATEXTFORMATSTRING;
                _navigateUrl = _DEF_NAVIGATEURL;
                _target = _DEF_TARGET;
                _text = _DEF_TEXT;
                return;
            }
            // Fields are written directly, not through the setters, so restoring state raises no
            // OnColumnChanged. A missing key falls back to the default.
            _dataNavigateUrlField = dic["DataNavigateUrlField"] != null ? (string)dic["DataNavigateUrlField"] : _DEF_DATANAVIGATEURLFIELD; //DataNavigateUrlField
            _dataNavigateUrlFormatString = dic["DataNavigateUrlFormatString"] != null ? (string)dic["DataNavigateUrlFormatString"] : _DEF_DATANAVIGATEURLFORMATSTRING; //DataNavigateUrlFormatString
            _dataTextField = dic["DataTextField"] != null ? (string)(_dataTextField = (string)dic["DataTextField"]) : _DEF_DATATEXTFIELD; //DataTextField
            _dataTextFormatString = dic["DataTextFormatString"] != null ? (string)dic["DataTextFormatString"] : _DEF_DATATEXTFORMATSTRING; //DataTextFormatString
            _navigateUrl = dic["NavigateUrl"] != null ? (string)dic["NavigateUrl"] : _DEF_NAVIGATEURL; //NavigateUrl
            _target = dic["Target"] != null ? (string)dic["Target"] : _DEF_TARGET; //Target
            _text = dic["Text"] != null ? (string)dic["Text"] : _DEF_TEXT; //Text
        }
        #endregion
    }
}
