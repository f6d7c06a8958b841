namespace C1.Win.C1List
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml.Serialization;
using C1.Win.C1List.Localization;

	/// <summary>
	/// Carries the column that raised a data column change.
	/// </summary>
	internal class DataColumnEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the column whose settings changed; it is created by OnChanged.
		/// </summary>
		private C1DataColumn m_column;

		internal DataColumnEventArgs(C1DataColumn dc)
		{
			m_column = dc;
		}
	}

	/// <summary>
	/// Used to define the properties of a ListBox data column.
	/// </summary>
	/// <remarks>
	/// The C1DataColumn class defines the structure of data used by the ClListbox control.
	/// C1DataColumn contains schema information about a column within a data table,
	/// such as the data type, name, and default value. The members of this class are 
	/// used to set or retrieve information about the data column such as the column
	/// label, data width, and number format. A C1DataColumn object allows the C1List
	/// to map a database or data source schema to an internal data format.
	/// Ordinarily, each column in the C1List display is based on the data specified in
	/// the DataField property. The data retrieved from the data source determines the
	/// data type the C1List control uses to represent and display the data. For example,
	/// if the data binding retrieves a numeric currency value, the C1List displays the 
	/// value as a text string using the formatting provided by the NumberFormat property.
	/// Enumerated data types may be substituted for the data bound type by setting the 
	/// Editor property. When the Editor property is set to ValueItemsEditorTypeEnum.ValueItems
	/// you provide a list of substitution values using the ValueItems properties. ValueItems
	/// is a collection of value-text pairs that defines how data presented in the DataField should
	/// be displayed or edited in the C1List control. Values successfully edited  in the 
	/// C1List control display are restored to the DataSource as the bound data value. Through
	/// the use of ValueItems you can control the format, text, and value properties of data that
	/// cannot be easily changed. ValueItems are also used when the data source associated with
	/// the C1List control is a lookup value data type and the Editor property is set to 
	/// ValueItemsEditorTypeEnum.ValueItems. Using the C1List you can also manually define the
	/// ValueItems collection for a C1DataColumn, overriding the default, database lookup or bitmask
	/// bounds of the control.
	/// </remarks>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.C1DataColumn()"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.Caption"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.CellValue(int)"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.CellText(int)"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.DataChanged"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.DataField"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.DataType"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.DataWidth"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.DefaultValue"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.FooterText"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.NumberFormat"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.RelationState"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.Relation"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.Text"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.Value"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.Refetch"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.RefetchCell"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.RefetchCell(Int32)"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.Refresh"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.RefreshCell"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.RefreshCell(Int32)"/>
	/// <seealso cref="C1.Win.C1List.C1DataColumn.ValueItems"/>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1DataColumn
	{
		/// <summary>
		/// Null for columns built with the public constructor until Attach(Frame) sets it.
		/// DataChanged, Text, Value, SortIndicator, CellText, CellValue, setButton and the refresh
		/// methods use it without a null check.
		/// </summary>
		internal ListBase.Frame m_owner = null;
		/// <summary>
		/// Descriptor of the bound field. When it is null, DataType reports string.
		/// </summary>
		internal PropertyDescriptor m_desc = null;

		private string m_filterText= string.Empty;
		private string m_footerText = string.Empty;
		internal string m_caption = string.Empty;
		internal string m_dataField = string.Empty;
		private string m_defaultValue= string.Empty;

		private string m_numberFormat = string.Empty;

		//The contents of the column within the view
		private ValueItems m_valueItems = null;

		private object m_tag = null;
		
		// exposed views
		internal SortDirEnum m_sortDir;
		internal bool m_selected = false;
		private bool m_relation = false;
		private RelationState m_rstate;
		private int m_level = 0;
		private int m_ordinal = 0;
		private int m_datawidth = 0;
		private Image m_buttonPic = null;
		private Image m_filterButtonPic = null;

		// event definition

		internal delegate void DataColumnEventHandler(object sender, DataColumnEventArgs e);
		/// <summary>
		/// Changed only through the lock-free add and remove accessors of DataColumnChanged.
		/// </summary>
		private DataColumnEventHandler DataColumnChangedHandler = null;
		
		/// <summary>
		/// Used internally construct a C1DataColumn using the PropertyDescriptor
		/// of a DataBound control.
		/// </summary>
		/// <param name="p">The PropertyDescriptor from the DataSource</param>
		/// <param name="owner">The frame containing this column.</param>
		/// <remarks>
		/// You would not normally need to use this constructor, because the PropertyDescriptor
		/// members of the DataColumn is set and managed by the C1List.
		/// </remarks>
		/// <seealso cref="C1.Win.C1List.C1DataColumn.C1DataColumn()"/>
		internal C1DataColumn(PropertyDescriptor p, ListBase.Frame owner)
		{
			// A bound column takes its field name and caption from the descriptor's Name and
			// DisplayName.
			m_owner = owner;
			m_desc = p;
			m_dataField = p.Name;
			m_caption = p.DisplayName;
			m_valueItems = new ValueItems(this);
		}


		/// <summary>
		/// C1DataColumn constructor
		/// </summary>
		public C1DataColumn()
		{
			// Every column creates its ValueItems collection at construction.
			m_valueItems = new ValueItems(this);
		}

		internal C1DataColumn DesignClone()
		{
			// The clone carries only design-time settings: value items, caption, footer text, data
			// width and number format. It has no owner, no descriptor and no change handlers.
			C1DataColumn dc = new C1DataColumn();

			dc.m_valueItems = m_valueItems.DesignClone();
			dc.Caption = Caption;
			dc.FooterText = FooterText;
			dc.DataWidth = DataWidth;
			dc.NumberFormat = NumberFormat;
			return dc;
		}

		internal void SetDesignProp(C1DataColumn cl)
		{
			// Copies the same settings that DesignClone copies, value items first. The Caption and
			// FooterText setters raise the change event here.
			ValueItems.SetDesignProp(cl.ValueItems);
			this.Caption = cl.Caption;
			this.FooterText = cl.FooterText;
			this.DataWidth = cl.DataWidth;
			this.NumberFormat = cl.NumberFormat;
		}

		internal void Attach(ListBase.Frame frame)
		{
			m_owner = frame;
			// Also re-attaches the value items to this column.
			m_valueItems.Attach(this);
		}
		/// <summary>
		/// The control argument is not used. Only the value items are re-attached, and the owner
		/// frame stays as it was.
		/// </summary>
		internal void Attach(Control ctl)
		{
			m_valueItems.Attach(this);
		}
		internal void Attach(PropertyDescriptorCollection props)
		{
			// An empty DataField leaves the descriptor unchanged. An unknown field name sets it to
			// null, because the collection indexer returns null when nothing matches.
			if (props != null && m_dataField.Length > 0)
				m_desc = props[m_dataField];
		}

		///<summary>
		/// Returns a string containing the caption of the column.
		/// </summary>
		/// <returns>
		/// A string registered with ListBox.Columns collection C1DataColumn object caption.
		/// </returns>
		public override string ToString()
		{
			// The caption is the display text of the column. An empty caption gives an empty
			// string.
			return m_caption;
		}

		internal event DataColumnEventHandler DataColumnChanged
		{
			add
			{
				// Compare-and-swap loop: the combined delegate is stored only if no other thread
				// changed the field after it was read. Otherwise the loop retries with the fresh
				// value.
				DataColumnEventHandler handler1 = this.DataColumnChangedHandler;
				DataColumnEventHandler handler2;
				do
				{
					handler2 = handler1;
					DataColumnEventHandler handler3 = (DataColumnEventHandler) Delegate.Combine(handler2, value);
					handler1 = System.Threading.Interlocked.CompareExchange<DataColumnEventHandler>(ref this.DataColumnChangedHandler, handler3, handler2);
				}
				while (handler1 != handler2);
			}
			remove
			{
				DataColumnEventHandler handler1 = this.DataColumnChangedHandler;
				DataColumnEventHandler handler2;
				do
				{
					handler2 = handler1;
					DataColumnEventHandler handler3 = (DataColumnEventHandler) Delegate.Remove(handler2, value);
					handler1 = System.Threading.Interlocked.CompareExchange<DataColumnEventHandler>(ref this.DataColumnChangedHandler, handler3, handler2);
				}
				while (handler1 != handler2);
			}
		}
		
		internal void OnChanged()
		{
			// Handlers run synchronously on the thread that changed the property.
			if (DataColumnChangedHandler != null)
				DataColumnChangedHandler(this, new DataColumnEventArgs(this));
		}

		/// <summary>
		/// Used with a hierarchical DataSource to specify a column's reletionship to its parent.
		/// </summary>
		/// <value>
		/// Returns the depth of hierarchical tree a column is in.
		/// </value>
		/// <remarks>
		/// This property is used with a hierarchical DataSource where records in one table
		/// relate to the records in another table..
		/// </remarks>
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected internal int Level
		{
			get { return m_level; }
			set { m_level = value; }
		}
		
		internal int Ordinal
		{
			get { return m_ordinal; }
			set { m_ordinal = value; }
		}

		/// <summary>
		/// Gets the data type of the column.
		/// </summary>
		/// <value>
		/// Returns the .Net data bound type of the column.
		/// </value>
		/// <remarks>
		/// The DataType property contains the actual .NET data type of a C1DataColumn. DataType is
		/// initialized to System.String if the Column collection does not have a PropertyDescriptor, 
		/// otherwise DataType figures out .NET data type from the base type provided by the PropertyDescriptor.
		/// </remarks>
		internal Type DataType
		{
			get 
			{
				if (m_desc == null)
					return typeof(string);
				return m_desc.PropertyType;
			}
		}

		internal void setButton(bool bval)
		{
			// Needs an attached owner frame.
			m_owner.m_views.setButton(this, bval);
		}

		/// <summary>
		/// Used with a hierarchical DataSource to specify a column's reletionship to its parent.
		/// </summary>
		/// <value>
		/// This property makes the column hierarchical.
		/// </value>
		/// <remarks>
		/// This property is used with a hierarchical DataSource when the records in one table
		/// relate to the records in another table. Setting this property to True makes the column 
		/// hierarchical - the column in displayed like a tree with children and nodes.
		/// </remarks>
		[XmlAttribute]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected internal bool Relation
		{
			get { return m_relation; }
			set { m_relation = value; }
		}

		/// <summary>
		/// Returns the state of the column when the column is hierarchical.
		/// </summary>
		/// <value>
		/// Returns the state of a RelationState enumerator.
		/// </value>
		/// <remarks>
		/// This property will be meaningful only if the column is hierarchical.
		/// </remarks>
		protected internal RelationState RelationState
		{
			get { return m_rstate; }
			set { m_rstate = value; }
		}

		internal Image ButtonPicture
		{
			get { return m_buttonPic; }
			// Every set raises the change event, even for the same image.
			set { m_buttonPic = value; OnChanged();}
		}

		///<summary>
		/// Sets or retrieves column heading text.
		/// </summary>
		/// <value>
		/// Return the text used for the column label in the ListBox
		/// </value>
		[C1Description("C1DataColumn.Caption", "Sets or retrieves column heading text.")]
		[XmlAttribute]
		public string Caption
		{
			get { return m_caption; }
			// Every set raises the change event, even when the caption is unchanged. NumberFormat,
			// by contrast, notifies only on a real change.
			set { m_caption = value; OnChanged();}
		}

		///<summary>
		/// Gets whether data in this column has been modified by the user.
		///</summary>
		/// <value>
		/// True if the Column data been modified by the user otherwise false.
		///</value>
		[C1Description("C1DataColumn.DataChanged", "Sets or retrieves whether data in this column has been modified by the user.")]
		[Browsable(false)][DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DataChanged
		{
			// Asks the owner frame whether this column holds unsaved edits, so an attached owner
			// is required.
			get { return m_owner.isDirty(this); }
		}

		/// <summary>
		/// Returns or sets the name of the field or property in the data source that supplies the cell data.
		/// </summary>
		/// <value>
		/// Returns a string value containing the name of the bound field.
		/// </value>
		[XmlAttribute]
		[C1Description("C1DataColumn.DataField", "Sets or retrieves the database field name for a column.")]
		public string DataField
		{
			get { return m_dataField; }
			set 
			{
				// Only a real change rebinds and notifies. When attached to a frame, the
				// descriptor is looked up again for the new field, so DataType follows it. A
				// detached column keeps its old descriptor until
				// Attach(PropertyDescriptorCollection).
				if (m_dataField != value)
				{
					m_dataField = value;
					if (m_owner != null)
						m_desc =  m_owner.AttachSchemaCol(this);
					OnChanged();
				}
			}
		}

		///<summary>
		/// Used to specify the maximum number of characters that may be entered in this column.
		/// </summary>
		/// <value>
		/// Returns an integer specifying the maximum data width for the column.
		/// </value>
		/// <remarks>
		/// The use of this property may restrict a user to enter a specified maximum number
		/// of characters when editing a cell.
		/// </remarks>
		[DefaultValue(0)]
		[C1Description("C1DataColumn.DataWidth", "Sets or retrieves the maximum number of characters which may be entered for cells in this column.")]
		[XmlAttribute]
		public int DataWidth
		{
			get { return m_datawidth; }
			// The DataWidth, DefaultValue, FilterText, FilterButtonPicture and Tag setters store
			// the value without raising the change event.
			set { m_datawidth = value; }
		}

		///<summary>
		/// Used to specify the default cell value for a column.
		/// </summary>
		/// <value>
		/// Returns a string containing the default value to use when adding a new Cell.
		/// </value>
		/// <remarks>
		/// The default value specified for a column is used when a new cell is added by the user or via the Update() Method.
		/// </remarks>
		[XmlAttribute]
		[DefaultValue("")]
		[C1Description("C1DataColumn.DefaultValue", "Sets or retrieves the default cell value for a column.")]
		public string DefaultValue
		{
			get { return m_defaultValue; }
			set { m_defaultValue= value; }
		}

		internal Image FilterButtonPicture
		{
			get { return m_filterButtonPic; }
			set { m_filterButtonPic = value; }
		}

		///<summary>
		/// Sets or retrieves the text displayed in the footer.
		/// </summary>
		/// <value>
		/// Return a string and sets or returns the text displayed in the footer.
		/// </value>
		[XmlAttribute]
		[DefaultValue("")]
		[C1Description("C1DataColumn.FooterText", "Sets or retrieves the text displayed in the footer.")]
		public string FooterText
		{
			get { return m_footerText; }
			set 
			{ 
				m_footerText = value;
				OnChanged();
			}
		}

		///<summary>
		/// Sets or retrieves the data associated with the value of the filter for a column.
		/// </summary>
		/// <value>
		/// Returns the text which the column is filtered on.
		/// </value>
		[DefaultValue("")]
		[C1Description("C1DataColumn.FilterText", "Sets or retrieves the data associated with the value of the filter for a column.")]
		[XmlAttribute]
		internal string FilterText
		{
			get { return m_filterText; }
			set { m_filterText = value; }
		}

		///<summary>
		/// Sets or retrieves the formatting string for a column.
		/// </summary>
		/// <value>
		/// Returns the text used for formatting the column.
		/// </value>
		[Editor(typeof(C1.Win.C1List.Util.NumberFormatTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[C1Description("C1DataColumn.NumberFormat", "Sets or retrieves the formatting string for a column.")]
		[XmlAttribute]
		public string NumberFormat
		{
			get { return m_numberFormat; }
			set 
			{ 
				if (m_numberFormat!= value)
				{
					m_numberFormat = value;
					OnChanged();
				}
			}
		}


		/// <summary>
		/// Returns a ValueItems object for a column.
		/// </summary>
		/// <value>
		/// An object that represents the value items collection for a column.
		/// </value>
		/// <remarks>
		/// The contents of the ValueItems indicates to the C1List how bound data values in the 
		/// C1DataColumn should be displayed. ValueItems is a collection of value-text pairs that 
		/// defines how data presented in the C1DataColumn is mapped into the control. 
		/// </remarks>
		/// <seealso cref="C1DataColumn"/>
		[NotifyParentPropertyAttribute(true)]
		[C1Description("C1DataColumn.ValueItems", "Returns a ValueItems object for a column.")]
		public ValueItems ValueItems
		{
			get{ return m_valueItems;	}
			// The assigned collection replaces the current one as given, and the change event is
			// raised.
			set{ m_valueItems = value; OnChanged();}
		}

		/// <summary>
		/// Sets or retrieves the display contents of the current cell.
		/// </summary>
		/// <value>
		/// Returns the text of the current row and column as a string.
		/// </value>
		/// <remarks>
		/// This property returns the data displayed in the current cell, i.e. data in the current row of the column. This
		/// property can be used to set the contents of the cell.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DataColumn.Text", "Sets or retrieves the display contents of the current cell.")]
		public string Text
		{
			get 
			{ 
				// A pending edit wins over the bound data, so Text returns what the user entered
				// before it is committed.
				if (m_owner.m_curCellModified != null)
					return m_owner.m_curCellModified.text;
				return m_owner.GetDisplayData(this);
			}
			set 
			{ 
				// When the current view is on the add-new row, a record is added first so that
				// SetData has a row to write into.
				if (m_owner.m_views.CurrentView.OnAddNewRow())
					m_owner.AddNewRec();
				m_owner.SetData(this, value); 
			}

		}

		/// <summary>
		/// Sets or retrieves the state of the sort direction indicators in the column caption.
		/// </summary>
		/// <value>
		/// Returns the state of the SortDirEnum enumeration indicating how the column is sorted.
		/// </value>
		/// <remarks>
		/// Setting this property refreshes the column.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("C1DataColumn.SortIndicator", "Sets or retrieves the state of the sort direction indicators in the column caption.")]
		public SortDirEnum SortIndicator
		{
			get { return m_sortDir; }
			// Refreshes the column immediately, so an owner frame is required.
			set { m_sortDir = value; m_owner.m_views.RefreshColumn(this); }
		}
		/// <summary>
		/// Sets or retrieves the value of the current cell.
		/// </summary>
		/// <value>
		/// Returns the value or data associated with the current Cell.
		/// </value>
		/// <remarks>
		/// The Value property is the bound value in the DataSource for the current row and column.
		/// </remarks>
		///
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DataColumn.Value", "Sets or retrieves the value of the current cell.")]
		[Browsable(false)]
		public object Value
		{
			get 
			{	
				if (m_owner.m_curCellModified != null)
					return m_owner.m_curCellModified.value;
				return m_owner.GetData(this); 
			}
			set 
			{ 
				if (m_owner.m_views.CurrentView.OnAddNewRow())
					m_owner.AddNewRec();
				// The value is passed on in text form through ToString, so a null value throws a
				// NullReferenceException here.
				m_owner.SetData(this, value.ToString()); 
			}
		}
		/// <summary>
		/// Sets or retrieves an object of custom information for a column.
		/// </summary>
		/// <value>
		/// An object for the column.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		/// <summary>
		/// Retrieves the text of the cell at the specified by row and column indexes.
		/// </summary>
		/// <param name="row">Current data row</param>
		/// <value>
		/// Returns the text of the cell at the specified row and column.
		/// </value>
		/// <remarks>
		/// Use CellText(Rows.IndexOf(myrow) to get the position of a row.
		/// </remarks>
		public string CellText(int row)
		{
			// Row is an index into the data rows, not the current row. CellText returns the
			// display data, and CellValue returns the bound data for the same row.
			return m_owner.GetDisplayData(row, this);
		}


		///<summary>
		/// Returns the value of the cell at the specified row and column.
		/// </summary>
		/// <param name="row">Current data row</param>
		/// <value>
		/// The cell value. This value is generally obtained from the DataSource that the Listbox
		/// is associated with.
		/// </value>
		/// <remarks>
		/// Use CellText(Rows.IndexOf(myrow) to get the position of a row.
		/// </remarks>
		public object CellValue(int row)
		{
			return m_owner.GetData(row, this);
		}
		/// <summary>
		/// Used to refresh the data bound Text of the column.
		/// </summary>
		public void Refresh()
		{
			m_owner.m_views.RefreshColumn(this);
		}
		/// <summary>
		/// Used to refresh the data bound Text of the current cell.
		/// </summary>
		public void RefreshCell()
		{
			m_owner.m_views.RefreshCell(this);
		}

		/// <summary>
		/// Used to refresh the data bound Text of a cell.
		/// </summary>
		/// <remarks>This method refreshes the cell in the specified row of the column.</remarks>
		public void RefreshCell(int row)
		{
			m_owner.m_views.RefreshCell(row, this);
		}
		/// <summary>
		/// Used to refresh the data bound Text and Value for the column.
		/// </summary>
		/// <remarks>This method updates the data bound values of the column.</remarks>
		public void Refetch()
		{
			// Refetch and RefetchCell call the matching refresh methods, so each does the same
			// work as its refresh counterpart.
			Refresh();
		}

		/// <summary>
		/// Used to refresh the data bound Text and Value for the current cell of the column.
		/// </summary>
		/// <remarks>This method updates the data bound values for the current cell of the column.</remarks>
		public void RefetchCell()
		{
			RefreshCell();
		}

		/// <summary>
		/// Used to refresh the data bound Text and Value for the current cell of the column.
		/// </summary>
		/// <remarks>This method updates the data bound values for the specified row in the column.</remarks>
		public void RefetchCell(int row)
		{
			RefreshCell(row);
		}
	}
}
