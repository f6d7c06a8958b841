// The print document's model: its styles (C1DocStyle, LineDef, StyleBorders), its elements (DocumentElement, the
// element collections, BodyElement), the render objects (RenderObject, RenderText, RenderImage, RenderTable with its
// bands, rows, columns and cells) and the page layout. No part declares them: written from their callers
// (C1PrintDocument/TableBody.cs, TableRowCollection.cs, TableColumnCollection.cs, CellLayoutInfo.cs, CommonAgent.cs,
// InternalDef.cs, Internal.cs), with only the members these and the document's generation call. Each object makes
// the engine's drawels (DocEngine/Src) that lay it out into pages.
using System;
using System.Collections;
using System.Drawing;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.Internal;
using Units = C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// A line of a border: its color and width in points.
	/// </summary>
	public class LineDef : ILineDef
	{
		private readonly Color color;
		private readonly double widthPt;

		public LineDef(Color color, double widthPt)
		{
			this.color = color;
			this.widthPt = widthPt;
		}

		/// <summary>No line: no width.</summary>
		public static readonly LineDef Empty = new LineDef(Color.Empty, 0);

		public Color Color { get { return color; } }
		public double WidthPt { get { return widthPt; } }
	}

	/// <summary>
	/// The border lines of a style's four sides (null: no line).
	/// </summary>
	public class StyleBorders
	{
		public LineDef Left = LineDef.Empty;
		public LineDef Top = LineDef.Empty;
		public LineDef Right = LineDef.Empty;
		public LineDef Bottom = LineDef.Empty;

		/// <summary>
		/// Sets the same line on all four sides.
		/// </summary>
		public LineDef All
		{
			set { Left = Top = Right = Bottom = value == null ? LineDef.Empty : value; }
		}

		/// <summary>
		/// True removes the lines of all four sides.
		/// </summary>
		public bool AllEmpty
		{
			get { return Left.WidthPt <= 0 && Top.WidthPt <= 0 && Right.WidthPt <= 0 && Bottom.WidthPt <= 0; }
			set
			{
				if (value)
					All = LineDef.Empty;
			}
		}

		internal void Assign(StyleBorders other)
		{
			Left = other.Left;
			Top = other.Top;
			Right = other.Right;
			Bottom = other.Bottom;
		}
	}

	/// <summary>
	/// The style of a document element. The text's font, color and alignment that are not set are inherited from the
	/// parent style (the style of the element that holds the element); padding and borders are the element's own.
	/// </summary>
	public class C1DocStyle
	{
		private C1DocStyle parent = null;
		private Font font = null;
		private Color textColor = Color.Empty;
		private bool hasTextAlignHorz = false;
		private AlignHorzEnum textAlignHorz = AlignHorzEnum.Left;
		private readonly UnitSides padding = new UnitSides();
		private readonly UnitSides spacing = new UnitSides();
		private readonly StyleBorders borders = new StyleBorders();
		private Color backColor = Color.Empty;
		private Image backgroundImage = null;
		private ImageAlignDef backgroundImageAlign = ImageAlignDef.Default;
		private ImageAlignDef imageAlign = ImageAlignDef.Default;

		private static readonly Font DefaultFont = new Font("Arial", 10);

		/// <summary>
		/// The style the unset text properties are taken from.
		/// </summary>
		public C1DocStyle Parent
		{
			get { return parent; }
			set
			{
				for (C1DocStyle s = value; s != null; s = s.parent)
					if (s == this)
						throw new ArgumentException("A style can't inherit from itself.");
				parent = value;
			}
		}

		public Font Font
		{
			get { return font != null ? font : parent != null ? parent.Font : DefaultFont; }
			set { font = value; }
		}

		public Color TextColor
		{
			get { return !textColor.IsEmpty ? textColor : parent != null ? parent.TextColor : Color.Black; }
			set { textColor = value; }
		}

		public AlignHorzEnum TextAlignHorz
		{
			get { return hasTextAlignHorz ? textAlignHorz : parent != null ? parent.TextAlignHorz : AlignHorzEnum.Left; }
			set
			{
				textAlignHorz = value;
				hasTextAlignHorz = true;
			}
		}

		public UnitSides Padding
		{
			get { return padding; }
		}

		/// <summary>
		/// The room around the element, outside its border (not inherited).
		/// </summary>
		public UnitSides Spacing
		{
			get { return spacing; }
		}

		/// <summary>
		/// Inherits nothing: what the style does not set takes the defaults.
		/// </summary>
		public void InheritNone()
		{
			parent = null;
		}

		public StyleBorders Borders
		{
			get { return borders; }
		}

		/// <summary>
		/// The color that fills the element inside its border (not inherited).
		/// </summary>
		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		public Image BackgroundImage
		{
			get { return backgroundImage; }
			set { backgroundImage = value; }
		}

		/// <summary>
		/// How an image (a control's image) is placed in its element.
		/// </summary>
		public ImageAlignDef ImageAlign
		{
			get { return imageAlign; }
			set { imageAlign = value == null ? ImageAlignDef.Default : value; }
		}

		/// <summary>
		/// Whether a control's image shows only its client area (without its border).
		/// </summary>
		public bool ControlImageClientAreaOnly { get; set; }

		public ImageAlignDef BackgroundImageAlign
		{
			get { return backgroundImageAlign; }
			set { backgroundImageAlign = value == null ? ImageAlignDef.Default : value; }
		}

		/// <summary>
		/// Copies what the other style sets (and its parent).
		/// </summary>
		public void Assign(C1DocStyle other)
		{
			parent = other.parent;
			font = other.font;
			textColor = other.textColor;
			hasTextAlignHorz = other.hasTextAlignHorz;
			textAlignHorz = other.textAlignHorz;
			padding.Assign(other.padding);
			spacing.Assign(other.spacing);
			borders.Assign(other.borders);
			backColor = other.backColor;
			backgroundImage = other.backgroundImage;
			backgroundImageAlign = other.backgroundImageAlign;
			imageAlign = other.imageAlign;
			ControlImageClientAreaOnly = other.ControlImageClientAreaOnly;
		}

		// the style's padding on a drawel, its font, color and alignment on a text drawel (the borders and background
		// are copied by DrawelLayout)
		internal void ApplyTo(DrawelBase drawel)
		{
			drawel.Padding = padding.ToLpix();
			drawel.Margins = spacing.ToLpix();
			DrawelFlowText text = drawel as DrawelFlowText;
			if (text != null)
			{
				text.Font = Font;
				text.TextColor = TextColor;
				text.HAlign = DrawelLayout.ToHorzTextAlignment(TextAlignHorz);
			}
		}

	}

	/// <summary>
	/// The four sides of a style's padding or spacing, in points unless given otherwise.
	/// </summary>
	public class UnitSides : UnitRectangle
	{
		public UnitSides()
			: base(0, 0, 0, 0, UnitTypeEnum.Point)
		{
		}

		/// <summary>
		/// Sets the four sides to the same value (in the sides' type).
		/// </summary>
		public double All
		{
			set { Left = Top = Right = Bottom = value; }
		}

		internal void Assign(UnitSides other)
		{
			AssignFrom(other);
		}

		// the sides in lpix (twips)
		internal Util.C1DSides ToLpix()
		{
			return new Util.C1DSides((float)LeftUnit[UnitTypeEnum.Twip], (float)TopUnit[UnitTypeEnum.Twip],
				(float)RightUnit[UnitTypeEnum.Twip], (float)BottomUnit[UnitTypeEnum.Twip]);
		}
	}

	/// <summary>
	/// An element of a document: it has a style that inherits from its parent's.
	/// </summary>
	public abstract class DocumentElement : IDocumentElement
	{
		private DocumentElement parent = null;
		private C1PrintDocument document = null;
		private readonly C1DocStyle style = new C1DocStyle();
		private bool autoWidth = true;
		private bool autoHeight = true;

		protected DocumentElement()
		{
		}

		/// <summary>
		/// The element that holds this one.
		/// </summary>
		public DocumentElement Parent
		{
			get { return parent; }
		}

		/// <summary>
		/// The document the element is in (null until it is added to one).
		/// </summary>
		public C1PrintDocument Document
		{
			get { return document != null ? document : parent != null ? parent.Document : null; }
		}

		/// <summary>
		/// The element's style; setting it copies what the given style sets.
		/// </summary>
		protected internal C1DocStyle StyleProtected
		{
			get { return style; }
			set { style.Assign(value); }
		}

		/// <summary>
		/// The style the elements this one holds inherit from.
		/// </summary>
		protected internal virtual C1DocStyle StyleForChildren
		{
			get { return style; }
		}

		/// <summary>
		/// Whether the element's width (height) is worked out from its content and container.
		/// </summary>
		public virtual bool AutoWidth
		{
			get { return autoWidth; }
			set { autoWidth = value; }
		}

		public virtual bool AutoHeight
		{
			get { return autoHeight; }
			set { autoHeight = value; }
		}

		/// <summary>
		/// True for an element whose style does not come from a parent (the document, a page header or footer).
		/// </summary>
		protected virtual bool IDocumentElement_IsRootElement
		{
			get { return false; }
		}

		internal void SetParent(DocumentElement parent, C1PrintDocument document)
		{
			this.parent = parent;
			this.document = document;
			if (!IDocumentElement_IsRootElement)
				style.Parent = parent != null ? parent.StyleForChildren : document != null ? document.Style : null;
		}

		/// <summary>
		/// True when the image is no background to draw.
		/// </summary>
		public static bool IsEmptyBackgroundImage(Image image)
		{
			return image == null || image.Width <= 0 || image.Height <= 0;
		}

		// the element's own size in millimetres (0 when its content gives it)
		double IDocumentElement.GetContentWidthMm()
		{
			return GetSizeMm(true);
		}

		double IDocumentElement.GetContentHeightMm()
		{
			return GetSizeMm(false);
		}

		protected virtual double GetSizeMm(bool width)
		{
			return 0;
		}

		// the style's borders and background on the element's drawel, through the document's drawel layout
		internal void ApplyStyle(Drawel drawel)
		{
			style.ApplyTo(drawel);
			DrawelLayout.CopyBorders(drawel, this);
			DrawelLayout.CopyBackground(drawel, this);
		}

		internal void BeginUpdateInternal()
		{
		}

		internal void EndUpdateInternal()
		{
		}
	}

	/// <summary>
	/// An object of a document's content, laid out into pages through the drawel it makes.
	/// </summary>
	public abstract class RenderObject : DocumentElement
	{
		private readonly Unit width = new Unit();
		private readonly Unit height = new Unit();
		private bool canSplit = true;

		protected RenderObject()
		{
		}

		/// <summary>
		/// An object made for a parent element or a document (a <see cref="C1PrintDocument"/>).
		/// </summary>
		internal RenderObject(IDocumentElement parentElement)
		{
			DocumentElement de = parentElement as DocumentElement;
			if (de != null)
				SetParent(de, null);
			else if (parentElement is C1PrintDocument)
				SetParent(null, (C1PrintDocument)parentElement);
		}

		/// <summary>
		/// Raised before and after a property of the object changes.
		/// </summary>
		public event EventHandler<PropertyChangeEventArgs> PropertyChange;

		/// <summary>
		/// Whether the object may be split between pages.
		/// </summary>
		public virtual bool CanSplit
		{
			get { return canSplit; }
			set { canSplit = value; }
		}

		/// <summary>
		/// Copies the size and, unless keepStylesPropertiesInheritance, the style of another render object.
		/// </summary>
		public virtual void AssignFrom(object other, bool keepStylesPropertiesInheritance)
		{
			RenderObject ro = other as RenderObject;
			if (ro == null)
				return;
			CopyUnit(width, ro.width);
			CopyUnit(height, ro.height);
			AutoWidth = ro.AutoWidth;
			AutoHeight = ro.AutoHeight;
			canSplit = ro.canSplit;
			if (!keepStylesPropertiesInheritance)
				Style.Assign(ro.Style);
		}

		/// <summary>
		/// Raises <see cref="PropertyChange"/>.
		/// </summary>
		protected virtual void OnPropertyChange(PropertyChangeEventArgs e)
		{
			if (PropertyChange != null)
				PropertyChange(this, e);
		}

		/// <summary>
		/// Forgets the size worked out from the content; the next layout measures it again.
		/// </summary>
		protected void InvalidateAutoSize()
		{
			autoSizeValid = false;
		}

		private static void CopyUnit(Unit to, Unit from)
		{
			if (from.IsSet)
			{
				to.Type = from.Type;
				to.Value = from.Value;
			}
		}

		private bool autoSizeValid;
		private double autoWidthMm, autoHeightMm;

		/// <summary>
		/// The size of the object's content in millimetres: its set width and height (0 where not set).
		/// </summary>
		protected virtual void CalcContentAutoSizeMm(out double widthMm, out double heightMm, object customCookie)
		{
			widthMm = GetSetSizeMm(true);
			heightMm = GetSetSizeMm(false);
		}

		/// <summary>
		/// The object's content width in millimetres (worked out once until <see cref="InvalidateAutoSize"/>).
		/// </summary>
		protected double IDocumentElement_GetContentWidthMm()
		{
			EnsureAutoSize();
			return autoWidthMm;
		}

		/// <summary>
		/// The engine's alignment of an image in an element of the size in millimetres.
		/// </summary>
		protected static Util.C1DImageAlign GetImageAlignForImage(Image image, ImageAlignDef def, double widthMm, double heightMm)
		{
			return MakeAlignMode(image, def, widthMm, heightMm);
		}

		/// <summary>
		/// The object's content height in millimetres (worked out once until <see cref="InvalidateAutoSize"/>).
		/// </summary>
		protected double IDocumentElement_GetContentHeightMm()
		{
			EnsureAutoSize();
			return autoHeightMm;
		}

		private void EnsureAutoSize()
		{
			if (!autoSizeValid)
			{
				CalcContentAutoSizeMm(out autoWidthMm, out autoHeightMm, null);
				autoSizeValid = true;
			}
		}

		/// <summary>
		/// Fills the object's drawel (content) for a page with availableHeightMm left: the content's
		/// height that fits is generated, finished tells whether all of it did.
		/// </summary>
		protected virtual void GenerateContent(double availableHeightMm, out double generatedHeightMm, Drawel content, Drawel parentDrawel, out bool finished)
		{
			double h = IDocumentElement_GetContentHeightMm();
			finished = h <= availableHeightMm || !CanSplit;
			generatedHeightMm = finished ? h : availableHeightMm;
		}

		/// <summary>
		/// The object's style; what it does not set is inherited from its container's style.
		/// </summary>
		public C1DocStyle Style
		{
			get { return StyleProtected; }
		}

		/// <summary>
		/// The object's width; not set: the width of its container (a text), or of its content (an image).
		/// </summary>
		public Unit Width
		{
			get { return width; }
		}

		/// <summary>
		/// The object's height; not set: the height of its content.
		/// </summary>
		public Unit Height
		{
			get { return height; }
		}

		/// <summary>
		/// The drawel that lays the object out, with the object's style and size.
		/// </summary>
		internal Drawel MakeDrawel()
		{
			Drawel d = CreateDrawel();
			ApplyStyle(d);
			if (width.IsSet)
				d.Width = ToLength(width);
			if (height.IsSet)
				d.Height = ToLength(height);
			if (d is DrawelInput || this is RenderControlImageBase)
			{
				// an input's or a control image's drawel takes the object's content (its input info, the
				// control's image) and, where the object sizes itself, the measured size
				double generated;
				bool finished;
				GenerateContent(double.MaxValue, out generated, d, null, out finished);
				EnsureAutoSize();
				if (!width.IsSet && autoWidthMm > 0)
					d.Width = new RelativeLength((float)(autoWidthMm * 1440 / 25.4), Units.twips);
				if (!height.IsSet && generated > 0)
					d.Height = new RelativeLength((float)(generated * 1440 / 25.4), Units.twips);
			}
			return d;
		}

		protected abstract Drawel CreateDrawel();

		protected override double GetSizeMm(bool width)
		{
			return GetSetSizeMm(width);
		}

		private double GetSetSizeMm(bool width)
		{
			Unit u = width ? this.width : height;
			return u.IsSet && u.Type != UnitTypeEnum.Percentage ? u[UnitTypeEnum.Mm] : 0;
		}

		/// <summary>
		/// The engine's alignment of a background image in an element of the size (in millimetres; 0: not known): a
		/// stretched side fills the element, keeping the aspect ratio fits the image in it.
		/// </summary>
		internal static Util.C1DImageAlign MakeAlignMode(Image image, ImageAlignDef def, double widthMm, double heightMm)
		{
			Util.C1DImageAlign a = new Util.C1DImageAlign();
			a.AlignHorz = def.StretchHorz ? Names.ImageAlignment.stretch
				: def.AlignHorz == ImageAlignHorzEnum.Center ? Names.ImageAlignment.center
				: def.AlignHorz == ImageAlignHorzEnum.Right ? Names.ImageAlignment.right : Names.ImageAlignment.left;
			a.AlignVert = def.StretchVert ? Names.ImageAlignment.stretch
				: def.AlignVert == ImageAlignVertEnum.Center ? Names.ImageAlignment.center
				: def.AlignVert == ImageAlignVertEnum.Bottom ? Names.ImageAlignment.bottom : Names.ImageAlignment.top;
			if (def.KeepAspectRatio && (def.StretchHorz || def.StretchVert))
			{
				a.AlignHorz = a.AlignHorz == Names.ImageAlignment.stretch ? Names.ImageAlignment.center : a.AlignHorz;
				a.AlignVert = a.AlignVert == Names.ImageAlignment.stretch ? Names.ImageAlignment.center : a.AlignVert;
				if (widthMm > 0 && heightMm > 0)
				{
					double iw = image.Width * 25.4 / image.HorizontalResolution, ih = image.Height * 25.4 / image.VerticalResolution;
					a.Zoom = (float)(100 * Math.Min(widthMm / iw, heightMm / ih));
				}
				else
					a.Fit = true;
			}
			a.TileHorz = def.TileHorz;
			a.TileVert = def.TileVert;
			return a;
		}

		internal static RelLength ToLength(Unit u)
		{
			if (u.Type == UnitTypeEnum.Percentage)
				return RelLength.Percent((float)u.Value);
			return new RelativeLength((float)u[UnitTypeEnum.Twip], Units.twips);
		}
	}

	/// <summary>
	/// A render object that shows a Windows Forms control as it looks on the screen: its content is the size of
	/// the control's printable area (the whole control, or its client area) at the screen's resolution.
	/// </summary>
	public abstract class RenderControlImageBase : RenderObject
	{
		private System.Windows.Forms.Control control;

		internal RenderControlImageBase(IDocumentElement parentElement)
			: base(parentElement)
		{
		}

		/// <summary>
		/// The control shown.
		/// </summary>
		public System.Windows.Forms.Control Control
		{
			get { return control; }
			set
			{
				control = value;
				InvalidateAutoSize();
			}
		}

		/// <summary>The width of the control's printed image in pixels (0 without a control).</summary>
		protected virtual int GetPrintableWidthPxOfControl()
		{
			return control == null ? 0 : Style.ControlImageClientAreaOnly ? control.ClientSize.Width : control.Width;
		}

		/// <summary>The height of the control's printed image in pixels (0 without a control).</summary>
		protected virtual int GetPrintableHeightPxOfControl()
		{
			return control == null ? 0 : Style.ControlImageClientAreaOnly ? control.ClientSize.Height : control.Height;
		}

		protected override void CalcContentAutoSizeMm(out double widthMm, out double heightMm, object customCookie)
		{
			base.CalcContentAutoSizeMm(out widthMm, out heightMm, customCookie);
			if (AutoWidth)
				widthMm = GetPrintableWidthPxOfControl() * 25.4 / Util.GraphicsUtil.ScreenDpiX;
			if (AutoHeight)
				heightMm = GetPrintableHeightPxOfControl() * 25.4 / Util.GraphicsUtil.ScreenDpiY;
		}
	}

	/// <summary>
	/// A text in the style's font, color and alignment; a long text goes on over page ends.
	/// </summary>
	public class RenderText : RenderObject
	{
		private string text = string.Empty;

		public RenderText()
		{
		}

		public RenderText(string text)
		{
			Text = text;
		}

		public string Text
		{
			get { return text; }
			set { text = value == null ? string.Empty : value; }
		}

		protected override Drawel CreateDrawel()
		{
			return new DrawelText(text);
		}
	}

	/// <summary>
	/// An image, in its own size unless the object's width or height is set.
	/// </summary>
	public class RenderImage : RenderObject
	{
		private Image image = null;

		public RenderImage()
		{
		}

		public RenderImage(Image image)
		{
			this.image = image;
		}

		public Image Image
		{
			get { return image; }
			set { image = value; }
		}

		protected override Drawel CreateDrawel()
		{
			DrawelImage d = new DrawelImage();
			d.Image = image;
			return d;
		}
	}

	/// <summary>
	/// A table: its columns, the rows of its body and their cells. The rows go on over page ends.
	/// </summary>
	public class RenderTable : RenderObject
	{
		private readonly TableColumnCollection columns;
		private readonly TableBody body;
		private readonly TableCellCollection cells;

		public RenderTable()
		{
			columns = new TableColumnCollection(this);
			body = new TableBody(this);
			body.SetParent(this, null);
			cells = new TableCellCollection(this);
		}

		public TableColumnCollection Columns
		{
			get { return columns; }
		}

		public TableBody Body
		{
			get { return body; }
		}

		/// <summary>
		/// The cells by row and column; a cell outside the rows or columns adds them.
		/// </summary>
		public TableCellCollection Cells
		{
			get { return cells; }
		}

		protected override Drawel CreateDrawel()
		{
			DrawelArea table = new DrawelArea("table");
			int lastCol = columns.GetLastVisibleIndex();
			int visible = 0;
			foreach (TableColumn c in columns)
				if (c.Visible)
					visible++;
			for (int r = 0; r < body.Rows.Count; r++)
			{
				TableRow row = body.Rows[r];
				if (!row.Visible)
					continue;
				DrawelArea rowDrawel = new DrawelArea("row");
				rowDrawel.Stacking = Names.StackDirection.ltr;
				row.ApplyStyle(rowDrawel);
				if (row.HeightUnit.IsSet)
					rowDrawel.Height = ToLength(row.HeightUnit);
				for (int c = 0; c <= lastCol; c++)
				{
					TableColumn col = columns[c];
					if (!col.Visible)
						continue;
					CellLayoutInfo info = new CellLayoutInfo();
					info.Cell = cells.Find(r, c);
					DrawelArea cellDrawel = new DrawelArea("cell");
					cellDrawel.Width = col.WidthUnit.IsSet ? ToLength(col.WidthUnit) : RelLength.Percent(100f / visible);
					if (info.Cell != null)
					{
						info.Cell.ApplyStyle(cellDrawel);
						if (info.Cell.RenderObject != null)
							cellDrawel.Children.Add(info.Cell.RenderObject.MakeDrawel());
					}
					info.DrawElement = cellDrawel;
					rowDrawel.Children.Add(cellDrawel);
				}
				table.Children.Add(rowDrawel);
			}
			return table;
		}
	}

	/// <summary>
	/// A row of a table band; its cells' styles inherit from its style.
	/// </summary>
	public class TableRow : DocumentElement
	{
		private readonly Unit heightUnit = new Unit();
		private bool visible = true;

		public TableRow(TableBand band)
		{
		}

		public C1DocStyle Style
		{
			get { return StyleProtected; }
		}

		/// <summary>
		/// The row's height; not set: the height of its tallest cell.
		/// </summary>
		public Unit HeightUnit
		{
			get { return heightUnit; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}
	}

	/// <summary>
	/// A column of a table.
	/// </summary>
	public class TableColumn : DocumentElement
	{
		private readonly Unit widthUnit = new Unit();
		private bool visible = true;

		public TableColumn(RenderTable table)
		{
		}

		/// <summary>
		/// The column's width; not set: an equal share of the table's width.
		/// </summary>
		public Unit WidthUnit
		{
			get { return widthUnit; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}
	}

	/// <summary>
	/// A cell of a table: the render object it shows, in its style (which inherits from its row's).
	/// </summary>
	public class TableCell : DocumentElement
	{
		private RenderObject renderObject = null;

		internal TableCell()
		{
		}

		public C1DocStyle Style
		{
			get { return StyleProtected; }
		}

		public RenderObject RenderObject
		{
			get { return renderObject; }
			set
			{
				renderObject = value;
				if (value != null)
					value.SetParent(this, null);
			}
		}

		/// <summary>
		/// The cell's text: sets a RenderText as its object.
		/// </summary>
		public string Text
		{
			get { return renderObject is RenderText ? ((RenderText)renderObject).Text : null; }
			set { RenderObject = new RenderText(value); }
		}
	}

	/// <summary>
	/// The cells of a table by row and column.
	/// </summary>
	public class TableCellCollection
	{
		private readonly RenderTable table;
		private readonly Hashtable cells = new Hashtable();

		internal TableCellCollection(RenderTable table)
		{
			this.table = table;
		}

		public TableCell this[int row, int col]
		{
			get
			{
				if (row < 0 || col < 0)
					throw new ArgumentOutOfRangeException(row < 0 ? "row" : "col");
				while (table.Body.Rows.Count <= row)
					table.Body.Rows.AddNew();
				while (table.Columns.Count <= col)
					table.Columns.AddNew();
				TableCell cell = Find(row, col);
				if (cell == null)
				{
					cell = new TableCell();
					cells[Key(row, col)] = cell;
				}
				// the cell's style inherits from its row's
				cell.SetParent(table.Body.Rows[row], null);
				return cell;
			}
		}

		internal TableCell Find(int row, int col)
		{
			return (TableCell)cells[Key(row, col)];
		}

		private static long Key(int row, int col)
		{
			return ((long)row << 32) | (uint)col;
		}
	}

	/// <summary>
	/// The body of a document: its render objects, laid out one below the other.
	/// </summary>
	public class BodyElement
	{
		private readonly RenderObjectCollection children;

		internal BodyElement(C1PrintDocument document)
		{
			children = new RenderObjectCollection(document);
		}

		public RenderObjectCollection Children
		{
			get { return children; }
		}
	}

	/// <summary>
	/// The render objects of a document's body; their styles inherit from the document's.
	/// </summary>
	public class RenderObjectCollection : IEnumerable
	{
		private readonly C1PrintDocument document;
		private readonly DocumentElement owner;
		private readonly ArrayList items = new ArrayList();

		internal RenderObjectCollection(C1PrintDocument document)
		{
			this.document = document;
		}

		internal RenderObjectCollection(DocumentElement owner)
		{
			this.owner = owner;
		}

		public int Count
		{
			get { return items.Count; }
		}

		public RenderObject this[int index]
		{
			get { return (RenderObject)items[index]; }
		}

		public int Add(RenderObject ro)
		{
			if (ro == null)
				throw new ArgumentNullException("ro");
			ro.SetParent(owner, document);
			return items.Add(ro);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	/// <summary>
	/// The size of a document's pages and their margins.
	/// </summary>
	public class PageLayout
	{
		private readonly UnitSize pageSize = new UnitSize();
		private readonly UnitRectangle margins = new UnitRectangle(1, 1, 1, 1, UnitTypeEnum.Inch);

		public PageLayout()
		{
			pageSize.Type = UnitTypeEnum.Inch;
			pageSize.Width = 8.5;
			pageSize.Height = 11;
		}

		public UnitSize PageSize
		{
			get { return pageSize; }
		}

		public UnitRectangle Margins
		{
			get { return margins; }
		}

		/// <summary>
		/// The size of the page less its margins, in millimetres.
		/// </summary>
		internal SizeF GetPrintableAreaSizeMm()
		{
			return new SizeF(
				(float)(pageSize.WidthUnit[UnitTypeEnum.Mm] - margins.LeftUnit[UnitTypeEnum.Mm] - margins.RightUnit[UnitTypeEnum.Mm]),
				(float)(pageSize.HeightUnit[UnitTypeEnum.Mm] - margins.TopUnit[UnitTypeEnum.Mm] - margins.BottomUnit[UnitTypeEnum.Mm]));
		}

		// the printable area of the pages: the page less its margins
		internal DrawelArea MakePageSizeDrawel()
		{
			DrawelArea a = new DrawelArea();
			a.LengthUnits = Units.inch;
			a.X = (RelLength)(float)margins.LeftUnit[UnitTypeEnum.Inch];
			a.Y = (RelLength)(float)margins.TopUnit[UnitTypeEnum.Inch];
			double w = pageSize.WidthUnit[UnitTypeEnum.Inch] - margins.LeftUnit[UnitTypeEnum.Inch] - margins.RightUnit[UnitTypeEnum.Inch];
			double h = pageSize.HeightUnit[UnitTypeEnum.Inch] - margins.TopUnit[UnitTypeEnum.Inch] - margins.BottomUnit[UnitTypeEnum.Inch];
			if (w <= 0 || h <= 0)
				throw new InvalidOperationException("The margins leave no room on the page.");
			a.Width = (RelLength)(float)w;
			a.Height = (RelLength)(float)h;
			return a;
		}
	}

	/// <summary>
	/// What the document's drawel layout asks of an element.
	/// </summary>
	public interface IDocumentElement
	{
		double GetContentWidthMm();
		double GetContentHeightMm();
	}

	/// <summary>
	/// The layer of a page an element is drawn on.
	/// </summary>
	public enum DocumentPageLayerEnum
	{
		Main = 0,
		Background,
		Overlay
	}

	/// <summary>
	/// How a background image is placed in its element.
	/// </summary>
	public class ImageAlignDef : IImageAlignDef
	{
		public static readonly ImageAlignDef Default = new ImageAlignDef(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);

		private readonly ImageAlignHorzEnum alignHorz;
		private readonly ImageAlignVertEnum alignVert;
		private readonly bool stretchHorz, stretchVert, keepAspectRatio, tileHorz, tileVert;

		public ImageAlignDef(ImageAlignHorzEnum alignHor, ImageAlignVertEnum alignVert, bool stretchHor, bool stretchVert, bool keepAspectRatio, bool tileHor, bool tileVert)
		{
			this.alignHorz = alignHor;
			this.alignVert = alignVert;
			this.stretchHorz = stretchHor;
			this.stretchVert = stretchVert;
			this.keepAspectRatio = keepAspectRatio;
			this.tileHorz = tileHor;
			this.tileVert = tileVert;
		}

		public ImageAlignHorzEnum AlignHorz { get { return alignHorz; } }
		public ImageAlignVertEnum AlignVert { get { return alignVert; } }
		public bool StretchHorz { get { return stretchHorz; } }
		public bool StretchVert { get { return stretchVert; } }
		public bool KeepAspectRatio { get { return keepAspectRatio; } }
		public bool TileHorz { get { return tileHorz; } }
		public bool TileVert { get { return tileVert; } }
	}

	/// <summary>
	/// What an element with a height of its own shows (page headers and footers).
	/// </summary>
	public interface IDocumentElementBase
	{
		double Height { get; set; }
	}

	public interface IPageHeader : IDocumentElementBase
	{
	}

	public interface IPageFooter : IDocumentElementBase
	{
	}

	/// <summary>
	/// An element that holds render objects, stacked top to bottom, in the nested style (which inherits from the
	/// element's style).
	/// </summary>
	public abstract class DocumentElementWithRO : DocumentElement
	{
		private readonly C1DocStyle styleNested = new C1DocStyle();
		private readonly RenderObjectCollection renderObjects;
		private readonly Unit height = new Unit(0, UnitTypeEnum.Inch);

		protected DocumentElementWithRO(C1PrintDocument document)
		{
			SetParent(null, document);
			styleNested.Parent = StyleProtected;
			renderObjects = new RenderObjectCollection(this);
		}

		/// <summary>
		/// The render objects the element shows.
		/// </summary>
		public RenderObjectCollection RenderObjects
		{
			get { return renderObjects; }
		}

		/// <summary>
		/// The element's height in HeightUnit's type (inches unless given otherwise).
		/// </summary>
		public double Height
		{
			get { return height.Value; }
			set { height.Value = value; }
		}

		public Unit HeightUnit
		{
			get { return height; }
		}

		protected internal C1DocStyle StyleNestedProtected
		{
			get { return styleNested; }
			set { styleNested.Assign(value); }
		}

		protected internal override C1DocStyle StyleForChildren
		{
			get { return styleNested; }
		}

		/// <summary>
		/// The styles in force in the element: its own and the nested one, by name.
		/// </summary>
		protected IDictionary DocStylesActive
		{
			get
			{
				Hashtable styles = new Hashtable();
				styles[""] = StyleProtected;
				styles["nested"] = styleNested;
				return styles;
			}
		}

		/// <summary>
		/// The element's size in millimetres: an auto width is left 0 (the container's), the height is the element's
		/// own unless it is auto.
		/// </summary>
		protected virtual void CalcContentAutoSizeMm(out double widthMm, out double heightMm, object customCookie)
		{
			widthMm = 0;
			heightMm = AutoHeight ? 0 : height[UnitTypeEnum.Mm];
		}

		// the element's drawel: its render objects' drawels stacked in a box of the element's size (of their height when
		// it has none)
		internal Drawel MakeDrawel()
		{
			DrawelArea area = new DrawelArea("element");
			ApplyStyle(area);
			double w, h;
			CalcContentAutoSizeMm(out w, out h, null);
			if (w > 0)
				area.Width = new RelativeLength((float)w, Units.mm);
			// no height of its own (a page header's Height left 0): the box grows with its render objects
			if (!AutoHeight && h > 0)
				area.Height = new RelativeLength((float)h, Units.mm);
			foreach (RenderObject ro in renderObjects)
				area.Children.Add(ro.MakeDrawel());
			return area;
		}
	}
}

namespace C1.C1PrintDocument.Internal
{
	/// <summary>
	/// The elements of one kind that an element holds; adding an element makes the owner its parent.
	/// </summary>
	public abstract class DocumentElementCollection : IEnumerable
	{
		private readonly DocumentElement owner;
		private readonly ArrayList items = new ArrayList();

		protected DocumentElementCollection(DocumentElement owner)
		{
			this.owner = owner;
		}

		public DocumentElement Owner
		{
			get { return owner; }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				Check(value);
				items[index] = value;
				((DocumentElement)value).SetParent(owner, null);
			}
		}

		public int Add(object item)
		{
			Check(item);
			((DocumentElement)item).SetParent(owner, null);
			return items.Add(item);
		}

		/// <summary>
		/// Adds a new element of the collection's kind and returns it.
		/// </summary>
		public object AddNew()
		{
			object item = CreateNewItem();
			Add(item);
			return item;
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		protected abstract Type GetItemTypeInternal();

		/// <summary>
		/// A new element for the owner.
		/// </summary>
		protected virtual object CreateNewItem()
		{
			return Activator.CreateInstance(GetItemTypeInternal(), new object[] { owner });
		}

		private void Check(object item)
		{
			if (item == null || !GetItemTypeInternal().IsInstanceOfType(item))
				throw new ArgumentException("The collection holds " + GetItemTypeInternal().Name + " objects.");
		}
	}

	/// <summary>
	/// A band of a table's rows.
	/// </summary>
	public abstract class TableBand : DocumentElement
	{
		private readonly RenderTable table;
		private readonly TableRowCollection rows;

		protected TableBand(RenderTable table)
		{
			this.table = table;
			rows = new TableRowCollection(this);
		}

		public RenderTable Table
		{
			get { return table; }
		}

		public TableRowCollection Rows
		{
			get { return rows; }
		}
	}
}
