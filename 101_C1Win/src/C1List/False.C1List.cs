/*
 * Models the columns of a data list in two layers. C1DataColumn carries the bound settings (field
 * name, caption, formats, value items) and raises ColumnChanged when most of them are set.
 * C1DisplayColumn carries the per-view layout (width, height, visibility, fixed position, styles)
 * for one data column, and after Attach it forwards style, divider and size changes to its view.
 * SellaRexRule and RegexSellaRexRule choose a Style by matching flag bits and, for the regex rule,
 * the cell text. ColumnSelector keeps a SelectedColumnCollection in step with clicks on columns,
 * using the Shift and Ctrl keys and an anchor column.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using C1.Win.C1List;
using C1.Win;
using Localization = C1.Util.Localization;

namespace C1.Win.C1List
{
    #region internal classes

    /// <summary>
    /// Holds a display string and its value string, both set once by the constructor.
    /// </summary>
    internal class TextValuePair
    {
		internal string Text;
		internal string Value;
		
		internal TextValuePair( string txt, string val )
		{
			Text = txt;
			Value = val;
		}
    }

    /// <summary>
    /// Event data that NotifyChanged creates for each ColumnChanged raise; it keeps the column that
    /// raised it in a private field.
    /// </summary>
    internal class DataColumnEventArgs : System.EventArgs
    {
		private C1DataColumn column = null;
		
		internal DataColumnEventArgs( C1DataColumn dc ) : base()
		{
			column = dc;
		}
    }

    #endregion

	#region C1DataColumn

	/// <summary>
	/// Data-side settings for one column; the ExpandableObjectConverter lets a property grid expand
	/// it into its public properties.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class C1DataColumn
	{
		/// <summary>
		/// Backing delegate for ColumnChanged; it stays null until the first handler is added,
		/// which is why NotifyChanged checks it first.
		/// </summary>
		private event ColumnChangedHandler columnChanged;

		#region internal variables
			
		/// <summary>
		/// Set by the internal constructor or by SetFrame; Text, Value, DataChanged, SortIndicator,
		/// RefreshFilter and the refresh methods dereference it without a null check.
		/// </summary>
		internal ListBase.Frame OwnerFrame = null;
		internal System.ComponentModel.PropertyDescriptor descriptor = null;
		internal delegate void ColumnChangedHandler( object sender, DataColumnEventArgs e );

		private bool relation = false;
		private RelationState relationState = RelationState.None;

		private int level = 0;
		private int indexInView = 0;

		private string filterData = string.Empty;
		private string footerText = string.Empty;
		private System.Drawing.Image headerImage = null;
		internal string caption = string.Empty;
		internal string dataFieldName = string.Empty;
		private int dataWidth = 0;
		private string defaultValue = string.Empty;
		private System.Drawing.Image footerImage = null;
		private ValueItems valueItems = null;
		private string numberFormat = string.Empty;
		private object tag = null;
		/// <summary>
		/// Written directly by other code rather than through SortIndicator;
		/// ColumnSelector.ClearSelection resets isSelected on every displayed column.
		/// </summary>
		internal SortDirEnum sortDirection = SortDirEnum.None;
		internal bool isSelected = false;

		#endregion

		#region internal methods

		/// <summary>
		/// Takes the field name from the descriptor's Name and the caption from its DisplayName, so
		/// a bound column starts out showing the display name.
		/// </summary>
		internal C1DataColumn( System.ComponentModel.PropertyDescriptor p, ListBase.Frame owner )
		{
			OwnerFrame = owner;
			descriptor = p;

			dataFieldName = p.Name;
			caption = p.DisplayName;
			valueItems = new ValueItems( this );
		}

		/// <summary>
		/// Leaves OwnerFrame and descriptor null, so ColumnType reports string and the DataField
		/// setter skips its descriptor lookup until a frame is set.
		/// </summary>
		public C1DataColumn()
		{
			valueItems = new ValueItems( this );
		}

		/// <summary>
		/// Copies the value items (through their own Clone), caption, footer text, data width and
		/// number format; DataField, DefaultValue, Tag, images and the owner frame are not carried
		/// over, so the copy is unbound.
		/// </summary>
		internal C1DataColumn Clone()
		{
			C1DataColumn col = new C1DataColumn();

			col.valueItems = valueItems.Clone();
			col.Caption = Caption;
			col.FooterText = FooterText;
			col.DataWidth = DataWidth;
			col.NumberFormat = NumberFormat;
			return col;
		}

		/// <summary>
		/// Copies the same four settings as Clone into this existing column, and copies the value
		/// items into the current ValueItems object rather than replacing it; the property setters
		/// raise ColumnChanged as they run.
		/// </summary>
		internal void CopyFrom( C1DataColumn col )
		{
			this.ValueItems.CopyFrom( col.ValueItems );

			Caption = col.Caption;
			FooterText = col.FooterText;
			DataWidth = col.DataWidth;
			NumberFormat = col.NumberFormat;
		}

		/// <summary>
		/// Sets the owner frame first, then re-attaches the value items so they refer to this
		/// column.
		/// </summary>
		internal void SetFrame( ListBase.Frame f )
		{
			OwnerFrame = f;
			valueItems.Attach( this );
		}

		/// <summary>
		/// Re-attaches the value items to this column, as SetFrame does, without changing
		/// OwnerFrame.
		/// </summary>
		internal void AttachControl( Control c )
		{
			valueItems.Attach( this );
		}

		/// <summary>
		/// Rebinds only when a collection is given and DataField is non-empty; the collection's
		/// name indexer returns null for an unknown name, and ColumnType then falls back to string.
		/// </summary>
		internal void BindDescriptor( System.ComponentModel.PropertyDescriptorCollection pdc )
		{
			if( pdc != null && dataFieldName.Length > 0 )
			{
				descriptor = pdc[dataFieldName];
			}
		}
		
		/// <summary>
		/// Returns the caption field, so an empty caption gives an empty string.
		/// </summary>
		public override string ToString()
		{
			return caption;
		}

		/// <summary>
		/// Custom accessors combine and remove handlers on the private delegate field.
		/// </summary>
		internal event ColumnChangedHandler ColumnChanged
		{
			add
			{
				columnChanged = ( ColumnChangedHandler )System.Delegate.Combine( columnChanged, value );
			}
			remove
			{
				columnChanged = ( ColumnChangedHandler )System.Delegate.Remove( columnChanged, value );
			}
		}

		/// <summary>
		/// Raises ColumnChanged on the calling thread, giving each raise a new DataColumnEventArgs.
		/// </summary>
		internal void NotifyChanged()
		{
			if( columnChanged != null )
			{
				columnChanged( this, new DataColumnEventArgs( this ) );
			}
		}
		
		#endregion

		#region internal
		
		/// <summary>
		/// Plain stored value; it is serialized as an XML attribute.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute()]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		protected internal int Level
		{
			get
			{ 
				return this.level;
			}
			set
			{
				this.level = value;
			}
		}

		internal int IndexInView
		{
			get
			{
				return indexInView;
			}
			set
			{
				indexInView = value;
			}
		}
		
		/// <summary>
		/// Falls back to string when no descriptor is bound; otherwise it reports the bound
		/// property's type.
		/// </summary>
		internal System.Type ColumnType
		{ 
			get
			{
				if( descriptor == null ) return typeof( System.String );
				return descriptor.PropertyType;
			}
		}

		/// <summary>
		/// Passes this column and the flag to OwnerFrame.ZX.FQ, so OwnerFrame must be set before
		/// the call.
		/// </summary>
		internal void RefreshFilter( bool b )
		{
			OwnerFrame.ZX.FQ( this, b );
		}

		[DefaultValue( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[System.Xml.Serialization.XmlAttribute()]
		protected internal bool Relation
		{ 
			get
			{
				return this.relation;
			}
			set
			{
				this.relation = value;
			}
		}
		
		protected internal RelationState RelationState
		{ 
			get
			{
				return this.relationState;
			}
			set
			{
				this.relationState = value;
			}
		}

		/// <summary>
		/// Raises ColumnChanged on every assignment, even when the image is unchanged.
		/// </summary>
		internal System.Drawing.Image HeaderImage
		{
			get
			{
				return headerImage;
			}
			set
			{
				headerImage = value;
				NotifyChanged();
			}
		}
		
		#endregion

		#region public

		/// <summary>
		/// Raises ColumnChanged on every assignment; DataField and NumberFormat raise it only when
		/// the value actually changes.
		/// </summary>
		[ Localization.Description( "Sets or retrieves column heading text." ) ]
		[System.Xml.Serialization.XmlAttribute()]
		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				caption = value;
				NotifyChanged();
			}
		}
		
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ Localization.Description( "Sets or retrieves whether data in this column has been modified by the user." )]
		[System.ComponentModel.Browsable( false )]
		public bool DataChanged
		{
			// Computed by OwnerFrame.il for this column; no value is stored here.
			get
			{
				return OwnerFrame.il( this );
			}
		}
		
		[ Localization.Description( "Sets or retrieves the database field name for a column." ) ]
		[System.Xml.Serialization.XmlAttribute()]
		public string DataField
		{
			get
			{
				return dataFieldName;
			}
			// Acts only on a real change. It re-resolves the descriptor through OwnerFrame.ga when
			// a frame is present, then raises ColumnChanged once.
			set
			{
				if( this.dataFieldName != value )
				{
					dataFieldName = value;

					if( OwnerFrame != null )
					{
						descriptor = OwnerFrame.ga( this );
					}

					NotifyChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored only; setting it raises no ColumnChanged, and the same holds for DefaultValue,
		/// FooterImage, FilterData and Tag.
		/// </summary>
		[ Localization.Description( "Sets or retrieves the maximum number of characters which may be entered for cells in this column." ) ]
		[System.Xml.Serialization.XmlAttribute()]
		[System.ComponentModel.DefaultValue( 0 )]
		public int DataWidth
		{
			get
			{
				return dataWidth;
			}
			set
			{
				dataWidth = value;
			}
		}

		[ Localization.Description( "Sets or retrieves the default cell value for a column." ) ]
		[System.Xml.Serialization.XmlAttribute()]
		[System.ComponentModel.DefaultValue( "" )]
		public string DefaultValue
		{
			get
			{
				return defaultValue;
			}
			set
			{
				defaultValue = value;
			}
		}

		internal System.Drawing.Image FooterImage
		{
			get
			{
				return footerImage;
			}
			set
			{
				footerImage = value;
			}
		}

		[ Localization.Description( "Sets or retrieves the text displayed in the footer." ) ]
		[System.ComponentModel.DefaultValue( "" )]
		[System.Xml.Serialization.XmlAttribute()]
		public string FooterText
		{
			get
			{
				return footerText;
			}
			set
			{
				footerText = value;
				NotifyChanged();
			}
		}
		
		[System.ComponentModel.DefaultValue( "" )]
		[System.Xml.Serialization.XmlAttribute()]
		[ Localization.Description( "Sets or retrieves the data associated with the value of the filter for a column." ) ]
		internal string FilterData
		{
			get
			{
				return filterData;
			}
			set
			{
				filterData = value;
			}
		}
		
		[ Localization.Description( "Sets or retrieves the formatting string for a column." ) ]
		[System.ComponentModel.DefaultValue( "" )]
		[System.ComponentModel.Editor( typeof( Util.NumberFormatTypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[System.Xml.Serialization.XmlAttribute()]
		public string NumberFormat
		{
			get
			{
				return numberFormat;
			}
			// The equality check means assigning the current format again raises no ColumnChanged.
			set
			{
				if( numberFormat != value )
				{
					numberFormat = value;
					NotifyChanged();
				}
			}
		}

		[ Localization.Description( "Returns a ValueItems object for a column." ) ]
		[System.ComponentModel.NotifyParentProperty( true ) ]
		public ValueItems ValueItems
		{ 
			get
			{
				return valueItems;
			}
			// Replaces the ValueItems instance and raises ColumnChanged.
			set
			{
				valueItems = value;
				NotifyChanged();
			}
		}

		[ Localization.Description( "Sets or retrieves the display contents of the current cell." ) ]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public string Text
		{ 
			// While OwnerFrame.dt is set, its text takes priority over the value produced by
			// OwnerFrame.ih for this column.
			get
			{
				if( OwnerFrame.dt != null )
					return OwnerFrame.dt.Text;

				return OwnerFrame.ih( this );
			}
			set
			{
				// When OwnerFrame.ZX.bdo.CF() returns true, OwnerFrame.ir() runs before the new
				// text is written.
				if( OwnerFrame.ZX.bdo.CF() )
				{
					OwnerFrame.ir();
				}

				OwnerFrame.__n6551f17434f1db464c530bc3( this, value );
			}
		}

		[ Localization.Description( "Sets or retrieves the state of the sort direction indicators in the column caption." )]
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public SortDirEnum SortIndicator
		{
			get
			{
				return sortDirection;
			}
			set
			{
				// Stores the direction before calling OwnerFrame.ZX.FJ, the same call that Refresh
				// makes.
				sortDirection = value;
				OwnerFrame.ZX.FJ( this );
			}
		}
		
		[ Localization.Description( "Sets or retrieves the value of the current cell." ) ]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public object Value
		{ 
			get
			{
				// As with Text, OwnerFrame.dt takes priority over the frame's lookup for this
				// column.
				if( OwnerFrame.dt != null )
					return (object)OwnerFrame.dt.Value;

				return OwnerFrame.__n98010bd9270f9b100b6214a2( this );
			}
			// Writes value.ToString(); assigning null writes an empty string.
			set
			{
				if( OwnerFrame.ZX.bdo.CF() )
				{
					OwnerFrame.ir();
				}
	
				OwnerFrame.__n6551f17434f1db464c530bc3( this, value == null ? string.Empty : value.ToString() );
			}
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Browsable( false )]
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Both row accessors pass the row index and this column to the frame and return its result
		/// unchanged.
		/// </summary>
		public string CellText( int row )
		{
			return OwnerFrame.__n811786ad1ae74adfdd20dd03( row, this );
		}

		public object CellValue( int row )
		{
			return OwnerFrame.__n73475cb40a568e8da8a045ce( row, this );
		}

		#endregion

		#region methods

		/// <summary>
		/// Refresh, both RefreshCell overloads and the Refetch variants below all end in an
		/// OwnerFrame.ZX call for this column.
		/// </summary>
		public void Refresh()
		{
			OwnerFrame.ZX.FJ( this );
		}

		public void RefreshCell()
		{
			OwnerFrame.ZX.FK( this );
		}

		public void RefreshCell( int row )
		{
			OwnerFrame.ZX.FL( row, this );
		}

		/// <summary>
		/// The Refetch methods only delegate to the matching Refresh methods.
		/// </summary>
		public void Refetch()
		{
			Refresh();
		}

		public void RefetchCell()
		{
			RefreshCell();
		}

		public void RefetchCell( int row )
		{
			RefreshCell( row );
		}

		#endregion
	}
	
	#endregion

	#region C1DisplayColumn

	/// <summary>
	/// One column as laid out in one view. After Attach it refers to its C1DataColumn and listens
	/// to its three styles and its column divider, and its setters report changes back to the view.
	/// Dispose removes those handlers.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class C1DisplayColumn : System.IDisposable
	{
		#region variables

		/// <summary>
		/// Null until Attach. The notification helpers check it, but CellTop, FixColumn, AutoSize,
		/// Dispose and the setter of DCIdx's getter path dereference it directly.
		/// </summary>
		internal ListBase.View view;

		private bool disposed = false;
		/// <summary>
		/// The raw visible field is what gets copied and serialized, while the Visible getter also
		/// reports false whenever disabled is set.
		/// </summary>
		internal bool visible = true, firstFixed = false;
		private Style headingStyle;
		private Style style;
		private Style footerStyle;
		private Util.GridLines columnDivider;
		private bool allowFocus, fetchStyleFlag, allowSizing;
		/// <summary>
		/// Holds both Width and Height; SetWidthValue writes the width here without going through
		/// the Width setter.
		/// </summary>
		internal System.Drawing.Size size;
		internal System.Drawing.Size sizeCopy;
		private int minWidth;
		private System.Drawing.Point location;
		private System.TypeCode typeCode = System.TypeCode.String;
		private bool hidden = false;
		private bool disabled = false;
		private bool flagW = false;
		internal int subLine;
		internal C1DataColumn dataColumn = null;
		private bool flagZ = false;
		private bool flagA = false;
		private bool flagB = false;
		private bool flagC = false;
		private bool headerDivider = true;
		private bool footerDivider = true;
		private bool fetchStyle = false;
		private bool buttonHeader = false;
		private bool buttonFooter = false;
		private bool flagI = false;
		private bool flagJ = false;
		private bool flagK = false;
		private bool ownerDraw = false;
		/// <summary>
		/// Written only through the DCIdx setter and read by Attach to find the data column in
		/// view.kq.dl.
		/// </summary>
		private int dataColumnIndex;
		internal bool isDetached = false;
		internal bool isPinned = false;

		#endregion

		#region internal

		/// <summary>
		/// Builds a new column without a view and copies settings into it, so none of the view
		/// notifications in the setters run for the copy.
		/// </summary>
		internal C1DisplayColumn Copy()
		{
			C1DisplayColumn dst = new C1DisplayColumn();

			CopyProperties( this, dst );
			return dst;
		}

		/// <summary>
		/// Styles and the column divider are assigned by reference, so the source and the
		/// destination share the same Style and GridLines objects. visible is copied into the
		/// field, which skips the view work in the Visible setter.
		/// </summary>
		internal void CopyProperties( C1DisplayColumn src, C1DisplayColumn dst )
		{
			dst.allowFocus = src.allowFocus;
			dst.allowSizing = src.allowSizing;
			dst.ColumnDivider = src.ColumnDivider;
			dst.footerDivider = src.footerDivider;
			dst.fetchStyle = src.fetchStyle;
			dst.headerDivider = src.headerDivider;
			dst.FooterStyle = src.FooterStyle;
			dst.HeadingStyle = src.HeadingStyle;
			dst.Height = src.Height;
			dst.MinWidth = src.MinWidth;
			dst.OwnerDraw = src.OwnerDraw;
			dst.visible = src.visible;
			dst.Width = src.Width;
			dst.Style = src.Style;
		}

		internal void CopyFrom( C1DisplayColumn src )
		{
			CopyProperties( src, this );
		}

		/// <summary>
		/// Order matters: the view is stored first, each style is attached to view.kq, and the data
		/// column is looked up by the index held in dataColumnIndex. Only then are the change
		/// handlers subscribed.
		/// </summary>
		internal void Attach( ListBase.View vw )
		{
			view = vw;

			headingStyle.AttachToFrame( view.kq );
			style.AttachToFrame( view.kq );
			footerStyle.AttachToFrame( view.kq );

			dataColumn = view.kq.dl[dataColumnIndex];

			isDetached = false;

			eventsActive();
		}

		#endregion

		#region IDisposable Members
		/// <summary>
		/// Runs the disposing path of Dispose(bool).
		/// </summary>
		public void Dispose()
		{
			this.Dispose( true );

		}

		/// <summary>
		/// The disposed flag makes later calls do nothing. The first disposing call removes the
		/// style and divider handlers and passes each style's name to view.kq.ZI.TJ, which needs
		/// view to be set.
		/// </summary>
		public virtual void Dispose( bool disposing )
		{
			if( !disposed )
			{
				if( disposing )
				{
					headingStyle.AttributeChanged -= new Styles.StyleChangedHandler( this.style_Changed );
					style.AttributeChanged -= new Styles.StyleChangedHandler( this.style2_Changed );
					footerStyle.AttributeChanged -= new Styles.StyleChangedHandler( this.style_Changed );

					columnDivider.Changed -= new Util.GridLines.LinesChangedHandler( this.gridLines_Changed );

					view.kq.ZI.TJ( headingStyle.Name );
					view.kq.ZI.TJ( style.Name );
					view.kq.ZI.TJ( footerStyle.Name );
				}
				disposed = true;
			}
		}

		#endregion

		#region objCons
		/// <summary>
		/// Heading and footer style changes go to style_Changed, cell style changes to
		/// style2_Changed and divider changes to gridLines_Changed.
		/// </summary>
		private void eventsActive()
		{
			headingStyle.AttributeChanged += new Styles.StyleChangedHandler( this.style_Changed );
			style.AttributeChanged += new Styles.StyleChangedHandler( this.style2_Changed );
			footerStyle.AttributeChanged += new Styles.StyleChangedHandler( this.style_Changed );

			columnDivider.Changed += new Util.GridLines.LinesChangedHandler( this.gridLines_Changed );
		}

		/// <summary>
		/// Each of the three styles is derived with a null first argument from a different member
		/// of the view, so view must already be set.
		/// </summary>
		private void CreateStyles()
		{
			headingStyle = Style.DeriveStyle( null, view.lo );
			style = Style.DeriveStyle( null, view.lk );
			footerStyle = Style.DeriveStyle( null, view.ln );
		}

		#endregion

		#region events

		/// <summary>
		/// Shared by the heading and footer styles; it reports the column to view.C4 only once a
		/// view is attached.
		/// </summary>
		private void style_Changed( object sender, Styles.AttributeEventArgs e )
		{
			if( view != null )
				view.C4( this );
		}

		/// <summary>
		/// A change to the cell style follows the same path as a height change, OnRowHeightChanged.
		/// </summary>
		private void style2_Changed( object sender, Styles.AttributeEventArgs e )
		{
			OnRowHeightChanged();
		}

		private void gridLines_Changed( object sender, System.EventArgs e )
		{
			if( view != null )
				view.C7( this );
		}

		/// <summary>
		/// Delegates to the data column's caption, so it needs Attach or a data column to have been
		/// set.
		/// </summary>
		public override string ToString()
		{
			return this.dataColumn.ToString();
		}
		#endregion
		#region Private

		/// <summary>
		/// The two helpers report to different view methods: C5 for row-height changes and C6 for
		/// column-height changes; both do nothing without a view.
		/// </summary>
		private void OnRowHeightChanged()
		{
			if( view != null )
			{
				view.C5( this );
			}
		}

		private void OnColumnHeightChanged()
		{
			if( view != null )
			{
				view.C6( this );
			}
		}

		/// <summary>
		/// Picks the horizontal alignment from typeCode: Boolean is centred, DateTime and the ten
		/// numeric codes listed use Far, and every other code, String included, stays Near. The
		/// result is written to the heading and cell styles only, and the footer style is left as
		/// it is.
		/// </summary>
		private void LeftRightAlignmentFromType()
		{
			AlignHorzEnum halign = AlignHorzEnum.Near;
			bool setValues = true;

			switch( typeCode )
			{
				case System.TypeCode.Boolean:
					halign = AlignHorzEnum.Center;
					break;

				case System.TypeCode.DateTime:
					halign = AlignHorzEnum.Far;
					break;

				case System.TypeCode.Decimal:
					halign = AlignHorzEnum.Far;
					break;

				case System.TypeCode.Double:
					halign = AlignHorzEnum.Far;
					break;

				case System.TypeCode.Int16:
					halign = AlignHorzEnum.Far;
					break;

				case System.TypeCode.Int32:
					halign = AlignHorzEnum.Far;
					break;

				case System.TypeCode.Int64:
					halign = AlignHorzEnum.Far;
					break;

				case System.TypeCode.Single:
					halign = AlignHorzEnum.Far;
					break;

				case System.TypeCode.UInt16:
					halign = AlignHorzEnum.Far;
					break;

				case System.TypeCode.UInt32:
					halign = AlignHorzEnum.Far;
					break;

				case System.TypeCode.UInt64:
					halign = AlignHorzEnum.Far;
					break;
			}

			if( setValues == true )
			{
				headingStyle.HorizontalAlignment = halign;
				style.HorizontalAlignment = halign;
			}
		}

		#endregion

		#region properties

		[DefaultValue( false )]
		internal bool FlagI
		{
			get
			{
				return flagI;
			}
			set
			{
				flagI = value;
			}
		}

		[ DefaultValue( false ) ]
		internal bool FlagK
		{
			get
			{
				return flagK;
			}
			set
			{
				flagK = value;
			}
		}

		[ System.ComponentModel.Browsable( false ) ]
		[ Localization.Description("Returns the vertical offset of the top of the cell for the current row.") ]
		public int CellTop
		{
			get
			{
				return view.__n8722616204217eddb39e7df9( this );
			}
		}
		
		[ DefaultValue( false ) ]
		internal bool FlagJ
		{
			get
			{
				return flagJ;
			}
			set
			{
				flagJ = value;
			}
		}

		[ Localization.Description( "Returns the style used to render the column header." ) ]
		public Style HeadingStyle
		{
			get
			{
				return headingStyle;
			}
			set
			{
				headingStyle = value;
			}
		}

		[ Localization.Description( "Returns the style used to render a column." ) ]
		public Style Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}

		[ Localization.Description( "Returns the style used to render the column footer." ) ]
		public Style FooterStyle
		{
			get
			{
				return footerStyle;
			}
			set
			{
				footerStyle = value;
			}
		}

		[ Localization.Description( "Sets or retrieves the columns visibility." ) ]
		[ DefaultValue( true ) ]
		public bool Visible
		{
			// disabled overrides the stored flag, so a disabled column reads as hidden even when
			// visible is true.
			get
			{
				if( disabled == true )
					return false;
				return visible;
			}
			// Does nothing when the value is unchanged. When showing, it resets view.np and raises
			// view.kq.jz for this view if DCIdx is at most view.C8(); when hiding, it does so only
			// if DCIdx equals view.C8(). It then stores the flag, reports the width and flag
			// through ZX.FZ, and sets pe to 0 before AO and BR run.
			set
			{
				if( visible != value )
				{
					if( value == true )
					{
						if( view != null && this.DCIdx <= view.C8() )
						{
							view.np = -1;
							view.kq.jz( new SplitEventArgs( view.kq.da.IndexOf( view ) ) );
						}
					}
					else if( view != null && view.C8() == this.DCIdx )
					{
						view.np = -1;
						view.kq.jz( new SplitEventArgs( view.kq.da.IndexOf( view ) ) );
					}

					visible = value;

					if( view != null && view.kq != null )
					{
						view.kq.ZX.FZ( view, this.dataColumn, this.size.Width, value );
					}


					if( view != null )
					{
						view.pe = 0;
						view.AO();
						view.BR();
					}
				}
			}
		}

		[ Localization.Description( "Sets or retrieves the style of the border drawn between columns." ) ]
		public Util.GridLines ColumnDivider
		{
			get
			{
				return columnDivider;
			}
			set
			{
				columnDivider = value;
			}
		}

		/// <summary>
		/// Sets the width without notifying the view or ZX, unlike the Width setter.
		/// </summary>
		internal void SetWidthValue( int width )
		{
			this.size.Width = width;
		}

		[DefaultValue( 100 )]
		[ Localization.Description( "Sets or retrieves the width of a column." ) ]
		public int Width
		{
			get
			{
				return this.size.Width;
			}
			// A change to or from zero width counts as needing recalculation, for example 100 to 0
			// or 0 to 80. In that case the split event is raised only when DCIdx equals view.C8();
			// other changes such as 100 to 120 skip it.
			set
			{
				if( size.Width != value )
				{
					bool NeedReCalc = false;

					if( value == 0 || size.Width == 0 )
						NeedReCalc = true;

					if( NeedReCalc && view != null && view.C8() == this.DCIdx )
					{
						view.np = -1;
						view.kq.jz( new SplitEventArgs( view.kq.da.IndexOf( view ) ) );
					}

					size.Width = value;

					// While view.pg is true the new width is stored and AO and BR still run, but
					// ZX.FZ is not called.
					if( view != null && view.kq != null && view.pg == false )
					{
						view.kq.ZX.FZ( view, this.dataColumn, value, visible );
					}

					if( view != null )
					{
						view.AO();
						view.BR();
					}
				}
			}
		}

		[DefaultValue( 0 )]
		[ Localization.Description( "Sets or retrieves the height of a column." ) ]
		public int Height
		{
			get
			{
				return this.size.Height;
			}
			// Only a real change reaches OnRowHeightChanged.
			set
			{
				if( size.Height != value )
				{
					size.Height = value;
					OnRowHeightChanged();
				}
			}
		}

		internal int LocationX
		{
			get
			{
				return location.X;
			}
			set
			{
				location.X = value;
			}
		}

		internal int LocationY
		{
			get
			{
				return location.Y;
			}
			set
			{
				location.Y = value;
			}
		}

		[DefaultValue( true )]
		[ Localization.Description( "Sets or retrieves the ability of a column to receive focus."
			  )]
		public bool AllowFocus
		{
			get
			{
				return allowFocus;
			}
			set
			{
				allowFocus = value;
			}
		}

		[DefaultValue( false )]
		internal bool FetchStyleFlag
		{
			get
			{
				return fetchStyleFlag;
			}
			set
			{
				fetchStyleFlag = value;
			}
		}

		[DefaultValue( false )]
		internal bool Hidden
		{
			get
			{
				return hidden;
			}
			set
			{
				if( hidden != value )
				{
					hidden = value;
					OnRowHeightChanged();
				}
			}
		}

		internal bool Disabled
		{
			get
			{
				return disabled;
			}
			set
			{
				disabled = value;
			}
		}

		/// <summary>
		/// Fixing moves the column to position 0, and unfixing moves it to the last position,
		/// view.bbp - 1.
		/// </summary>
		public void FixColumn( bool v )
		{
			int columnCount = view.bbp;

			if( v == true )
			{
				FixColumn( v, 0 );
			}
			else
			{
				FixColumn( v, columnCount - 1 );
			}
		}

		/// <summary>
		/// oq holds the DCIdx values of fixed columns, and kt holds the display order. Fixing a
		/// column that is already fixed, or unfixing one that is not, returns before any of the
		/// view updates at the end.
		/// </summary>
		public void FixColumn( bool v, int pos )
		{
			int selectedDCIdx = DCIdx;
			int count;

			if( v == true )
			{
				// Throws when adding one more fixed column would exceed view.bbp; with bbp 4 and 4
				// columns already fixed, the check is 5 > 4.
				if( view.oq.Count + 1 > view.bbp )
				{
					throw new Exception( "The fixed columns must be less or equal to the total columns." );
				}

				if( view.oq.Contains( selectedDCIdx ) == true )
					return;

				// Fixed columns are kept at the front, so pos is clamped to 0..oq.Count; with 2
				// fixed columns, pos 5 becomes 2 and pos -3 becomes 0.
				if( pos > view.oq.Count )
				{
					pos = view.oq.Count;
				}
				else if( pos < 0 )
				{
					pos = 0;
				}

				view.oq.Add( selectedDCIdx );

				view.kt.RemoveAt( view.kt.IndexOf( this ) );

				view.kt.Insert( pos, this );

				// Marks whatever column is now first in display order, which may not be this one
				// when pos is greater than 0.
				view.kt[0].firstFixed = true;

				// Fixed columns are not resizable; unfixing does not restore AllowSizing.
				AllowSizing = false;
			}
			else
			{
				if( view.oq.Contains( selectedDCIdx ) == false )
				{
					return;
				}

				view.oq.Remove( selectedDCIdx );

				count = view.oq.Count;

				// An unfixed column must land after the remaining fixed ones and no later than bbp
				// - 1; with 1 column still fixed and bbp 6, pos 0 becomes 1 and pos 9 becomes 5.
				if( pos < count )
				{
					pos = count;
				}
				else if( pos >= view.bbp - 1 )
				{
					pos = view.bbp - 1;

				}

				view.kt.RemoveAt( view.kt.IndexOf( this ) );
				view.kt.Insert( pos, this );
				
				view.np = -1;
				view.os = 0;

			}

			// Both branches end here, so pl, __n108c995b953c8a35561103e2, resetting ou and AO run
			// after every actual fix or unfix.
			view.pl();
			view.__n108c995b953c8a35561103e2();
			view.ou = 0;

			view.AO();


		}

		/// <summary>
		/// Private alias over firstFixed; its setter skips assignments that would not change the
		/// value.
		/// </summary>
		private bool isAutoGenCol
		{
			get
			{
				return this.firstFixed;
			}
			set
			{
				if( this.firstFixed == value )
					return;

				this.firstFixed = value;
			}


		}

		[ System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[ System.ComponentModel.Browsable( false ) ]
		public int SubLine
		{
			get
			{
				return this.subLine;
			}
		}

		[DefaultValue( false )]
		internal bool FlagW
		{
			get
			{
				return flagW;
			}
			set
			{
				flagW = value;
			}
		}

		[ DefaultValue( true ) ]
		[ Localization.Description( "Sets or retrieves interactive column resizing." ) ]
		public bool AllowSizing
		{
			// As with Visible, a disabled column reports false regardless of the stored flag.
			get
			{
				if( disabled == true )
					return false;

				return allowSizing;
			}
			set
			{
				allowSizing = value;
			}
		}

		/// <summary>
		/// FlagZ, FlagA, FlagB and FlagC each call OnRowHeightChanged only when the value changes;
		/// FlagI, FlagJ, FlagK and FlagW only store their value.
		/// </summary>
		[DefaultValue( false )]
		internal bool FlagZ
		{
			get
			{
				return flagZ;
			}
			set
			{
				if( flagZ != value )
				{
					flagZ = value;
					OnRowHeightChanged();
				}
			}
		}

		[DefaultValue( false )]
		internal bool FlagA
		{
			get
			{
				return flagA;
			}
			set
			{
				if( flagA != value )
				{
					flagA = value;
					OnRowHeightChanged();
				}
			}
		}

		[DefaultValue( false )]
		internal bool FlagB
		{
			get
			{
				return flagB;
			}
			set
			{
				if( flagB != value )
				{
					flagB = value;
					OnRowHeightChanged();
				}
			}
		}

		[DefaultValue( false )]
		internal bool FlagC
		{
			get
			{
				return flagC;
			}
			set
			{
				if( flagC != value )
				{
					flagC = value;
					OnRowHeightChanged();
				}
			}
		}

		[ DefaultValue( 0 ) ]
		[ Localization.Description( "Sets or retrieves the minimum width a column can resize to when in springmode."
			 ) ]
		public int MinWidth
		{
			get
			{
				return minWidth;
			}
			set
			{
				minWidth = value;
			}
		}

		[DefaultValue( true )]
		[ Localization.Description( "Sets or retrieves whether to display the divider for this column in the header area."
			 ) ]
		public bool HeaderDivider
		{
			get
			{
				return headerDivider;
			}
			// HeaderDivider reports through OnColumnHeightChanged, while FooterDivider and
			// FetchStyle go through OnRowHeightChanged.
			set
			{
				if( headerDivider != value )
				{
					headerDivider = value;
					OnColumnHeightChanged();
				}
			}
		}

		[ DefaultValue( true ) ]
		[ Localization.Description(
					"Sets or retrieves whether to display the divider for this column in the footer area."
					)]
		public bool FooterDivider
		{
			get
			{
				return footerDivider;
			}
			set
			{
				if( footerDivider != value )
				{
					footerDivider = value;
					OnRowHeightChanged();
				}
			}
		}

		[DefaultValue( false )]
		[ Localization.Description( "Sets or retrieves whether the FetchSellaRex event will be raised for a column." ) ]
		public bool FetchStyle
		{
			get
			{
				return fetchStyle;
			}
			set
			{
				if( fetchStyle != value )
				{
					fetchStyle = value;
					OnRowHeightChanged();
				}
			}
		}

		[DefaultValue( false )]
		[ Localization.Description( "Controls whether a column header will act like a standard button." ) ]
		public bool ButtonHeader
		{
			get
			{
				return buttonHeader;
			}
			set
			{
				buttonHeader = value;
			}
		}

		[DefaultValue( false )]
		[ Localization.Description( "Controls whether a column footer will act like a standard button." ) ]
		public bool ButtonFooter
		{
			get
			{
				return buttonFooter;
			}
			set
			{
				buttonFooter = value;
			}
		}

		[DefaultValue( false )]
		[ Localization.Description( "Sets or retrieves whether cells in this column are drawn by the user in the OwnerDrawCell event."
			 ) ]
		public bool OwnerDraw
		{
			get
			{
				return ownerDraw;
			}
			set
			{
				ownerDraw = value;
			}
		}

		[System.ComponentModel.Browsable( false )]
		[ Localization.Description( "Returns the C1DataColumn associated with this column."
			 )]
		public C1DataColumn DataColumn
		{
			get
			{
				return dataColumn;
			}
		}

		/// <summary>
		/// The setter only records the index that Attach will use later. The getter ignores that
		/// record: it returns -1 while detached and otherwise computes the live position of
		/// dataColumn in view.kq.dl.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		protected virtual int DCIdx
		{ 
			get
			{
				if( isDetached == true )
					return -1;

				return view.kq.dl.IndexOf( dataColumn );
			}
			set
			{
				dataColumnIndex = value;
			}

		}

		#endregion

		#region methods

		/// <summary>
		/// The condition methods change only the cell style's rules and then take the row-height
		/// path so the view is told of the change.
		/// </summary>
		public void AddSellaRex( SellaRexFlag condition, Style style )
		{
			this.style.AddCellCondition( condition, style );
			OnRowHeightChanged();
		}

		public void AddRegexSellaRex( SellaRexFlag condition, Style style
			 , string regex
			 )
		{
			this.style.AddNamedCondition( condition, regex, style );
			OnRowHeightChanged();
		}

		public void ClearSellaRex( SellaRexFlag condition )
		{
			style.RemoveCondition( condition );
			OnRowHeightChanged();
		}

		/// <summary>
		/// Passes an empty pattern, unlike the overload that names a specific regex.
		/// </summary>
		public void ClearRegexSellaRex( SellaRexFlag condition )
		{
			style.RemoveNamedCondition( condition, "" );
			OnRowHeightChanged();
		}

		public void ClearRegexSellaRex( SellaRexFlag condition
			 , string regex
			 )
		{
			style.RemoveNamedCondition( condition, regex );
			OnRowHeightChanged();
		}

		/// <summary>
		/// Hands this column to view.A1; view must be attached.
		/// </summary>
		public void AutoSize()
		{
			view.A1( this );
		}

		#endregion

		#region rempodata

		/// <summary>
		/// Reads the data column's Caption, so it needs a data column just as ToString does.
		/// </summary>
		public string Name
		{
			get
			{
				return this.dataColumn.Caption;
			}
		}

		#endregion
	}
	#endregion

	#region RowCol

	/// <summary>
	/// A cell condition that pairs flag bits with the Style to use when they match.
	/// </summary>
	internal class SellaRexRule
	{
		internal SellaRexFlag flags;
		internal Style style;

		internal SellaRexRule( SellaRexFlag qcds, Style s )
		{
			style = s;
			flags = qcds;
		}

		internal SellaRexRule( SellaRexRule other )
		{
			flags = other.flags;
			style = other.style;
		}

		internal virtual ListFlag Kind()
		{
			return ListFlag.None;
		}

		/// <summary>
		/// Matches when the flags are equal to the query, share any bit with it, or equal AllCells;
		/// for flags A|B, a query of B matches. The cell text is not used here.
		/// </summary>
		internal virtual bool TryMatch( out Style out_style, SellaRexFlag qcd, string cnt )
		{
			out_style = null;

			if( flags == qcd || ( ( flags & qcd ) != 0 ) || SellaRexFlag.AllCells == flags )
			{
				out_style = style;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// True only for equal flags when both rules report ListFlag.None, so a plain rule never
		/// equals a regex rule.
		/// </summary>
		internal virtual bool SameRuleAs( SellaRexRule other )
		{
			if( flags == other.flags
				 && ( ListFlag.None == this.Kind() )
				 && this.Kind() == other.Kind()
				 )
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// A condition that also requires the cell text to match a regular expression.
	/// </summary>
	internal class RegexSellaRexRule : SellaRexRule
	{
		internal string pattern;
		System.Text.RegularExpressions.Regex regex;

		internal RegexSellaRexRule( SellaRexFlag qcds, Style s, string reg ) : base( qcds, s )
		{
			regex = null;
			StoreRegexInput( reg );
		}

		internal override ListFlag Kind()
		{
			return ListFlag.Regex;
		}
		
		/// <summary>
		/// Trims the input before use. A null or blank input leaves regex null and pattern empty,
		/// so such a rule never matches; otherwise the trimmed text is compiled with
		/// RegexOptions.Compiled and kept in pattern.
		/// </summary>
		private void StoreRegexInput( string reg )
		{
			if( reg != null )
			{
				reg = reg.Trim();
				if( reg.Length > 0 )
				{
					regex = new System.Text.RegularExpressions.Regex( reg, System.Text.RegularExpressions.RegexOptions.Compiled );					
					this.pattern = ( string )reg.Clone();
				}
				else
					this.pattern = string.Empty;
			}
			else
				this.pattern = string.Empty;
		}

		/// <summary>
		/// Fails on empty text or a missing regex before the flag test, then needs both the flag
		/// rule of the base class and a regex hit somewhere in the text.
		/// </summary>
		internal override bool TryMatch( out Style out_style, SellaRexFlag qcd, string cnt )
		{
			out_style = null;

			if( cnt.Length == 0 || regex == null )
				return false;

			if( flags == qcd || ( ( flags & qcd ) != 0 ) || SellaRexFlag.AllCells == flags )
			{
				System.Text.RegularExpressions.Match m = regex.Match( cnt );
				if( m.Success )
				{
					out_style = style;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Two non-empty patterns are compared case-insensitively in the invariant culture, so
		/// "^ab" and "^AB" count as the same rule. If either pattern is empty, the final expression
		/// yields false.
		/// </summary>
		internal override bool SameRuleAs( SellaRexRule other )
		{
			if( base.SameRuleAs( other ) )
			{
				return false;
			}

			RegexSellaRexRule l_other = other as RegexSellaRexRule;
			if( l_other == null )
			{
				return false;
			}

			string str = l_other.pattern;

			if( str.Length > 0 && this.pattern.Length > 0 )
			{
				return string.Compare( str, this.pattern, true, System.Globalization.CultureInfo.InvariantCulture ) == 0;
			}

			return this.pattern.Length != 0 && str.Length != 0;
		}
	}

	#endregion

	/// <summary>
	/// Keeps the selected data columns for one view; anchorColumn is the column that Shift ranges
	/// are measured from.
	/// </summary>
	internal class ColumnSelector
	{
		private ListBase.View view;
		private C1DataColumn anchorColumn = null;
		private SelectedColumnCollection selectedColumns = null;

		internal ColumnSelector( ListBase.View v, SelectedColumnCollection sc )
		{
			view = v;
			selectedColumns = sc;
		}

		/// <summary>
		/// Shift selects a range, Ctrl adds the column only if it is not already selected, and a
		/// plain click replaces the selection. In every case view.kq.jx is raised with the clicked
		/// display index.
		/// </summary>
		internal void SelectWithModifiers( int col )
		{
			Keys modKeys = ( Control.ModifierKeys );

			if( ( ( modKeys ) & Keys.Shift ) != 0 )
			{
				SelectRange( col );
			}
			else if( ( ( modKeys ) & Keys.Control ) != 0 )
			{
				if( view.kt[col].dataColumn.isSelected == false )
				{
					SelectAdd( col );
				}
			}
			else
			{
				ClearSelection();
				SelectAdd( col );
			}

			ColEventArgs evt = new ColEventArgs( col );
			view.kq.jx( evt );
		}

		internal void SelectRange( int col )
		{
			// With no anchor yet, the clicked column becomes the anchor and is selected on its
			// own, and view.so is called with its index.
			if( anchorColumn == null )
			{
				C1DisplayColumn v = view.kt[col];
				anchorColumn = v.dataColumn;

				v.dataColumn.isSelected = true;
				selectedColumns.Add( v.dataColumn );

				view.so( col );
				return;
			}

			// Stays 0 if the anchor is no longer among the displayed columns, so the range then
			// starts at the first column.
			int anchor = 0;

			for( int i2 = 0; i2 < view.kt.Count; ++i2 )
			{
				if( anchorColumn == view.kt[i2].dataColumn)
				{
					anchor = i2;
					break;
				}
			}

			selectedColumns.Clear();
			
			int minIdx = Math.Min( col, anchor );
			int maxIdx = Math.Max( col, anchor );

			// Inclusive in both directions; with the anchor at 2 and a click on 5, or the reverse,
			// columns 2 through 5 are selected, four in all.
			for( int i = minIdx; i <= maxIdx; ++i )
			{
				selectedColumns.Add( view.kt[i].dataColumn);
			}
		}

		/// <summary>
		/// With an existing selection it adds the column only if absent; with an empty one it also
		/// sets view.nr and makes the column the anchor.
		/// </summary>
		internal void SelectAdd( int col )
		{
			if( selectedColumns.Count > 0 )
			{
				C1DisplayColumn v = view.kt[col];
			
				if( selectedColumns.IndexOf( v.dataColumn ) == -1 )
				{
					selectedColumns.Add( v.dataColumn );
					return;
				}
			}
			else
			{
				C1DisplayColumn displayCol = view.kt[col];
			
				view.nr = col;

				anchorColumn = displayCol.dataColumn;
				selectedColumns.Add( displayCol.dataColumn );
			}
		}

		/// <summary>
		/// Resets isSelected on every displayed column's data column, forgets the anchor and
		/// empties the collection, so the next Shift click starts a new anchor.
		/// </summary>
		internal void ClearSelection()
		{
			for( int i = 0; i < view.kt.Count; ++i )
				view.kt[i].dataColumn.isSelected = false;

			anchorColumn = null;
			selectedColumns.Clear();
		}
	}
}
