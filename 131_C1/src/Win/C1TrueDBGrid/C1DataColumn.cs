using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Reflection;
using System.Xml.Serialization;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Util;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// C1DataColumn class implements the programming model for a C1TrueDBGrid column.
	/// Each column in a C1TrueDBGrid must have C1DataColumn objects associated with them.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1DataColumn
	{
		// grid that this columns belongs to
		internal C1.Win.C1TrueDBGrid.BaseGrid.Frame m_owner;

		internal PropertyDescriptor m_desc;

		// flag- does this column represent a relation
		private bool m_relation = false;

		// is this a child-side statetransition  for hierarchial record navigation
		private RelationState m_relationState = RelationState.Normal;

		// hierarchy level for this column with respect to the datamember
		private int m_level = 0;

		// ordinal position for the column
		private int m_ordinal;

		private string m_filterText = string.Empty;

		private string m_filterOperator = string.Empty;

		private string m_filterEscape = "*%";

		private string _filterWaterMark = string.Empty;

		private string m_footerText = string.Empty;

		// button picture
		private Image m_buttonPicture;
		private int _buttonPicIdx = 0;
		private object _buttonPicTag = null;

		// column caption text 
		private string m_caption = string.Empty;

		// databound source data field
		internal string m_dataField = string.Empty;

		// maximum size of the data- number of chars
		private int m_dataWidth = 0;

		// default value of the data
		private string m_defaultValue = string.Empty;

		// mask string for edit access e.g. 99-999
		private string m_editMask = string.Empty;

		// flag whether literals reflected in the data
		private bool m_editMaskUpdate;

		// filter button picture
		private Image m_filterButtonPicture;

		private Keys _filterKeys = Keys.None;
		private int _filterButtonPicIdx = 0;

		// ValueItems object
		private ValueItems m_valueItems;

		// the ImeMode used to edit this column
		private ImeMode _imeMode = ImeMode.Inherit;

		// format style for scalar type values
		private string m_numberFormat = string.Empty;

		// name of the C1TrueDBDropdown linked to this column
		internal string m_dropdownName = string.Empty;

		// a usefull tag
		private object m_tag;

		// type for column
		internal Type _type = typeof(System.String);

		// sorting direction of the column
		internal SortDirEnum m_sortDir = SortDirEnum.None;

		internal AggregateEnum _aggregate = AggregateEnum.None;

		// object for grouping information
		internal GroupInfo _groupInfo;

		// C1TrueDBDropdown object for the Dropdown property.
		private C1TrueDBDropdown m_DropDown;

		internal C1TrueDBDropdown m_internalDropDown;

		// C1EmbeddedEditor object for the embedded editor
		internal C1EmbeddedEditor _editor;

		// flag to mark columns to show/hide.
		internal bool m_selected;

		private bool _autoFilter = false;

		private string _autoFilterText = "(All)";

		internal C1FilterVal[] _filterVals;

		private bool _filterMultiSelect = false;

		private char _filterSeparator = ',';

		internal bool _enableDateTimeEditor = true;

		private string _filterApplyText = "&Apply";

		private string _filterCancelText = "&Close";

		private string _filterClearText = "C&lear";

		internal IC1ColumnFilter _filter;
		
		internal AllowFiltering _allowFiltering = AllowFiltering.Default;

		internal ColumnStyleInfo _colStyleInfo = new ColumnStyleInfo();

		internal delegate void DataColumnEventHandler(object sender, DataColumnEventArgs e);

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataColumn"/> class based on a <see cref="PropertyDescriptor" />.
		/// This should only be called by the schema column create.
		/// </summary>
		/// <param name="p"></param>
		/// <param name="owner"></param>
		internal C1DataColumn(PropertyDescriptor p, C1.Win.C1TrueDBGrid.BaseGrid.Frame owner)
		{
			this.m_owner = owner;

			this.m_desc = p;

			this.m_dataField = p.Name;

			this.m_caption = p.DisplayName;

			init();

			// Boolean fields are shown as check boxes by default.
			if (p.PropertyType == typeof(bool))
			{
				this.m_valueItems.Presentation = PresentationEnum.CheckBox;
			}

			// DateTime fields use the short date format "d" unless something else sets a format
			// later.
			if (p.PropertyType == typeof(DateTime))
				this.NumberFormat = "d"; // general short date format

			// Column styles are not applied in design mode, so style values from the descriptor do
			// not end up in the designer's saved settings.
			if(m_owner.UseColumnStyles && !m_owner.isDesignMode())
				this.SetFieldStyles(p);
		}

		/// <summary>
		/// Copy Constructor.  This should only be called by the internal column getter.
		/// </summary> 
		internal C1DataColumn(C1DataColumn other)
		{
			this.m_owner = other.m_owner;
			this.m_desc = other.m_desc;
			this.m_relation = other.m_relation;
			this.m_relationState = other.m_relationState;
			this.m_level = other.m_level;
			this.m_ordinal = other.m_ordinal;
			this.m_filterText = other.m_filterText;
			this.m_footerText = other.m_footerText;
			this.m_buttonPicture = other.m_buttonPicture;
			this.m_caption = other.m_caption;
			this.m_dataField = other.m_dataField;
			this.m_dataWidth = other.m_dataWidth;
			this.m_defaultValue = other.m_defaultValue;
			this.m_editMask = other.m_editMask;
			this.m_editMaskUpdate = other.m_editMaskUpdate;
			this.m_filterButtonPicture = other.m_filterButtonPicture;
			// The ValueItems and drop-down objects are shared with the source column, not
			// duplicated.
			this.m_valueItems = other.m_valueItems;
			this.m_numberFormat = other.m_numberFormat;
			this.m_tag = other.m_tag;
			this.m_dropdownName = other.m_dropdownName;
			this.m_sortDir = other.m_sortDir;
			this.m_DropDown = other.m_DropDown;
			this.m_internalDropDown = other.m_internalDropDown;
			this._aggregate = other._aggregate;
			_type = other._type;
			_autoFilter = other._autoFilter;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataColumn"/> class.
		/// Creates a new instance of C1DataColumn for C1TrueDBGrid.
		///	</summary>
		public C1DataColumn()
		{
			this.init();
		}

		/// <summary>
		/// Creates a new instance of C1DataColumn for C1TrueDBGrid
		/// </summary>
		/// <param name="Caption"></param>
		/// <param name="datatype"></param>
		public C1DataColumn(String Caption, Type datatype)
		{
			this.m_caption = Caption;
			this._type = datatype;
			this.init();

			if (this._type == typeof(bool))
			{
				this.m_valueItems.Presentation = PresentationEnum.CheckBox;
			}

		}

		/// <summary>
		/// Creates a new instance of C1DataColumn for C1TrueDBGrid
		/// </summary>
		/// <param name="Caption"></param>
		/// <param name="datafield"></param>
		/// <param name="datatype"></param>
		public C1DataColumn(String Caption, String datafield, Type datatype)
		{
			this.m_caption = Caption;
			this._type = datatype;
			this.m_dataField = datafield;
			this.init();

			if (this._type == typeof(bool))
			{
				this.m_valueItems.Presentation = PresentationEnum.CheckBox;
			}

		}

		private void ResetFieldStyles()
		{
			// Only a drop-down created by SetFieldStyles is removed here; a drop-down assigned by
			// the user is left on the column.
			if (_colStyleInfo._useColumnStyleDrop)
			{
				this.m_owner.Controls.Remove(this.DropDown);
				this.DropDown = null;
			}
			
			// Restores the values saved by SetFieldStyles, so this must run only after that method
			// has recorded them.
			this.Caption = this._colStyleInfo._originalCaption;
			this.NumberFormat = this._colStyleInfo._originalFormat;
			this.EditMask = this._colStyleInfo._originalEditMask;
			this.EnableDateTimeEditor = this._colStyleInfo._originalDataTimeEditor;
			this.ValueItems.Translate = this._colStyleInfo._originalTranslate;
		}

		private IDictionary GetStyleInfo(PropertyDescriptor propDesc)
		{
			// The style dictionary is found by reflection, so any descriptor type that exposes a
			// parameterless C1DataGetColumnInfo method can supply column styles; other descriptors
			// yield null.
			MethodInfo methInfo = propDesc.GetType().GetMethod("C1DataGetColumnInfo");
			IDictionary dict = null;
			if (methInfo != null && methInfo.GetParameters().Length == 0)
				dict = methInfo.Invoke(propDesc, null) as IDictionary;
			return dict;
		}

		internal void SetFieldStyles()
		{
			if (this.m_desc != null)
				SetFieldStyles(this.m_desc);
		}

		/// <summary>
		/// Applies styles from the descriptor's info dictionary and records each original value
		/// first, so that ResetFieldStyles can undo them.
		/// </summary>
		private void SetFieldStyles(PropertyDescriptor p)
		{
			IDictionary dict = this.GetStyleInfo(p);
			if (dict == null)
				return;
			// An "ItemList" entry makes a new drop-down control bound to the list, added to the
			// owner's controls, and later removed again by ResetFieldStyles.
			object items = dict["ItemList"];
			if (items != null)
			{
				C1TrueDBDropdown util = new C1TrueDBDropdown();
				this.m_owner.Controls.Add(util);

				util.SetDataBinding(items, "");
				util.ValueMember = "Value";

				// The original Translate flag is saved before the DropDown setter below can switch
				// Translate on.
				this._colStyleInfo._originalTranslate = this.ValueItems.Translate;

				// In lookup mode the hidden "Value" column is stored and "DisplayValue" is shown;
				// otherwise the value column is shown as it is.
				if (dict.Contains("ItemListIsLookup") && (bool)dict["ItemListIsLookup"])
				{

					_colStyleInfo._translate = true;
					
					util.DisplayMember = "DisplayValue";					
					util.ValueTranslate = true;
					util.DisplayColumns["Value"].Visible = false;					
				}

				util.BorderStyle = BorderStyle.FixedSingle;
				util.DropdownWidth = DropdownWidthEnum.Column;
				util.RowDivider.Style = LineStyleEnum.None;
				util.ColumnHeaders = false;
				// The drop-down is sized to show MaxComboItems rows with no header; with a row
				// height of 18 and 8 items it is 144 pixels tall.
				util.Height = util._rowHeight * this.m_valueItems.MaxComboItems;
				util.m_splits[0].DisplayColumns[0].Style.HorizontalAlignment = AlignHorzEnum.Near;
				util.m_splits[0].HScrollBar.Style = ScrollBarStyleEnum.None;
				util.ExtendRightColumn = true;
				this.DropDown = util;
				this._colStyleInfo._useColumnStyleDrop = true;
			}

			if (dict != null)
			{
				if (dict.Contains("Visible"))
				{
					// 0 means hidden and 1 means shown; the field is written only when the
					// dictionary carries "Visible".
					this._colStyleInfo._useColumnStyleVisible = 0;
					if ((bool)dict["Visible"])
						this._colStyleInfo._useColumnStyleVisible = 1;	// we know to show this column
				}

				if (dict.Contains("HorizontalAlignment"))
				{
					this._colStyleInfo._useColumnStyleHAlign = (int)dict["HorizontalAlignment"];
				}

				if (dict.Contains("Width"))
				{
					this._colStyleInfo._useColumnStyleWidth = (int)dict["Width"];
				}

				// Each original value is saved even when the key is missing, so a reset writes
				// back the same value and has no effect.
				this._colStyleInfo._originalCaption = this.Caption;
				if(dict.Contains("Caption"))
					this.Caption = (string)dict["Caption"];

				this._colStyleInfo._originalFormat = this.NumberFormat;
				if(dict.Contains("Format"))
					this.NumberFormat = (string)dict["Format"];

				this._colStyleInfo._originalEditMask = this.EditMask;
				if(dict.Contains("EditMask"))
					this.EditMask = (string)dict["EditMask"];

				this._colStyleInfo._originalDataTimeEditor = this.EnableDateTimeEditor;
				if(dict.Contains("DateTimeInput"))
					this.EnableDateTimeEditor = (bool)dict["DateTimeInput"];
			}
		}

		/// <summary>
		/// Initializes basic component properties.
		/// </summary>
		private void init()
		{
			this.m_valueItems = new ValueItems(this);
			this._groupInfo = new GroupInfo(this);
		}

		private Control findctl(Control c, string name)
		{
			foreach (Control child in c.Controls)
			{
				if (child.Name == name)
				{
					return child;
				}

				Control ch2 = findctl(child, name);
				if (ch2 != null)
				{
					return ch2;
				}
			}

			return null;
		}

		/// <summary>
		/// Resolves serialized references after loading: picture indexes into the owner's image
		/// list and the drop-down name into a control found under ctl.
		/// </summary>
		internal void Attach(Control ctl)
		{
			if (this.m_owner != null)
			{
				// map button images
				if (this._buttonPicIdx != 0)
				{
					this.m_buttonPicture = this.m_owner.m_propImages[this._buttonPicIdx];
				}

				if (this._filterButtonPicIdx != 0)
				{
					this.m_filterButtonPicture = this.m_owner.m_propImages[this._filterButtonPicIdx];
				}

				if (this._buttonPicTag != null && this.m_buttonPicture != null)
				{
					this.m_buttonPicture.Tag = this._buttonPicTag;
				}
			}
			// prepare ValueItems structure
			this.m_valueItems.Attach(this);

			// Searches the whole control tree under ctl, depth first, and takes the first control
			// whose name matches.
			if (ctl != null && this.m_dropdownName.Length > 0)
			{
				this.DropDown = findctl(ctl, m_dropdownName) as C1TrueDBDropdown;
			}
		}

		/// <summary>
		/// Attaches the datafield with the coresponding propertyDescriptor object.
		/// </summary>
		/// <param name="props"></param>
		internal void Attach(PropertyDescriptorCollection props)
		{
			if(props != null && this.m_dataField.Length > 0)
			{
				// A data field that is not in props leaves m_desc null, which makes the column act
				// as unbound in DataType.
				this.m_desc = props[this.m_dataField];
				if(this.m_owner.UseColumnStyles && !this.m_owner.isDesignMode())
					SetFieldStyles(this.m_desc);
			}
		}

		/// <summary>
		/// Applies or removes descriptor styles, then pushes the change to the display column of
		/// every split that contains this column.
		/// </summary>
		internal void UpdateFieldStyles(bool set)
		{
			if(this.m_desc != null)
			{
				if(set)
				{
					SetFieldStyles(this.m_desc);	// set it
					for(int s=0; s < this.m_owner.m_splits.Count; s++)
					{
						if(this.m_owner.m_splits[s].m_columns.IndexOf(this)!=-1)
							this.m_owner.m_splits[s].m_columns[this].ApplyColumnStyle();
					}
				}
				else
				{
					ResetFieldStyles();
					for(int s=0; s < this.m_owner.m_splits.Count; s++)
					{
						if(this.m_owner.m_splits[s].m_columns.IndexOf(this)!=-1)
							this.m_owner.m_splits[s].m_columns[this].ResetColumnStyle();
					}
				}
			}
		}

		internal void Attach(PropertyDescriptor p)
		{
			this.m_desc = p;
			if(this.m_owner.UseColumnStyles && !this.m_owner.isDesignMode())
				this.UpdateFieldStyles(true);
		}

		/// <summary>
		/// Returns a string representation of the column, derived from its caption.
		/// </summary>
		/// <returns>String representation of the column, derived from its caption.</returns>
		public override string ToString()
		{
			return this.m_caption;
		}

		/// <summary>
		/// True when the current view is on the add-new row and the before-insert step has not yet
		/// been raised, so the next write must first create the record.
		/// </summary>
		private bool shouldAddNew()
		{
			return (this.m_owner.m_views.CurrentView.OnAddNewRow() &&
				!this.m_owner.m_beforeInsertRaised);
		}


		#region ** events
		/// <summary>
		/// Occurs when the properties of a <see cref="C1DataColumn"/> have changed.
		/// </summary>
		internal event DataColumnEventHandler DataColumnChanged;

		/// <summary>
		/// Raises the <see cref="DataColumnChanged"/> event.
		/// </summary>
		internal void OnChanged()
		{
			if (DataColumnChanged != null)
				DataColumnChanged(this, new DataColumnEventArgs(this));
		}

		internal event DataColumnEventHandler ExpressionChanged;

		internal void OnExpressionChanged()
		{
			if (ExpressionChanged != null)
				ExpressionChanged(this, new DataColumnEventArgs(this));
		}

		internal event DataColumnEventHandler FooterExpressionChanged;

		internal void OnFooterExpressionChanged()
		{
			if (FooterExpressionChanged != null)
				FooterExpressionChanged(this, new DataColumnEventArgs(this));
		}
		#endregion
		#region ** properties
		/// <summary>
		/// Specifies the level in a hierarchical datasource.
		/// </summary>
		/// <value></value>
		/// <example>
		/// DataRelation("MyRelation") could have a level of 1 with two columns of a level 0
		/// DataRow would be a level 0.
		/// </example>
		[XmlAttribute, DefaultValue(0), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Specifies the level in a hierarchical datasource.")]
		public int Level
		{
			get { return this.m_level; }
			set { this.m_level = value; }
		}

		/// <summary>
		/// the ordinal position of the column within the grid relative to the datamember
		/// </summary>
		internal int Ordinal
		{
			get { return this.m_ordinal; }
			set { this.m_ordinal = value; }
		}

		internal void setButton(bool bval)
		{
			this.m_owner.m_views.setButton(this, bval);
		}

		internal bool IsCombo
		{
			get
			{
				// The column counts as a combo only while its own internal drop-down is still one
				// of the owner's controls.
				return m_owner != null && m_internalDropDown != null && m_owner.Controls.Contains(m_internalDropDown);
			}
		}

		/// <summary>
		/// Turning the combo off removes and disposes the internal drop-down; turning it on again
		/// always makes a fresh one.
		/// </summary>
		internal void setCombo(bool bval)
		{
			if(this.m_owner == null)
				return;

			setButton(bval);
			if (bval)
			{
				this.m_internalDropDown = new C1TrueDBDropdown();	
				this.m_internalDropDown.ExtendRightColumn = true;
				this.m_owner.Controls.Add(this.m_internalDropDown);
			}
			else
			{
				if (this.m_internalDropDown != null)
				{
					this.m_owner.Controls.Remove(this.m_internalDropDown);
					this.m_internalDropDown.Dispose();
					this.m_internalDropDown = null;
				}
			}
		}

		private object getValue(string s)
		{
			if (this.m_valueItems.Translate)
				s = this.m_valueItems.getValue(s);

			return s;
		}

		/// <summary>
		/// A negative row reads the current row from the owner; isDataSource reads by row in the
		/// data source, not through the view's sorting and filtering.
		/// </summary>
		private object getValue(int row, bool isDataSource = false)
		{
			object val = null;
			if (row < 0)
			{
				val = this.m_owner.GetData(this);
			}
			else
			{
                if (isDataSource)
                    val = this.m_owner.GetData(row, this, -1);
                else
					val = this.m_owner.m_views.CurrentView.GetRawEditData(row, this.m_owner.m_views.CurrentView.m_columns[this]);
			}

			return val;
		}

		/// <summary>
		/// Returns display text, translated through ValueItems when translation is on; a value with
		/// no matching item keeps its raw text.
		/// </summary>
		private string getDispValue(int row)
		{
			string s = String.Empty;

			if (row < 0)
			{
				s = this.m_owner.GetDisplayData(this).ToString();
			}
			else
				s = this.m_owner.m_views.CurrentView.GetData(row,
					this.m_owner.m_views.CurrentView.m_columns[this], -1).ToString();

			if(this.m_valueItems.Translate)
			{
				ValueItem item = this.m_valueItems.TranslateValue(s);
				if(item != null)
					s = item.DisplayValue.ToString();
			}

			return s;
		}

		// protected property used for deserialization.
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		[XmlAttribute]
		protected internal bool Relation
		{
			get { return m_relation; }
			set { m_relation = value;	}
		}

		// protected property used for deserialization.
		protected internal RelationState RelationState
		{
			get { return m_relationState; }
			set {m_relationState = value;}
		}

		/// <summary>
		/// Returns the type of aggregate computed for a grouped row.
		/// </summary>
		[DefaultValue(AggregateEnum.None)]
		[C1Description("Returns the type of aggregate computed for a grouped row.")]
		public AggregateEnum Aggregate
		{
			get { return this._aggregate; }
			set { this._aggregate = value; }
		}

		/// <summary>
		/// Resets the image shown in a drop-down button in a column.
		/// </summary>
		public void ResetButtonPicture()
		{
			this.ButtonPicture = null;
		}
			
		/// <summary>
		/// Gets or sets the image shown in a drop-down button in a column.
		/// </summary>
		[Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		C1Description("Gets or sets the image shown in a drop-down button in a column.")]
		public Image ButtonPicture
		{
			get { return this.m_buttonPicture; }
			set
			{
				this.m_buttonPicture = value;
				OnChanged();
			}
		}

		// used to serialize the buttonpicture via an index.
		[DefaultValue(0), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected int buttonPicIdx
		{
			// The getter rebuilds the index from the live image, so the stored field is only
			// trusted during loading; an image not in the list yields -1.
			get 
			{ 
				this._buttonPicIdx = 0;
				if(m_owner != null && this.m_buttonPicture != null)
					this._buttonPicIdx = this.m_owner.m_propImages.IndexOf(this.m_buttonPicture); 
				return this._buttonPicIdx;
			}
			set 
			{ 
				this._buttonPicIdx = value;
			}
		}

		// used to serialize the buttonpicture tag..
		[DefaultValue(null), TypeConverter(typeof(System.ComponentModel.StringConverter)), 
		Localizable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected string buttonPicTag
		{
			get 
			{
				// The tag is saved only as a string; the cast throws if the picture's tag is some
				// other type.
				this._buttonPicTag = null;
				if(this.m_buttonPicture != null)
					this._buttonPicTag = m_buttonPicture.Tag;
			   return (string)this._buttonPicTag;
			}
			set { this._buttonPicTag = value; }
		}

		/// <summary>
		/// Sets or retrieves column heading text.
		/// </summary>
		[XmlAttribute, C1Description("Sets or retrieves column heading text.")]
		public string Caption
		{
			get { return this.m_caption;}
			set
			{
				// Expressions refer to a column by caption only when its data field is not a valid
				// column name, so only then do they need renaming.
				string oldCaption = m_caption;
				this.m_caption = value;
				if (oldCaption != value && m_owner != null && !m_owner.IsValidColumnName(this.DataField))
				{
					string oldValue = oldCaption;
					string newValue = m_caption;

					if (IsExpressionColumn)
						m_owner.RenameExpressionEditor(oldValue, newValue, (BaseGrid.ExpressionType.Grid));
					if (!String.IsNullOrEmpty(this.FooterExpression))
						m_owner.RenameExpressionEditor(oldValue, newValue, (BaseGrid.ExpressionType.Footer));
				}
				OnChanged();
			}
		}

		/// <summary>
		/// Sets or retrieves whether data in this column has been modified by the user.
		/// </summary>
		/// <remarks>A value of True may fire the beforeUpdate event.  Requires the grid to not be in addonly mode.</remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Sets or retrieves whether data in this column has been modified by the user.")]
		public bool DataChanged
		{
			get 
			{
				return this.m_owner.IsDirty(this);
			}
			set
			{
				// Setting true writes the current value back to itself, which marks the cell dirty
				// through SetData.
				if(value)
				{
					if(!this.m_owner.IsDirty(this))
					{
						this.Value = Value;
					}
				}
				else
				{
					if(this.m_owner.IsDirty(this))
					{
						// Clearing the flag undoes the change only while this column's cell is
						// being edited; otherwise a dirty column stays dirty.
						if (this.m_owner.m_curCellModified != null && this.m_owner.m_views.CurrentView.m_editActive &&
							((this.m_owner.m_curCellModified.dc == this))
							)
						{
							this.m_owner.ResetData(this);
							if (this.m_owner.m_views.CurrentView.m_editActive)
								this.m_owner.m_views.CurrentView.EditorModified = false;				
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the database field name for a column.
		/// </summary>
		/// <remarks>This property is read/write before the grid is initialized.</remarks>
		[XmlAttribute, C1Description("Sets or retrieves the database field name for a column.")]
		public string DataField
		{
			get { return m_dataField; }
			set 
			{
				if (this.m_dataField != value)
				{
					string oldvalue = m_dataField;
					this.m_dataField = value;
					if (m_owner != null)
					{
						// Rebinds the column to the schema entry for the new field, which may
						// change DataType.
						this.m_desc = this.m_owner.AttachSchemaCol(this);

						bool isExpr = IsExpressionColumn;
						bool isFooterExpr = !String.IsNullOrEmpty(this.FooterExpression);
						if (isExpr || isFooterExpr)
						{
							// The old name in expressions is the old data field if it was a valid
							// column name, otherwise the caption.
							string oldValue = m_owner.IsValidColumnName(oldvalue) ? oldvalue : Caption;
							string newValue = m_dataField;

							if (isExpr)
								m_owner.RenameExpressionEditor(oldValue, newValue, (BaseGrid.ExpressionType.Grid));
							if (isFooterExpr)
								m_owner.RenameExpressionEditor(oldValue, newValue, (BaseGrid.ExpressionType.Footer));
						}
					}
				}


			}
		}

		/// <summary>
		/// Gets or sets the type of object stored for a column.
		/// </summary>
		/// <remarks>This property is read/write only before the grid is initialized.</remarks>
		[DefaultValue(typeof(System.String)), TypeConverter(typeof(DataTypeConverter)), C1Description("Gets or sets the type of object stored for a column."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type DataType
		{
			// A bound column reports its descriptor's type; _type is used only while no descriptor
			// is attached.
			get { return m_desc == null ? this._type : this.m_desc.PropertyType; }
			set
			{
				if (this.m_owner != null)
				{
					// Once the column is in a grid, changing the type of a bound column throws.
					if ((DataField.Length > 0) || (this.m_desc != null))
						throw new System.InvalidOperationException(C1Localizer.GetString("Can not change the type of a bound column"));
				}
				this._type = value;
			}
		}

		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue("System.String")]
		protected internal string DataTypeInternal
		{
			get
			{
				return (this.DataType.ToString());
			}
			set
			{
				// An unknown type name gives null from Type.GetType, which becomes the stored
				// type.
				this.DataType = Type.GetType(value);
			}
		}

		/// <summary>
		/// Sets or retrieves the maximum number of characters which may be entered for cells in this column.
		/// </summary>
		/// <remarks>For the in-cell text box editor- this sets the maximum number of characters that may be entered in a cell.</remarks>
		[DefaultValue(0), XmlAttribute, C1Description("Sets or retrieves the maximum number of characters which may be entered for cells in this column.")]
		public int DataWidth
		{
			get { return this.m_dataWidth; }
			set { this.m_dataWidth = value; }
		}

		/// <summary>
		/// Sets or retrieves the default cell value for a column.
		/// </summary>
		/// <remarks>The Default value is used when new records are added.</remarks>
		[DefaultValue(""), XmlAttribute, C1Description("Sets or retrieves the default cell value for a column.")]
		public string DefaultValue
		{
			get { return this.m_defaultValue; }
			set { this.m_defaultValue = value; }
		}

		/// <summary>
		/// Sets or retrieves the input edit mask for a column.
		/// </summary>
		/// <remarks><para>EditMask uses the following tokens:
		/// <list type="bullet">
		/// <item>
		/// <term>
		/// 9 - Numeric, character or space.
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// # - Numeric of space
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// ? - Character or space only character by default
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// # - Numeric will not accept + or -.
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// & - All printable character required
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// \ - Allow next character as literal
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// Other characters are treated as literals.
		/// </term>
		/// </item>
		/// </list>
		/// </para>
		/// <para>EditMask uses the following modifiers:
		/// <list type="bullet">
		/// <item>
		/// <term>
		/// [] Optional area [###]  # is not required
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// greater symbol forces upper case.
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// less symbol forces lower case.
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// % Percent 1-100
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// # Numeric
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// ! Numeric left justified
		/// </term>
		/// </item>
		/// <item>
		/// <term>
		/// # Numeric right justified
		/// </term>
		/// </item>
		/// </list>
		/// </para>
		///</remarks>
		[XmlAttribute, DefaultValue(""), C1Description("Sets or retrieves the input edit mask for a column.")]
		[Editor("C1.Win.C1TrueDBGrid.Design.GaldaZoMaskUITypeEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(UITypeEditor))]
		public string EditMask
		{
			get { return this.m_editMask; }	
			set { this.m_editMask = value; }
		}

		/// <summary>
		/// Sets or retrieves how literal characters in edit mask are updated to the underlying data source.
		/// </summary>
		[DefaultValue(false), XmlAttribute, C1Description("Sets or retrieves how literal characters in edit mask are updated to the underlying data source.")]
		public bool EditMaskUpdate
		{
			get { return this.m_editMaskUpdate; }
			set { this.m_editMaskUpdate = value; }
		}

		/// <summary>
		/// Sets the editor that is used to edit cell data.
		/// </summary>
		/// <remarks>Use the Editor property to set / retrieve an embedded editor's properties like a <see cref="TextBox"/>.</remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Sets the editor that is used to edit cell data.")]
		public Control Editor
		{
			get { return this._editor == null ? null : this._editor.control; }
			set
			{
				if (value == null)
					this._editor = null;
				else
				{
					this._editor = new C1EmbeddedEditor(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a DateTime picker is used to edit this column.
		/// </summary>
		[XmlAttribute, DefaultValue(true)]
		[C1Description("Gets or sets a value indicating whether a DateTime picker is used to edit this column.")]
		public bool EnableDateTimeEditor
		{
			get
			{
				return this._enableDateTimeEditor;
			}
			set
			{
				this._enableDateTimeEditor = value;
			}
		}

		/// <summary>
		/// Resets the image shown as the column's filter button.
		/// </summary>
		public void ResetFilterButtonPicture()
		{
			this.FilterButtonPicture = null;
		}

		/// <summary>
		/// Gets or sets the image shown as the column's filter button.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the image shown as the column's filter button.")]
		[Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		public Image FilterButtonPicture
		{
			get { return this.m_filterButtonPicture; }
			set
			{
				this.m_filterButtonPicture = value;
			}
		}

		// used to serialize the filterbuttonpicture via an index.
		[DefaultValue(0), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected int filterButtonPicIdx
		{
			get 
			{ 
				this._filterButtonPicIdx = 0;
				if(m_owner != null && this.m_filterButtonPicture != null)
					this._filterButtonPicIdx = this.m_owner.m_propImages.IndexOf(this.m_filterButtonPicture); 
				return this._filterButtonPicIdx;
			}
			set 
			{
				this._filterButtonPicIdx = value;
			}
		}

		/// <summary>
		/// Sets or retrieves the key used to initiate the filtering operation as the user types in the filterbar.
		/// </summary>
		[DefaultValue(Keys.None), XmlAttribute, C1Description("Sets or retrieves the key used to initiate the filtering operation as the user types in the filterbar.")]
		public Keys FilterKeys
		{
			get { return this._filterKeys;}
			set { this._filterKeys = value;}
		}

		/// <summary>
		/// Gets the number of values in the filter drop-down list.
		/// </summary>
		[DefaultValue(0), Browsable(false), C1Description("Gets the number of values in the filter drop-down list.")]
		public int FilterCount
		{
			get
			{
				// Builds the full filter lists on every read, so the cost grows with the number of
				// rows.
				var values = new System.Collections.Generic.SortedList<object, string>();
				var displayValues = new System.Collections.Generic.SortedList<object, string>();
				this.m_owner.m_views.CurrentView.FillFilterLists(this, values, displayValues);
				return values.Count;
			}
		}

		/// <summary>
		/// Sets or retrieves the text displayed in the footer.
		/// </summary>
		[XmlAttribute, DefaultValue(""), C1Description("Sets or retrieves the text displayed in the footer.")]
		public string FooterText
		{
			get { return m_footerText; }
			set 
			{
				this.m_footerText = value;

                this.OnChanged();
			}
		}

		/// <summary>
		/// Specifies current footer value obtained by evaluating footer expression.
		/// Unlike Expression property (which specifies both cumulative and footer expressions), FooterExpression property defines only footer expression.
		/// </summary>
		/// <value>The footer value.</value>
		[DefaultValue(null)]
		internal object FooterValue
		{
			get { return _footerValue; }
			set 
			{ 
				// Compares by reference, so boxed values that are equal still raise a change.
				if (_footerValue != value)
				{
					_footerValue = value;
					OnChanged(); // notify owner column (in split) that footer value was changed 
				}
			}
		}

		private object _footerValue = null;

		/// <summary>
		/// Gets or sets the expression for column footer.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		[C1Description("Gets or sets the expression for column footer.")]
		[Editor("C1.Win.C1TrueDBGrid.Design.ExpressionEditorUITypeEditor, C1.Win.BrateTra.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string FooterExpression
		{
			get { return this._footerExpression; }
			set
			{
				if (this._footerExpression != value)
				{
					this._footerExpression = value;
					this.OnFooterExpressionChanged();
				}
			}
		}

		private string _footerExpression = "";

		/// <summary>
		/// Gets or sets the characters that should be ignored when applying the filter criteria to the datasource.
		/// </summary>
		[XmlAttribute, DefaultValue("*%")]
		[C1Description("Gets or sets the characters that should be ignored when applying the filter criteria to the datasource.")]
		public string FilterEscape
		{
			get { return m_filterEscape; }
			set { this.m_filterEscape = value; }
		}

		/// <summary>
		/// Sets or retrieves the operator that is used for a filter expression.
		/// </summary>
		[XmlAttribute, DefaultValue(""), C1Description("Sets or retrieves the operator that is used for a filter expression.")]
		public string FilterOperator
		{
			get { return m_filterOperator; }
			set
			{
				if (this.m_filterOperator != value)
				{
					this.m_filterOperator = value;
					if (this.m_owner != null)
					{
						this.m_owner.m_views.CurrentView.OnFilterChanged(false, false);
					}
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the data associated with the value of the filter for a column.
		/// </summary>
		/// <example>SELECT Col1 FROM MyTable WHERE(MyTable.Col2 = '{FilterText}')</example>
		[XmlAttribute, DefaultValue(""), C1Description("Sets or retrieves the data associated with the value of the filter for a column.")]
		public string FilterText
		{
			get { return this.m_filterText; }
			set
			{
				// Setting the filter text clears any active filter object so the two kinds of
				// filter do not apply together.
				this.m_filterText = value;
                if (Filter.IsActive)
                {
                    Filter.Reset();
                }
				if (this.m_owner != null)
				{
					this.m_owner.m_views.CurrentView.OnFilterChanged(this, true);
				}
			}
		}

		/// <summary>
		/// Specifies the text that is rendered in an empty cell in the Filterbar.
		/// </summary>
		[DefaultValue(""), C1Description("Specifies the text that is rendered in an empty cell in the Filterbar.")]
		public string FilterWatermark
		{
			get { return this._filterWaterMark; }
			set
			{
				this._filterWaterMark = value;
				if (this.m_owner != null)
				{
					this.m_owner.m_views.RefreshColumn(this);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a drop-down list is displayed in the filter cell that lists all the values of the field.
		/// </summary>
		[DefaultValue(false), C1Description("Gets or sets a value indicating whether a drop-down list is displayed in the filter cell that lists all the values of the field.")]
		public bool FilterDropdown
		{
			get { return this._autoFilter; }
			set
			{
				this._autoFilter = value; 
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how the drop-down list should be sorted.
		/// </summary>
		[DefaultValue(FilterSortType.Default), C1Description("Gets or sets a value indicating how the drop-down list should be sorted.")]
		public FilterSortType FilterSortType { get; set; }

		/// <summary>
		/// Gets or sets a value indicating that a drop-down list in the filter cell contains list of all values or only visible values of the column.
		/// </summary>
		[DefaultValue(false), C1Description("Gets or sets a value indicating that a drop-down list in the filter cell contains list of all values or only visible values of the column.")]
		public bool FilterCascade { get; set; }

		internal bool IsFilterAllowed
		{
			get
			{
				// In bound mode an unbound column gets no drop-down filter, even with
				// FilterDropdown set.
				bool isSetFilter = (m_owner != null && m_owner.IsBoundMode && IsUnboundColumn);
				return FilterDropdown && !isSetFilter;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating All when the FilterDropdown property is True.
		/// </summary>
		[DefaultValue("(All)"), C1Description("Gets or sets the value indicating All when the FilterDropdown property is True.")]
		public string FilterDropdownText
		{
			get { return this._autoFilterText; }
			set 
			{
				this._autoFilterText = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether multiple values can be selected in the filter drop-down list.
		/// </summary>
		[DefaultValue(false), C1Description("Gets or sets a value indicating whether multiple values can be selected in the filter drop-down list.")]
		public bool FilterMultiSelect
		{
			get
			{
				return this._filterMultiSelect;
			}
			set
			{
				if (this._filterMultiSelect != value)
				{
					this._filterMultiSelect = value;
					if (this.m_owner != null)
					{
						this.m_owner.m_views.CurrentView.OnFilterChanged(this, false);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a character used to separate values in the filter drop-down list when multiple values are selected.
		/// </summary>
		[DefaultValue(','), C1Description("Gets or sets a character used to separate values in the filter drop-down list when multiple values are selected.")]
		public char FilterSeparator
		{
			get { return this._filterSeparator; }
			set {this._filterSeparator = value;}
		}

		/// <summary>
		/// Gets or sets the text of Apply button in the filter drop-down list when the FilterMultiSelect property is True.
		/// </summary>
		[DefaultValue("&Apply"), C1Description("Gets or sets the text of Apply button in the filter drop-down list when the FilterMultiSelect property is True.")]
		public string FilterApplyText
		{
			get { return this._filterApplyText; }
			set
			{
				this._filterApplyText = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the text of Cancel button in the filter drop-down list when the FilterMultiSelect property is True.
		/// </summary>
		[DefaultValue("&Cancel"), C1Description("Gets or sets the text of Cancel button in the filter drop-down list when the FilterMultiSelect property is True.")]
		public string FilterCancelText
		{
			get { return this._filterCancelText; }
			set
			{
				this._filterCancelText = value;
			}
		}

		/// <summary>
		/// Gets or sets the text of Clear button in the filter drop-down list when the FilterMultiSelect property is True.
		/// </summary>
		[DefaultValue("&Clear"), C1Description("Gets or sets the text of Clear button in the filter drop-down list when the FilterMultiSelect property is True.")]
		public string FilterClearText
		{
			get { return this._filterClearText; }
			set
			{
				this._filterClearText = value;
			}
		}

		/// <summary>
		/// Specifies the ImeMode used to edit this column.
		/// </summary>
		[DefaultValue(ImeMode.Inherit), C1Description("Specifies the ImeMode used to edit this column.")]
		public ImeMode ImeMode
		{
			get { return this._imeMode; }
			set 
			{
				if (this._imeMode != value)
				{
					this._imeMode = value;
					if (this.m_owner != null)
						this.m_owner.UpdateImeMode();
				}
			}
		}

		/// <summary>
		/// Gets or sets the formatting string for a column.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		[Editor(typeof(NumberFormatTypeEditor), typeof(UITypeEditor))]
		[C1Description("Gets or sets the formatting string for a column.")]
		public string NumberFormat
		{
			get { return this.m_numberFormat; }	
			set
			{ 
				if (this.m_numberFormat != value)
				{
					this.m_numberFormat = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Returns a ValueItems object for a column.
		/// </summary>
		[NotifyParentProperty(true), C1Description("Returns a ValueItems object for a column.")] 
		public ValueItems ValueItems
		{
			get { return this.m_valueItems; }
			set { this.m_valueItems = value; }
		}

		/// <summary>
		/// Sets or retrieves the display contents of the current cell.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false), 
		C1Description("Sets or retrieves the display contents of the current cell.")]
		public string Text
		{
			get 
			{ 
				// While this column's cell is being edited, the pending edit is returned in place
				// of the stored value.
				if(this.m_owner.m_curCellModified != null && (this.m_owner.m_curCellModified.dc == this))
					return this.m_owner.m_curCellModified.text;
				
				return this.getDispValue(-1);
			}
			set 
			{ 
				// Writing while on the add-new row first starts a new record, unless one is
				// already being added.
				if(this.shouldAddNew())
					if(this.m_owner != null && !this.m_owner.m_inAddnew)
						this.m_owner.AddNewRec();

				this.m_owner.SetData(this, value);

				// Keeps the open editor in step with a value set from code, so the edit does not
				// overwrite it.
				if (this.m_owner.m_curCellModified != null && 
					this.m_owner.m_views.CurrentView.m_editActive &&
					((this.m_owner.m_curCellModified.dc == this))
					)
				{
					this.m_owner.m_views.CurrentView.m_editor.Text = value;
					if (this.m_owner.m_views.CurrentView.m_editActive)
						this.m_owner.m_views.CurrentView.EditorModified = true;
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the value of the current cell.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false), 
		C1Description("Sets or retrieves the value of the current cell.")]
		public object Value
		{
			get 
			{ 
				if(this.m_owner.m_curCellModified != null && (this.m_owner.m_curCellModified.dc == this))
					return this.getValue(this.m_owner.m_curCellModified.value);

				return this.getValue(-1);
			}
			set 
			{ 
				if(this.shouldAddNew())
					if(this.m_owner != null && !this.m_owner.m_inAddnew)
						this.m_owner.AddNewRec();

				this.m_owner.SetData(this, value);

				if (this.m_owner.m_curCellModified != null &&
					this.m_owner.m_views.CurrentView.m_editActive && 
					((this.m_owner.m_curCellModified.dc == this))
					)
				{
						string s="";

						// A null value is shown in the editor as empty text.
						if(value != null)
							s = value.ToString();

						this.m_owner.m_views.CurrentView.m_editor.Text = s;
						if (this.m_owner.m_views.CurrentView.m_editActive)
							this.m_owner.m_views.CurrentView.EditorModified = true;
					
				}
			}
		}

		/// <summary>
		/// Gets or sets a user defined object associated with this column.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get { return m_tag;}
			set { m_tag = value;}
		}

		/// <summary>
		/// Gets or sets the drop-down associated with this column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Editor(typeof(DropDownTypeEditor), typeof(UITypeEditor))]
		[C1Description("Gets or sets a user defined object associated with this column.")]
		public C1TrueDBDropdown DropDown
		{
			get 
			{ 
				// In the designer the drop-down is found by name among the grid's sibling controls
				// the first time it is read.
				if (this.m_owner != null && this.m_owner.isDesignMode() && this.m_owner.Parent != null && this.m_DropDown == null && this.m_dropdownName.Length > 0)
					foreach (Control child in this.m_owner.Parent.Controls)
						if (child.Name == this.m_dropdownName)
							this.DropDown = (child as C1TrueDBDropdown);	// step 1 in the designer scenario for assigning the DropDown property
				return this.m_DropDown; 
			}
			set 
			{
				// Unhooks the old drop-down so its disposal no longer clears this column.
				if (this.m_DropDown != null)
					this.m_DropDown.Disposed -= new EventHandler(DropDownDisposed);

				this.m_DropDown = value;

				if (this.m_DropDown != null)
				{
					this.m_DropDown.Disposed += new EventHandler(DropDownDisposed);
					this.m_DropDown.TabStop = false;
					// A translating drop-down turns on ValueItems translation, but removing it
					// never turns it off.
					if(this.m_DropDown.ValueTranslate)
						this.m_valueItems.Translate = true;
				}
				else
				{
					// Clearing the drop-down also forgets its name, so Attach cannot find it
					// again.
					this.m_dropdownName = string.Empty; 
				}
				setButton(this.m_DropDown != null);
			}
		}

		/// <summary>
		/// Gets or sets the state of the sorting glyph in the column caption bar.
		/// </summary>
		[XmlAttribute, DefaultValue(SortDirEnum.None), C1Description("Gets or sets the state of the sorting glyph in the column caption bar.")]
		public SortDirEnum SortDirection
		{
			get { return this.m_sortDir; }
			set
			{
				if (this.m_sortDir != value)
				{
					this.m_sortDir = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Returns the GroupInfo associated with this column.
		/// </summary>
		[C1Description("Returns the GroupInfo associated with this column.")]
		public GroupInfo GroupInfo
		{
			get { return this._groupInfo; }
			set { this._groupInfo = value; }
		}

		/// <summary>
		/// Gets or sets the expression for column.
		/// </summary>
		[C1Description("Gets or sets the expression for column.")]
		[DefaultValue("")]
		[Browsable(true)]
		[Editor("C1.Win.C1TrueDBGrid.Design.ExpressionEditorUITypeEditor, C1.Win.BrateTra.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string Expression
		{
			get { return this._expression; }
			set
			{
				if (this._expression != value)
				{
					this._expression = value;
					this.OnExpressionChanged();
				}
			}
		}

		private string _expression = "";


		// used for serializing the DropDown property.
		[XmlAttribute]
		[DefaultValue(""), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected internal string DropDownCtl
		{
			get
			{
				if( m_owner != null && this.m_dropdownName.Length > 0)
				{
					// In design or designer mode the saved name is kept even if the control is not
					// resolved yet.
					if(this.m_owner.isDesignMode() || this.m_owner.m_bDesigner)
						return this.m_dropdownName;
				}

				if(this.m_DropDown != null)
					return this.m_DropDown.Name;
				if(this.m_owner != null && this.m_owner.m_bDesigner)
				{
					if(this.m_dropdownName.Length > 0)
						return this.m_dropdownName; 
				}

				return string.Empty;
			}
			set { m_dropdownName = value;}
		}
		#endregion
		#region ** Methods
		/// <summary>
		/// A disposed drop-down is released and the column's button is hidden.
		/// </summary>
		private void DropDownDisposed(object sender, EventArgs e)
		{
			this.m_DropDown = null;
			setButton(false);
		}

		/// <summary>
		/// Returns the cell text for a given row in a column.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public string CellText(int row)
		{
			return this.getDispValue(row);
		}

		/// <summary>
		/// Retrieves the cell value of a given row within a column.
		/// </summary>
		/// <param name="row">0 based index specifies row to retrieve cell value.</param>
		/// <returns>The cell value for the selected cell.</returns>
		public object CellValue(int row)
		{
			return this.getValue(row, false); 
		}
		
		/// <summary>
		/// Retrieves the cell value of a given row within a column.
		/// </summary>
		/// <param name="row">0 based index specifies row to retrieve cell value.</param>
		/// <param name="isDataSource">Indicated whether retrieved value depends on row filtering/sorting (default: False)</param>
		/// <returns>The cell value for the selected cell.</returns>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[Obsolete("For compatibility with legacy code")]
		public object CellValue(int row, bool isDataSource = false)
		{
			return this.getValue(row, isDataSource); 
		}

		/// <summary>
		/// Updates and retrieves data from the data source for this column.
		/// </summary>
		public void Refresh()
		{
			m_owner.m_views.RefreshColumn(this);
		}

        ///<summary>
        ///Updates and retrieves data from the data source for this cell.
        ///</summary>
        public void RefreshCell()
        {
            m_owner.m_views.RefreshCell(this);
        }

        ///<summary>
        ///Updates and retrieves data from the data source for the cell in given row.
        ///</summary>
        ///<param name="row"></param>
        public void RefreshCell(int row)
        {
            m_owner.m_views.RefreshCell(row, this);
        }

        /// <summary>
        /// Updates and retrieves data from the data source for this column.
        /// </summary>
        public void Refetch()
        {
            this.Refresh();
        }

        ///<summary>
        ///Updates and retrieves data from the data source for this cell.
        ///</summary>
        public void RefetchCell()
        {
            this.RefreshCell();
        }

        ///<summary>
        ///Updates and retrieves data from the data source for the cell in given row.
        ///</summary>
        ///<param name="row"></param>
        public void RefetchCell(int row)
        {
            this.RefreshCell(row);
        }

		internal void setFilterText(string s)
		{
			m_filterText = s;
		}

		#endregion
		// Filtering
		internal AllowFiltering AllowFiltering
		{
			get
			{
				// Translated columns filter by value unless a mode is set explicitly.
				if (_allowFiltering == AllowFiltering.Default && this.ValueItems != null && this.ValueItems.Translate)
					return AllowFiltering.ByValue;
				return _allowFiltering;
			}
			set
			{
				if (value != this._allowFiltering)
				{
					this._allowFiltering = value;
					Grid.ApplyFilters();
				}
			}
		}

		internal IC1ColumnFilter Filter
		{
			get
			{
				// The filter is created once on first use; changing AllowFiltering later does not
				// replace an existing filter.
				if (this._filter != null)
					return this._filter;

				switch (this.AllowFiltering)
				{
					case AllowFiltering.ByValue:
						this._filter = new ValueFilter();
						break;
					case AllowFiltering.ByCondition:
						this._filter = new ConditionFilter();
						break;
					case AllowFiltering.Default:
						// Boolean and enum columns get a value filter, since they have a small
						// fixed set of values.
						if (DataType != null && (DataType == typeof(bool) || DataType.IsEnum))
							this._filter = new ValueFilter();
						else
							this._filter = new ColumnFilter();
						break;
				}
				return this._filter;
			}
			set
			{
				if (value == this._filter)
					return;
				this._filter = value;
				Grid.ApplyFilters();
			}
		}

		internal IC1ColumnFilter ActiveFilter
		{
			get
			{
				if (_filter == null)
					return null;
				if (!_filter.IsActive)
					return null;
				return _filter;
			}
		}

		/// <summary>
		/// Filters are applied through the first split.
		/// </summary>
		private IGridBase Grid { get { return m_owner.m_splits[0]; } }

		internal bool IsExpressionColumn
		{
			get { return Expression != null && Expression.Length > 0; }
		}

		/// <summary>
		/// Gets datafield name if it is available, otherwise Caption is taken.
		/// </summary>
		/// <returns></returns>
		internal string ColumnName
		{
			get
			{
				// An empty data field falls back to the caption, which is the name expressions use
				// for unbound columns.
				if (this.DataField.Length > 0)
					return this.DataField;
				return this.Caption;

			}
		}

		internal bool IsUnboundColumn
		{
			get { return this.DataField.Length == 0; }
		}

		/// <summary>Whether the column shows its values translated through its value items.</summary>
		internal bool IsTranslated
		{
			get { return this.m_valueItems != null && this.m_valueItems.Translate; }
		}
	}
}
