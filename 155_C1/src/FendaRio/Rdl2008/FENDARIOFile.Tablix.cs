using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using SmartAssembly.Attributes;
#if (WPF)
using System.Drawing.Design;
#endif

namespace C1.FendaRio.Rdl2008
{
	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class CellContents :  
		IReportItemOwner, IReportElementOwner
	{
		const int c_DefColSpan = 1;
		const int c_DefRowSpan = 1;

		[C1ParentReference]
		ICellContentsOwner	_owner;
		
		private ReportItem	_reportItem;

		#region metadata
		[XmlElement("ColSpan")]
		[DefaultValueAttribute(c_DefColSpan)]
		private int _colSpan = c_DefColSpan;
		[XmlElement("RowSpan")]
		[DefaultValueAttribute(c_DefRowSpan)]
		private int _rowSpan = c_DefRowSpan;
		#endregion

		internal CellContents(ICellContentsOwner owner)
		{
			_owner = owner;
		}

		internal bool ShouldSerialize()
		{
			return ShouldSerializeTextbox() || ShouldSerializeImage() ||
				ShouldSerializeLine() || ShouldSerializeRectangle() || ShouldSerializeSubreport() ||
				ShouldSerializeTablix() || 
				_colSpan != c_DefColSpan || !(_rowSpan == c_DefRowSpan);
		}
		#region serialization interface
		[XmlElement("Textbox")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Textbox SerializeTextbox
		{
			get
			{
				return _reportItem as Textbox;
			}
			set
			{
				_reportItem = value;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeTextbox()
		{
			return (_reportItem as Textbox) != null;
		}

		[XmlElement("Image")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Image SerializeImage
		{
			get
			{
				return _reportItem as Image;
			}
			set
			{
				_reportItem = value;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeImage()
		{
			return (_reportItem as Image) != null;
		}

		[XmlElement("Line")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Line SerializeLine
		{
			get
			{
				return _reportItem as Line;
			}
			set
			{
				_reportItem = value;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeLine()
		{
			return (_reportItem as Line) != null;
		}

		[XmlElement("Rectangle")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Rectangle SerializeRectangle
		{
			get
			{
				return _reportItem as Rectangle;
			}
			set
			{
				_reportItem = value;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeRectangle()
		{
			return (_reportItem as Rectangle) != null;
		}

		[XmlElement("Subreport")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Subreport SerializeSubreport
		{
			get
			{
				return _reportItem as Subreport;
			}
			set
			{
				_reportItem = value;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeSubreport()
		{
			return (_reportItem as Subreport) != null;
		}

		[XmlElement("Tablix")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Tablix SerializeTablix
		{
			get
			{
				return _reportItem as Tablix;
			}
			set
			{
				_reportItem = value;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeTablix()
		{
			return (_reportItem as Tablix) != null;
		}
		#endregion serialization interface

		/// <summary>
		/// Copy information from other object.
		/// </summary>
		public void AssignFrom(CellContents source)
		{
			_colSpan = source._colSpan;
			_rowSpan = source._rowSpan;
			if (source._reportItem == null)
				this.ReportItem = null;
			else
				// Do not clone!
				this.ReportItem = source._reportItem;
		}

		/// <summary>
		/// Owner.
		/// </summary>
		internal ICellContentsOwner Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// The tablix to which the CellContent is belonged.
		/// </summary>
		public Tablix Tablix
		{
			get
			{
				if (_owner != null)
					return _owner.Tablix;
				return null;
			}
		}

		/// <summary>
		/// The report to which the CellContents belongs.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				Tablix tablix = Tablix;
				if (tablix != null)
					return tablix.Report;
				return null;
			}
		}

		/// <summary>
		/// Get or set the number of columns spanned.
		/// </summary>
		public int ColSpan
		{
			get
			{
				return _colSpan;
			}
			set
			{
				_colSpan = value;
			}
		}

		/// <summary>
		/// Get or set the number of rows spanned.
		/// </summary>
		public int RowSpan
		{
			get
			{
				return _rowSpan;
			}
			set
			{
				_rowSpan = value;
			}
		}

		/// <summary>
		/// Get or set the contained report item.
		/// </summary>
		public ReportItem ReportItem
		{
			get
			{
				return _reportItem;
			}
			set
			{
				FendaRioReport report = Report;

				if (_reportItem != null && report != null)
					report.RemoveReportItem(_reportItem);
				_reportItem = value;
				if (_reportItem != null && report != null)
					report.AddReportItem(_reportItem);
			}
		}

		#region IReportElementOwner Members

		FendaRioReport IReportElementOwner.Report
		{
			get { return Report; }
		}

		#endregion
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixCornerCell : IOwnedCollectionItem, ICellContentsOwner
	{
		[C1ParentReference]
		private TablixCornerRow	_owner;

		#region metadata
		[XmlElement("CellContents")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private CellContents	_cellContents;
		#endregion

		public TablixCornerCell()
		{
			_cellContents = new CellContents(this);
		}

		#region reflection protection
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeCellContents()
		{
			return _cellContents.ShouldSerialize();
		}
		#endregion reflection protection

		/// <summary>
		/// Copy information from other object.
		/// </summary>
        /// <param name="source">source</param>
		public void AssignFrom(TablixCornerCell source)
		{
			_cellContents.AssignFrom(source._cellContents);
		}

		/// <summary>
		/// The tablix to which the CellContent is belonged.
		/// </summary>
		public Tablix Tablix
		{
			get
			{
				if (_owner != null)
					return _owner.Tablix;
				return null;
			}
		}

		public FendaRioReport Report
		{
			get
			{
				Tablix tablix = Tablix;
				if (tablix != null)
					return tablix.Report;
				return null;
			}
		}

		public TablixCornerRow Owner
		{
			get
			{
				return _owner;
			}
		}

		public CellContents CellContents
		{
			get
			{
				return _cellContents;
			}
		}

		#region IOwnedCollectionItem Members

		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = (TablixCornerRow)value;
			}
		}

		#endregion

		#region ICellContentsOwner Members

		Tablix ICellContentsOwner.Tablix
		{
			get
			{
				return Tablix;
			}
		}

		#endregion
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixCornerRow : OwnedCollection, IOwnedCollectionItem
	{
		internal TablixCornerRow()
		{
		}
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner">owner</param>
        public TablixCornerRow(ICollectionOwner owner)
			:
			base(owner)
		{
		}

		protected internal override Type GetItemType()
		{
			return typeof(TablixCornerCell);
		}

		/// <summary>
		/// Containing tablix.
		/// </summary>
		public Tablix Tablix
		{
			get
			{
				if (Owner != null)
					return Owner.Tablix;
				return null;
			}
		}

		/// <summary>
		/// The report to which the TablixCornerRow belongs.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				Tablix tablix = Tablix;
				if (tablix != null)
					return tablix.Report;
				return null;
			}
		}

		/// <summary>
		/// Containing TablixCornerRows collection.
		/// </summary>
		public new TablixCornerRows Owner
		{
			get
			{
				return (TablixCornerRows)base.Owner;
			}
		}

		/// <summary>
		/// Indexer.
		/// </summary>
		public new TablixCornerCell this[int index]
		{
			get
			{
				return (TablixCornerCell)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}

		#region IOwnedCollectionItem Members

		object IOwnedCollectionItem.Owner
		{
			get
			{
				return Owner;
			}
			set
			{
				base.Owner = (ICollectionOwner)value;
			}
		}

		#endregion
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixCornerRows : OwnedCollection, ICollectionOwner
	{

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner">owner</param>
        public TablixCornerRows(ICollectionOwner owner)
			:
			base(owner)
		{
		}

		protected internal override Type GetItemType()
		{
			return typeof(TablixCornerRow);
		}

		/// <summary>
		/// Containing tablix.
		/// </summary>
		public Tablix Tablix
		{
			get
			{
				if (Owner != null)
					return Owner.Owner;
				return null;
			}
		}

		/// <summary>
		/// The report to which the TablixCornerRows belongs.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				Tablix tablix = Tablix;
				if (tablix != null)
					return tablix.Report;
				return null;
			}
		}

		/// <summary>
		/// Containing TablixCorner.
		/// </summary>
		public new TablixCorner Owner
		{
			get
			{
				return (TablixCorner)base.Owner;
			}
		}

		/// <summary>
		/// Indexer.
		/// </summary>
		public new TablixCornerRow this[int index]
		{
			get
			{
				return (TablixCornerRow)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}

		#region ICollectionOwner Members

		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		#endregion
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixCorner : ICollectionOwner
	{
		[C1ParentReference]
		private Tablix	_owner;

		#region metadata
		[XmlElement("TablixCornerRows")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private TablixCornerRows	_rows;
		#endregion

		internal TablixCorner(Tablix owner)
		{
			_owner = owner;
			_rows = new TablixCornerRows(this);
		}

		internal bool ShouldSerialize()
		{
			return _rows.Count > 0;
		}

		/// <summary>
		/// Copy information from other object.
		/// </summary>
		public void AssignFrom(TablixCorner source)
		{
			_rows.AssignFrom(source._rows);
		}

		/// <summary>
		/// Containing report.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				if (_owner != null)
					return _owner.Report;
				return null;
			}
		}

		/// <summary>
		/// Containing table.
		/// </summary>
		public Tablix Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Table corner rows.
		/// </summary>
		public TablixCornerRows Rows
		{
			get
			{
				return _rows;
			}
		}

		#region ICollectionOwner Members

		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		#endregion
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixColumn : IOwnedCollectionItem
	{
		[C1ParentReference]
		private TablixColumns	_owner;

		#region metadata
		[XmlElement("Width")]
		private ReportSize		_width;
		#endregion

		public TablixColumn()
		{
		}

		/// <summary>
		/// Copy information from other object.
		/// </summary>
        /// <param name="source">source</param>
		public void AssignFrom(TablixColumn source)
		{
			_width = source._width;
		}
		
		public TablixColumns Owner
		{
			get
			{
				return _owner;
			}
		}

		public ReportSize Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		#region IOwnedCollectionItem Members

		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = (TablixColumns)value;
			}
		}

		#endregion
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixColumns : OwnedCollection
	{
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner">owner</param>
        public TablixColumns(ICollectionOwner owner)
			:
			base(owner)
		{
		}

		protected internal override Type GetItemType()
		{
			return typeof(TablixColumn);
		}

		public new TablixBody Owner
		{
			get
			{
				return (TablixBody)base.Owner;
			}
		}

		public new TablixColumn this[int index]
		{
			get
			{
				return (TablixColumn)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixRow : ICollectionOwner, IOwnedCollectionItem
	{
		[C1ParentReference]
		private TablixRows	_owner;

		#region metadata
		[XmlElement("Height")]
		private ReportSize	_height;

		[XmlElement("TablixCells")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private TablixCells _cells;
		#endregion

		public TablixRow()
		{
			_cells = new TablixCells(this);
		}

		/// <summary>
		/// Copy information from other object.
		/// </summary>
        /// <param name="source">source</param>
		public void AssignFrom(TablixRow source)
		{
			_height = source._height;
			_cells.AssignFrom(source._cells);
		}

		/// <summary>
		/// The tablix to which the row belongs.
		/// </summary>
		public Tablix Tablix
		{
			get
			{
				if (Owner != null)
					return Owner.Tablix;
				return null;
			}
		}

		/// <summary>
		/// The report to which the TablixRow belongs.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				Tablix tablix = Tablix;
				if (tablix != null)
					return tablix.Report;
				return null;
			}
		}

		public TablixRows Owner
		{
			get
			{
				return _owner;
			}
		}

		public ReportSize Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

		public TablixCells Cells
		{
			get
			{
				return _cells;
			}
		}

		#region IOwnedCollectionItem Members

		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = (TablixRows)value;
			}
		}

		#endregion

		#region ICollectionOwner Members

		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		#endregion
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixRows : OwnedCollection
	{
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner">owner</param>
        public TablixRows(ICollectionOwner owner)
			:
			base(owner)
		{
		}

		protected internal override Type GetItemType()
		{
			return typeof(TablixRow);
		}

		/// <summary>
		/// The tablix to which the TablixRows belongs.
		/// </summary>
		public Tablix Tablix
		{
			get
			{
				if (Owner != null)
					return Owner.Owner;
				return null;
			}
		}

		/// <summary>
		/// The report to which the TablixRows belongs.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				Tablix tablix = Tablix;
				if (tablix != null)
					return tablix.Report;
				return null;
			}
		}

		public new TablixBody Owner
		{
			get
			{
				return (TablixBody)base.Owner;
			}
		}

		public new TablixRow this[int index]
		{
			get
			{
				return (TablixRow)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixCell : IOwnedCollectionItem, ICellContentsOwner
	{
		const DataElementOutput c_DefDataElementOutput = DataElementOutput.ContentsOnly;

		[C1ParentReference]
		private TablixCells	_owner;

		#region metadata
		[XmlElement("CellContents")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private CellContents	_cellContents;

		[XmlElement("DataElementName")]
		private string	_dataElementName;

		[XmlElement("DataElementOutput")]
		[DefaultValue(c_DefDataElementOutput)]
		private DataElementOutput	_dataElementOutput = c_DefDataElementOutput;
		#endregion

		public TablixCell()
		{
			_cellContents = new CellContents(this);
		}

		#region reflection protection
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeCellContents()
		{
			return _cellContents.ShouldSerialize();
		}
		#endregion reflection protection

		/// <summary>
		/// Copy information from other object.
		/// </summary>
        /// <param name="source">source</param>
		public void AssignFrom(TablixCell source)
		{
			_cellContents.AssignFrom(source._cellContents);
			_dataElementName = source._dataElementName;
			_dataElementOutput = source._dataElementOutput;
		}

		/// <summary>
		/// The tablix to which the CellContent is belonged.
		/// </summary>
		public Tablix Tablix
		{
			get
			{
				if (_owner != null)
					return _owner.Tablix;
				return null;
			}
		}

		/// <summary>
		/// The report to which the TablixCell belongs.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				Tablix tablix = Tablix;
				if (tablix != null)
					return tablix.Report;
				return null;
			}
		}

		public TablixRow Row
		{
			get
			{
				if (_owner != null)
					return _owner.Owner;
				return null;
			}
		}

		public TablixCells Owner
		{
			get
			{
				return _owner;
			}
		}

		public CellContents CellContents
		{
			get
			{
				return _cellContents;
			}
		}

		public string DataElementName
		{
			get
			{
				return _dataElementName;
			}
			set
			{
				_dataElementName = value;
			}
		}
		
		public DataElementOutput DataElementOutput
		{
			get
			{
				return _dataElementOutput;
			}
			set
			{
				_dataElementOutput = value;
			}
		}

		#region IOwnedCollectionItem Members

		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = (TablixCells)value;
			}
		}

		#endregion

		#region ICellContentsOwner Members

		Tablix ICellContentsOwner.Tablix
		{
			get
			{
				return Tablix;
			}
		}

		#endregion
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixCells : OwnedCollection
	{
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner">owner</param>
        public TablixCells(ICollectionOwner owner)
			:
			base(owner)
		{
		}

		protected internal override Type GetItemType()
		{
			return typeof(TablixCell);
		}

		/// <summary>
		/// The tablix to which the TablixCells belongs.
		/// </summary>
		public Tablix Tablix
		{
			get
			{
				if (Owner != null)
					return Owner.Tablix;
				return null;
			}
		}

		/// <summary>
		/// The report to which the TablixCells belongs.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				Tablix tablix = Tablix;
				if (tablix != null)
					return tablix.Report;
				return null;
			}
		}

		public new TablixRow Owner
		{
			get
			{
				return (TablixRow)base.Owner;
			}
		}

		public new TablixCell this[int index]
		{
			get
			{
				return (TablixCell)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixBody : ICollectionOwner
	{
		[C1ParentReference]
		private Tablix	_owner;

		#region metadata
		[XmlElement("TablixColumns")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private TablixColumns	_columns;

		[XmlElement("TablixRows")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private TablixRows		_rows;
		#endregion metadata

		internal TablixBody(Tablix owner)
		{
			_owner = owner;
			_columns = new TablixColumns(this);
			_rows = new TablixRows(this);
		}

		internal bool ShouldSerialize()
		{
			return _columns.Count > 0 || _rows.Count > 0;
		}

		/// <summary>
		/// Copy information from other object.
		/// </summary>
        /// <param name="source">source</param>
		public void AssignFrom(TablixBody source)
		{
			_columns.AssignFrom(source._columns);
			_rows.AssignFrom(source._rows);
		}
		
		/// <summary>
		/// Containing report.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				if (_owner != null)
					return _owner.Report;
				return null;
			}
		}

		/// <summary>
		/// Containing table.
		/// </summary>
		public Tablix Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Table columns.
		/// </summary>
		public TablixColumns Columns
		{
			get
			{
				return _columns;
			}
		}

		/// <summary>
		/// Table rows.
		/// </summary>
		public TablixRows Rows
		{
			get
			{
				return _rows;
			}
		}

		#region ICollectionOwner Members

		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		#endregion
	}

	//--------------------------------------------------------------------
	[C1ClassSerialization(true)]
	public class TablixHeader : ICellContentsOwner
	{
		[C1ParentReference]
		private TablixMember	_owner;

		#region metadata
		[XmlElement("Size")]
		private ReportSize	_size;

		[XmlElement("CellContents")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private CellContents	_cellContents;
		#endregion

		internal TablixHeader(TablixMember owner)
		{
			_owner = owner;
			_cellContents = new CellContents(this);
		}

		internal bool ShouldSerialize()
		{
			return _size != null || _cellContents.ShouldSerialize();
		}

		#region reflection protection
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeCellContents()
		{
			return _cellContents.ShouldSerialize();
		}
		#endregion reflection protection

		/// <summary>
		/// Copy information from other object.
		/// </summary>
        /// <param name="source">source</param>
		public void AssignFrom(TablixHeader source)
		{
			_size = source._size;
			_cellContents.AssignFrom(source._cellContents);
		}

		/// <summary>
		/// The tablix to which the TablixHeader is belonged.
		/// </summary>
		public Tablix Tablix
		{
			get
			{
				if (_owner != null)
					return _owner.Tablix;
				return null;
			}
		}

		/// <summary>
		/// The report to which the TablixHeader belongs.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				Tablix tablix = Tablix;
				if (tablix != null)
					return tablix.Report;
				return null;
			}
		}

		public TablixMember Owner
		{
			get
			{
				return _owner;
			}
		}

		public ReportSize Size
		{
			get
			{
				return _size;
			}
			set
			{
				_size = value;
			}
		}

		public CellContents CellContents
		{
			get
			{
				return _cellContents;
			}
		}

		#region ICellContentsOwner Members

		Tablix ICellContentsOwner.Tablix
		{
			get
			{
				return this.Tablix;
			}
		}

		#endregion
	}
}
