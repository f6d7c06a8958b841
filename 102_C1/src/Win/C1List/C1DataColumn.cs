using System;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1List
{
    internal class ModifiedCellData
    {
        internal string text;
        internal string value;
        internal ModifiedCellData(string txt, string val)
        {
            text = txt;
            value = val;
        }
    }

    /// <summary>
    /// Provides information about a column.
    /// </summary>
    internal class DataColumnEventArgs : System.EventArgs
    { 
        private C1DataColumn column;
    
        internal DataColumnEventArgs(C1DataColumn dc)
        { 
            this.column = dc;
        }
    } 

	/// <summary>
	/// The C1DataColumn class is used to reference and manipulate an individual column of an Object.
	/// </summary>
    [ TypeConverter(typeof(ExpandableObjectConverter)) ]
	public class C1DataColumn
	{
        internal delegate void DataColumnEventHandler(object sender, DataColumnEventArgs e);
        internal Win.C1List.ListBase.Frame m_owner = null;
        internal PropertyDescriptor m_desc = null;
		private bool m_relation = false;
		private RelationState m_relationState;
        private int m_level = 0;
		internal string m_caption = ""; 
		internal string m_dataField = ""; 
		private string m_defaultValue = ""; 
		private string m_filterText = "";
        private string m_footerText = "";
		private string m_numberFormat = ""; 
		private string m_dropdownName = ""; 
        private int m_ordinal = 0;
		private System.Drawing.Image m_buttonPicture = null;
		private int m_dataWidth = 0;
        private System.Drawing.Image m_filterButtonPicture = null;
		private ValueItems m_valueItems;
        private object m_tag = null;
        internal SortDirEnum m_sortDir = SortDirEnum.NONE;
        internal bool m_selected = false;
        private DataColumnEventHandler dch = null;

        /// <summary>
        /// The field name and the default caption both come from the descriptor, so a bound column
        /// starts out labelled with the property's display name.
        /// </summary>
        internal C1DataColumn(PropertyDescriptor p, C1.Win.C1List.ListBase.Frame owner) 
        {
            this.m_owner = owner;
            m_desc = p;
            m_dataField = p.Name;
            m_caption = p.DisplayName; //Provide default caption as DisplayName for the PropertyDescriptor
            m_valueItems = new ValueItems(this);
        }

        /// <summary>
        /// Creates C1DataColumn doesn't have PropertyDescription.
        /// </summary>
        public C1DataColumn()
        {
            m_valueItems = new ValueItems(this);
        }

        /// <summary>
        /// Copies only the design-time settings (value items, caption, footer, width, number
        /// format); the owner, descriptor, field and sort state are not carried over. SetDesignProp
        /// is the reverse of this copy and uses the same set of properties.
        /// </summary>
        internal C1DataColumn DesignClone()
        {
            // Because the object initializer assigns Caption and FooterText through their setters,
            // OnChanged runs on the clone, but nothing can be subscribed to it yet.
            return new C1DataColumn()
                {
                    m_valueItems = this.m_valueItems.DesignClone(),
                    Caption = this.Caption,
                    FooterText = this.FooterText,
                    DataWidth = this.DataWidth,
                    NumberFormat = this.NumberFormat
                };
        }

        /// <summary>
        /// Copies the same settings that DesignClone copies, from another column into this one.
        /// Caption and FooterText raise a change notice each time; DataWidth raises none, and
        /// NumberFormat raises one only when the value differs.
        /// </summary>
        internal void SetDesignProp(C1DataColumn cl)
        {
            this.ValueItems.SetDesignProp(cl.ValueItems);
            this.Caption = cl.Caption;
            this.FooterText = cl.FooterText;
            this.DataWidth = cl.DataWidth;
            this.NumberFormat = cl.NumberFormat;
        }

        /// <summary>
        /// The value items are attached again so that they refer to this column after the column is
        /// moved to a frame.
        /// </summary>
        internal void Attach(C1.Win.C1List.ListBase.Frame frame)
        {
            m_owner = frame;
            m_valueItems.Attach(this);
        }

        internal void Attach(System.Windows.Forms.Control ctl)
        {
            m_valueItems.Attach(this); 
        }

        internal void Attach(PropertyDescriptorCollection props)
        {
            // A null collection or an empty DataField leaves the current descriptor unchanged
            // rather than clearing it.
            if (props != null && m_dataField.Length > 0)
            {
                m_desc = props[m_dataField];
            }
        }

        /// <summary>
        /// Gets the caption of the column.
        /// </summary>
        /// <returns> The text of the column heading.</returns>
        public override string ToString()
        {
            return m_caption;
        }

        internal event DataColumnEventHandler DataColumnChanged
        {
            add { dch += value; }
            remove { dch -= value; }
        }

        /// <summary>
        /// Raised by the setters for Caption, FooterText, ButtonPicture, ValueItems, changed
        /// NumberFormat and changed DataField. DataWidth, DefaultValue and FilterText change
        /// silently.
        /// </summary>
        internal void OnChanged() 
        { 
            if(dch != null) 
            {
                dch(this, new DataColumnEventArgs(this));
            }
        }

        [XmlAttribute, DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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

        internal Type DataType
        {
            get 
            {
                // A column with no descriptor, such as one made with the public constructor and
                // never attached, is treated as text.
                if (m_desc == null) return typeof(string);
                return m_desc.PropertyType; 
            }
        }

        /// <summary>
        /// Needs an owner frame; the button state is kept by the frame's views rather than by the
        /// column.
        /// </summary>
        internal void setButton(bool bval)
        { 
            m_owner.m_views.setButton(this, bval);
        }

        [XmlAttribute, DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        protected internal bool Relation
        {
            get { return m_relation; }
            set { m_relation = value; }
        }

        protected internal RelationState RelationState
        {
            get { return m_relationState; }
            set { m_relationState = value; }
        }

        internal System.Drawing.Image ButtonPicture
        {
            get { return m_buttonPicture; }
            set 
            { 
                m_buttonPicture = value;
                OnChanged();
            }
        }

		/// <summary>
		/// Gets or sets text of column heading.
		/// </summary>
		[XmlAttribute, C1Description("Sets or retrieves column heading text.")]
		public string Caption
		{ 
			get { return m_caption; } 
			set 
            { 
                m_caption = value; 
                OnChanged();
            }
		}

        /// <summary>
        /// Gets a value that indicates whether data in this column has been modified by the user.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Sets or retrieves whether data in this column has been modified by the user.")]
        public bool DataChanged 
        {
            get 
            { 
                // Needs an owner frame; on a column created with the public constructor and not
                // yet attached, this throws.
                return m_owner.isDirty(this);
            }
        }

        /// <summary>
        /// Gets or sets the database field name for a column.
        /// </summary>
        [XmlAttribute, C1Description("Sets or retrieves the database field name for a column.")]
        public string DataField
        {    
            get { return m_dataField; } 
            set 
            { 
                // The schema is only looked up again, and listeners only notified, when the field
                // name really changes; setting the same name does nothing.
                if (m_dataField != value) 
                {
                    m_dataField = value;
                    // A column not yet attached to a frame keeps its old descriptor until Attach
                    // supplies one; the change notice is still raised.
                    if (m_owner != null)
                        m_desc = m_owner.AttachSchemaCol(this);
                    OnChanged();
                } 
            } 
        }
        
        /// <summary>
        /// Gets or sets an integer specifying the maximum number of characters which may be entered for cells 
        /// in this column.
        /// </summary>
        [DefaultValue(0), XmlAttribute, C1Description("Sets or retrieves the maximum number of characters which may be entered for cells in this column.")]
		public int DataWidth
		{
			get { return m_dataWidth; }
			set { m_dataWidth = value; }
		}
        
        /// <summary>
        /// Sets or retrieves the default cell value for a column.
        /// </summary>
        [DefaultValue(""), XmlAttribute, C1Description("Sets or retrieves the default cell value for a column.")]
		public string DefaultValue
		{
            get { return m_defaultValue; }
			set { m_defaultValue = value; }
        }

        internal System.Drawing.Image FilterButtonPicture
        {
            get { return m_filterButtonPicture; }
            set { m_filterButtonPicture = value;  }
        }

        /// <summary>
        /// Gets or sets the text in the footer.
        /// </summary>
        [DefaultValue(""), XmlAttribute, C1Description("Sets or retrieves the text displayed in the footer.")]
        public string FooterText
        {
            get { return m_footerText; }
            set { 
                m_footerText = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that contains the data associated with the value of 
        /// the filter for a column.
        /// </summary>
        [DefaultValue(""), XmlAttribute, C1Description("Sets or retrieves the data associated with the value of the filter for a column.")]
        internal string FilterText
        {
            get { return m_filterText; }
            set { m_filterText = value; }
        }

        /// <summary>
        /// Gets or sets a value that contains a formatting string for a column.
        /// </summary>
        [C1Description("Sets or retrieves the formatting string for a column.")] 
        [DefaultValue(""), XmlAttribute]
        [Editor(typeof(Util.NumberFormatTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string NumberFormat
        {
            get { return m_numberFormat; }
            set 
            {
                // The notice is skipped when the format is unchanged, so assigning the same format
                // again causes no redraw.
                if (m_numberFormat != value)
                {
                    m_numberFormat = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a ValueItems object for a column.
        /// </summary>
        [C1Description("Returns a ValueItems object for a column."), NotifyParentProperty(true)]
        public ValueItems ValueItems
        {
            get { return m_valueItems; }
            set 
            { 
                m_valueItems = value; 
                OnChanged();
            }
        }

        /// <summary>
        /// Returns the current value displayed by the control if the user is editing a cell.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Sets or retrieves the display contents of the current cell.")]
        public string Text
        {
            get 
            {
                // While the current cell holds an edit that has not been committed, its typed text
                // is returned instead of the bound data, so callers see what the user is typing.
                if (m_owner.m_curCellModified != null)
                    return m_owner.m_curCellModified.text;
                else
                    return m_owner.GetDisplayData(this);
            }
            set 
            { 
                // When the current view is on the add-new row, a record is created first so that
                // SetData has a real row to write into; writing first would target a row that does
                // not exist yet.
                if (m_owner.m_views.CurrentView.OnAddNewRow()) 
                    m_owner.AddNewRec();
                m_owner.SetData(this, value);
            }
        }

        /// <summary>
        /// Sets or retrieves the state of the sort direction indicators in the column caption.
        /// </summary>
        [C1Description("Sets or retrieves the state of the sort direction indicators in the column caption.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public SortDirEnum SortIndicator
        {
            get { return m_sortDir; }
            set 
            { 
                // Changing the sort indicator redraws only this column; it raises no change
                // notice. It needs an owner frame, so it fails on a detached column.
                m_sortDir = value; 
                m_owner.m_views.RefreshColumn(this);
            }
        }

        /// <summary>
        /// Returns the current value of the control if the user is editing a column.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Sets or retrieves the value of the current cell.")]
        public object Value
        {
            get 
            {
                // A pending edit is returned as its string value rather than the bound object, so
                // the result's type differs between editing and not editing.
                if (m_owner.m_curCellModified != null)
                    return m_owner.m_curCellModified.value;
                else
                    return m_owner.GetData(this);
            }
            set 
            { 
                // As with Text, a pending add-new row is turned into a record before the value is
                // stored. The value is stored as its ToString() text, so a null value throws
                // before anything is written.
                if (m_owner.m_views.CurrentView.OnAddNewRow()) 
                    m_owner.AddNewRec();
                m_owner.SetData(this, value.ToString());
            }
        }

        [ Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
        public object Tag
        {
            get 
            {
                return m_tag;
            }
            set 
            {
                m_tag = value;
            }
        }

        /// <summary>
        /// Retrieves the formatted text from a cell. 
        /// </summary>
        /// <param name="row">Zero based row index of the cell whose formatted text you want to retrieve.</param>
        /// <returns>The string that represents the formatted text of the cell.</returns>
        public string CellText(int row)
        {
            // The row is zero based, and the text is formatted as it is displayed, unlike
            // CellValue, which returns the raw data.
            return m_owner.GetDisplayData(row, this);
        }

        /// <summary>
        /// Gets the cell value from the number of the row and the column.
        /// </summary>
        /// <param name="row">The row number.</param>
        /// <returns>The value of a cell.</returns>
        public object CellValue(int row)
        {
            return m_owner.GetData(row, this);
        }


        /// <overload>Refresh</overload>
        /// <summary>
        /// Refreshes the column with the current data.
        /// </summary>
        public void Refresh()
        {
            m_owner.m_views.RefreshColumn(this);
        }

        /// <overload>RefreshCell</overload>
        /// <summary>
        /// 	<para>Refreshes the cell with the current data.</para>
        /// </summary>
        public void RefreshCell()
        {
            m_owner.m_views.RefreshCell(this); 
        }

        /// <summary>
        /// Refreshes the cell in the specified row with the current data.
        /// </summary>
        /// <param name="row">The row number.</param>
        public void RefreshCell(int row)
        {
            m_owner.m_views.RefreshCell(row, this);  
        }

        /// <overload>Refetch</overload>
        /// <summary>	
        /// Refetch() method calls Refresh() method.
        /// </summary>
        public void Refetch()
        {
            // Same as Refresh; no data is fetched again here.
            Refresh();
        }

        /// <summary>
        /// RefetchCell() method calls RefreshCell() method.
        /// </summary>
        public void RefetchCell()
        {
            RefreshCell(); 
        }

        /// <summary>
        /// RefetchCell() method calls RefreshCell() method.
        /// </summary>
        /// <param name="row">The row number.</param>
        public void RefetchCell(int row)
        {
            RefreshCell(row);  
        }
    }
}
