using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Column collection: each column spans the grid's width; its layout sets only Y and Height, so
	/// columns stack vertically and their Position and Size are vertical values.
	/// </summary>
	public class ColumnCollection : BandCollection, IColumnCollection, IBandCollection, IEnumerable
	{
		// initializes a new instance of ColumnCollection (for internal use)
		internal ColumnCollection(IGridHost owner, int count) : base(owner, count)
		{
		}

		public Column this[int index]
		{
			get
			{
				return base[index] as Column;
			}
		}

		internal override LayoutBand CreateBand()
		{
			return new Column(this);
		}

		internal override BandCollection.BandLayout CreateLayout()
		{
			return new ColumnLayout(this);
		}

		/// <summary>
		/// Maps the shared band layout to the vertical axis: the primary extent is the span
		/// argument and the top/bottom padding, and the secondary extent is the length less the
		/// left/right padding.
		/// </summary>
		internal class ColumnLayout : BandCollection.BandLayoutBase
		{
			public ColumnLayout(IBandCollection bands) : base(bands)
			{
			}

			// coordinate transformation
			protected override int GetPrimarySize(int span, int length)
			{
				return span;
			}

			protected override int GetPrimaryPadding(Padding p)
			{
				return p.Left + p.Right;
			}

			protected override int GetPrimaryStart(Padding p)
			{
				return p.Left;
			}

			protected override int GetSecondarySize(int span, int length, Padding p)
			{
				return length - p.Top - p.Bottom;
			}

			protected override int GetSecondaryStart(Padding p)
			{
				return p.Top;
			}

			/// <summary>
			/// Only Y and Height are rewritten; X and Width keep whatever the secondary pass set. A
			/// null band is ignored.
			/// </summary>
			protected override void ApplyBounds(LayoutBand b, int position, int size)
			{
				if (b == null)
					return;

				var bounds = b.Bounds;
				bounds.Y = position;
				bounds.Height = size;
				b.SetBounds(bounds);
			}
		}
	}

	/// <summary>
	/// Row collection: each row spans the grid's height; its layout sets only X and Width, so rows
	/// run horizontally and their Position and Size are horizontal values.
	/// </summary>
	public class RowCollection : BandCollection, IRowCollection, IBandCollection, IEnumerable
	{
		// initializes a new instance of RowCollection (for internal use)
		internal RowCollection(IGridHost owner, int count) : base(owner, count)
		{
		}

		public Row this[int index]
		{
			get
			{
				return base[index] as Row;
			}
		}

		internal override LayoutBand CreateBand()
		{
			return new Row(this);
		}

		internal override BandCollection.BandLayout CreateLayout()
		{
			return new RowLayout(this);
		}

		/// <summary>
		/// Mirror of ColumnLayout: the primary extent is the length argument with left/right
		/// padding, and the secondary extent is the span less the top/bottom padding.
		/// </summary>
		internal class RowLayout : BandCollection.BandLayoutBase
		{
			public RowLayout(IBandCollection bands) : base(bands)
			{
			}

			// coordinate transformation
			protected override int GetPrimarySize(int span, int length)
			{
				return length;
			}

			protected override int GetPrimaryPadding(Padding p)
			{
				return p.Top + p.Bottom;
			}

			protected override int GetPrimaryStart(Padding p)
			{
				return p.Top;
			}

			protected override int GetSecondarySize(int span, int length, Padding p)
			{
				return span - p.Left - p.Right;
			}

			protected override int GetSecondaryStart(Padding p)
			{
				return p.Left;
			}

			/// <summary>
			/// Only X and Width are rewritten; Y and Height are left alone. A null band is ignored.
			/// </summary>
			protected override void ApplyBounds(LayoutBand b, int position, int size)
			{
				if (b == null)
					return;

				var bounds = b.Bounds;
				bounds.X = position;
				bounds.Width = size;
				b.SetBounds(bounds);
			}
		}
	}

	/// <summary>
	/// Provides access to properties and methods of the grid in C1Sizer.
	/// </summary>
	public class Grid : IGridHost
	{
		#region Fields (2)

		private IGridHost _this;
		private ILayoutHost _sizer;

		#endregion Fields

		#region Constructors (1)

		// initializes a new instance of the Grid class (for internal use only)
		internal Grid(ILayoutHost sizer)
		{
			// Cached as the interface so that explicitly implemented IGridHost members such as
			// SyncTempSizes and GridSizer can be called without casting.
			_this = this;

			_sizer = sizer;

			// Creates the initial 1x1 grid. It must run after _sizer is set, because UpdateLayout
			// and SyncTempSizes read the sizer.
			DisposeGrid();
		}

		#endregion Constructors

		#region Properties (10)

		ILayoutHost IGridHost.GridSizer
		{
			get
			{
				return _sizer;
			}
		}

		/// <summary>
		/// Gets currently selected objects.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] SelectedObjects
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the C1Sizer that this Grid instance belongs to.
		/// </summary>
		public C1Sizer Sizer
		{
			get
			{
				return _sizer as C1Sizer;
			}
		}

		/// <summary>
		/// Gets the rows that belong to this grid.
		/// </summary>
		[Browsable(false)]
		public RowCollection Rows
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the columns that belong to this grid.
		/// </summary>
		[Browsable(false)]
		public ColumnCollection Columns
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the splitter which currently is being dragged (if any).
		/// </summary>
		[Browsable(false)]
		public Splitter DraggingSplitter
		{
			get;
			internal set;
		}

		#endregion Properties

		#region Methods (15)

		internal void PaintGrid(PaintEventArgs pea)
		{
			Graphics g = pea.Graphics;
			// Half the splitter width, truncated; for example a width of 5 gives 2. The red
			// fixed-size markers are drawn that far back, inside the preceding splitter gap.
			int ss = (int)((float)Sizer.SplitterWidth/2);

			// A 1x1 grid in an empty sizer paints only the placeholder message and no cells.
			if (Rows.Count == 1 && Columns.Count == 1 && Sizer.Controls.Count == 0)
			{
				PaintDesignTimeMessage(g);
				return;
			}

			int lastRow = Rows.Count - 1;
			int lastCol = Columns.Count - 1;
			Brush fill = SystemBrushes.ControlDark;

			foreach (Column col in Columns)
			{
				foreach (Row row in Rows)
				{
					var rectCell = Rectangle.Intersect(col.Bounds, row.Bounds);
					
					ControlPaint.DrawBorder3D(g, 
							rectCell, 
							Border3DStyle.SunkenOuter);

					// The last band has no splitter after it, so its gap is never filled.
					if (row.IsSplitter && row.Index < lastRow)
						FillSplitter(g, row, fill);
				}

				if (col.IsSplitter && col.Index < lastCol)
					FillSplitter(g, col, fill);
			}

			// A second pass so the red fixed-size markers are drawn over every border and splitter
			// fill from the first pass.
			foreach (Column col in Columns)
				foreach (Row row in Rows)
				{
					var rectCell = Rectangle.Intersect(col.Bounds, row.Bounds);

					// Rows are laid out horizontally, so a fixed row is marked by a vertical line
					// at the cell's left edge.
					if (row.IsFixedSize)
					{
						Point xy1 = new Point(rectCell.Left - ss, rectCell.Top);
						Point xy2 = new Point(rectCell.Left - ss, rectCell.Bottom);
						g.DrawLine(Pens.Red, xy1, xy2);
					}

					if (col.IsFixedSize)
					{
						Point xy1 = new Point(rectCell.Left, rectCell.Top - ss);
						Point xy2 = new Point(rectCell.Right, rectCell.Top - ss);
						g.DrawLine(Pens.Red, xy1, xy2);
					}
				}

		}

		/// <summary>
		/// Resets the grid and clears the contents.
		/// </summary>
		public void Clear()
		{
			// AutoSizeMode is reset before the grid is rebuilt. AutoGenerate sets it back to Grid
			// after calling Clear.
			_this.GridSizer.AutoSizeMode = AutoSizeEnum.None;

			DisposeGrid();
		}

		/// <summary>
		/// Automatically generates row and column definitions based on current contents of a C1Sizer
		/// and uses them to create a new grid.
		/// </summary>
		public void AutoGenerate()
		{
			// Each control adds two dividers per axis. The leading one is moved back by the
			// splitter width so the splitter gap ends exactly at the control's edge. For example,
			// with a splitter width of 4, a control at Left=100, Right=200 gives column dividers
			// 96 and 200.
			var rows = new List<int>();
			var cols = new List<int>();
			var sizer = _this.GridSizer;

			// compute divs of controls
			foreach (Control ctrl in sizer.Controls)
			{
				rows.Add(ctrl.Bounds.Top - sizer.SplitterWidth);
				cols.Add(ctrl.Bounds.Left - sizer.SplitterWidth);
				rows.Add(ctrl.Bounds.Bottom);
				cols.Add(ctrl.Bounds.Right);
			}

			// CleanDivisions scans left to right and compares each divider with the one before it,
			// so the lists must be sorted first.
			rows.Sort();
			cols.Sort();

			var rc = sizer.ClientRectangle;
			var border = AddPadding(sizer.Border.Thickness, sizer.Padding);
			// don't take into account right and bottom padding since we fill up grid till cont coords
			int szWidth = rc.Width - border.Right - sizer.SplitterWidth;
			int szHeight = rc.Height - border.Bottom - sizer.SplitterWidth;

			// clean table
			CleanDivisions(rows, border.Top, szHeight);
			CleanDivisions(cols, border.Left, szWidth);

			// add last coordinate to  grid
			rows.Add(rc.Height - border.Bottom);
			cols.Add(rc.Width - border.Right);

			// The sizes are computed before Clear because Clear replaces the band collections.
			int[] aryRows = ComputeSizes(rows, border.Top);
			int[] aryCols = ComputeSizes(cols, border.Left);

			Clear();

			// The counts must be set before SetSizes, so that each array lines up one-to-one with
			// the bands.
			Rows.Count = aryRows.Length;
			Columns.Count = aryCols.Length;

			Rows.SetSizes(aryRows);
			Columns.SetSizes(aryCols);

			// switch sizer to grid auto-sizing
			sizer.AutoSizeMode = AutoSizeEnum.Grid;
		}

		/// <summary>
		/// Ensures that grid layout is up to date (based on grid definitions and sizer dimensions).
		/// </summary>
		/// <remarks>
		/// Call this method after you change the size or other properties of rows and columns.
		/// Layout update is performed automatically on certain actions.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateLayout()
		{
			IBandCollection rows = this.Rows;
			IBandCollection cols = this.Columns;
			var sizer = this.Sizer;
			// Nothing to lay out while the collections are not yet built or the sizer is not a
			// C1Sizer.
			if (rows == null || cols == null || sizer == null)
				return;

			rows.UpdateLayout();
			cols.UpdateLayout();
			sizer.Invalidate();
		}

		internal bool IsDesignMode
		{
			get
			{
				var ctrl = Sizer;
				return ctrl != null && ctrl.Site != null && ctrl.Site.DesignMode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DialogResult ConfirmClear()
		{
			string title = "C1Sizer";
			string str = Localization.DesignStrings.ConfirmClearGrid;
			return MessageBox.Show(str, title, MessageBoxButtons.YesNo);
		}

		/// <summary>
		/// TempSize is brought into line with Size after the grid is rebuilt and after each drag is
		/// committed.
		/// </summary>
		void IGridHost.SyncTempSizes()
		{
			foreach (LayoutBand row in Rows)
				row.TempSize = row.Size;
			foreach (LayoutBand col in Columns)
				col.TempSize = col.Size;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HandleMouseDown(MouseEventArgs e)
		{
			// check for dragging first
			if (e.Button != MouseButtons.Left)
			{
				ISplitter currSplitter = this.DraggingSplitter;
				if (currSplitter != null)
					EndDrag(currSplitter);
				return;
			}

			// Rows are tested before columns, so a point in both a row gap and a column gap picks
			// the row splitter.
			var splitter = HitTest(Rows, e.Y);
			if (splitter != null)
			{
				BeginDrag(splitter, e);
				return;
			}

			splitter = HitTest(Columns, e.X);
			if (splitter != null)
			{
				BeginDrag(splitter, e);
				return;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HandleMouseUp(MouseEventArgs e)
		{
			// end drag if any
			ISplitter splitter = this.DraggingSplitter;
			if (splitter == null)
				return;

			// delta is the distance the splitter moved. It is added to the band before the
			// splitter, and the next band moves by the same amount and shrinks by it, so their
			// combined extent stays the same. For example, a move of +10 makes the band 10 larger
			// and the next band starts 10 later and is 10 smaller.
			int delta = splitter.Offset - splitter.InitialOffset;

			var band1 = splitter.TargetBand;
			band1.SetSize(band1.Size + delta, false);

			var band2 = band1.NextBand;
			if (band2 != null)
			{
				band2.Position += delta;
				band2.SetSize(band2.Size - delta, false);
			}

			// Sizes are synced before the layout update so later layouts start from the dragged
			// sizes.
			_this.SyncTempSizes();

			EndDrag(splitter);

			UpdateLayout();

			Sizer.SnapToGrid();

			Sizer.RaiseSplitterMoved(new C1SizerEventArgs(e.X, e.Y, (Band)band1));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HandleMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
			{
				if (HitTest(Rows, e.Y) != null)
					Sizer.ApplyCursor(Cursors.HSplit);
				else if (HitTest(Columns, e.X) != null)
					Sizer.ApplyCursor(Cursors.VSplit);
				else
					Sizer.ApplyCursor(null);
			}
			else if ((e.Button & MouseButtons.Left) != 0 && DraggingSplitter != null)
			{
				int ss = Sizer.SplitterWidth;

				// get splitter being dragged
				ISplitter splitter = DraggingSplitter;
				var band = splitter.TargetBand;

				// get editing boundary for this splitter
				int pos = band is Row ? e.Y - ss / 2 : e.X - ss / 2;
				int min = band.Position;
				if (pos < min)
					pos = min;
				var nextBand = band.NextBand;
				if (nextBand != null)
				{
					int max = nextBand.Position + nextBand.Size - ss;
					if (pos > max)
						pos = max;
				}

				// update splitter position
				if (pos != splitter.Offset)
				{
					// erase old splitter
					Sizer.DrawReversibleOutline(splitter.Bounds);

					// set new position
					splitter.Offset = pos;

					// draw new splitter
					Sizer.DrawReversibleOutline(splitter.Bounds);
				}
			}
			else
			{
				// reset cursor
				Sizer.ApplyCursor(null);
			}
		}

		void DisposeGrid()
		{
			Rows = new RowCollection(this, 1);
			Columns = new ColumnCollection(this, 1);

			UpdateLayout();

			_this.SyncTempSizes();
		}

		LayoutBand HitTest(IBandCollection bands, int value)
		{
			// Only gaps between neighbouring bands are tested, so a grid with N bands has N-1
			// splitters. The band before the gap is returned. The gap runs from band1's end
			// (inclusive) to band2's start (exclusive).
			for (int i = 0, lc = bands.Count - 1; i < lc; i++)
			{
				// get bands before and after the hittest point
				var band1 = bands[i];
				var band2 = bands[i + 1];

				// ignore non-splitter bands (unless in design mode)
				if (band1.IsSplitter || IsDesignMode)
				{
					if (value >= band1.Position + band1.Size && value < band2.Position)
						return band1;
				}
			}
			return null;
		}

		void BeginDrag(LayoutBand band, MouseEventArgs e)
		{
			// The moving event is raised before the drag state exists, and the first outline is
			// drawn, which EndDrag later erases.
			Sizer.RaiseSplitterMoving(new C1SizerEventArgs(e.X, e.Y, (Band)band));

			DraggingSplitter = new Splitter(band);
			Sizer.DrawReversibleOutline(((ISplitter)DraggingSplitter).Bounds);
		}
		void EndDrag(ISplitter splitter)
		{
			// Drawing the same bounds again erases the XOR outline.
			Sizer.DrawReversibleOutline(splitter.Bounds);
			DraggingSplitter = null;
		}
		void PaintDesignTimeMessage(Graphics g)
		{
			string str = Localization.DesignStrings.DesignTimeMessage;
			StringFormat sf = new StringFormat(StringFormat.GenericDefault);
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			Rectangle rc = Sizer.ClientRectangle;
			rc = DeflateByPadding(rc, Sizer.Border.Thickness);
			rc = DeflateByPadding(rc, Sizer.Padding);

			g.DrawString(str, Sizer.Font, Brushes.Black, rc, sf);
		}

		void FillSplitter(Graphics g, LayoutBand band, Brush fill)
		{
			// A fresh splitter is built only to get the gap rectangle after the band.
			ISplitter splitter = new Splitter(band);
			g.FillRectangle(fill, splitter.Bounds);
		}

		private void CleanDivisions(IList<int> x, int p, int l)
		{
			int min = 0;
			// Dividers closer than two splitter widths (at least 1) to the previous kept one are
			// dropped, because the band between them would be too small. min tracks the last
			// examined divider, including dropped ones, so a dense cluster keeps thinning out.
			int minSize = Math.Max(2 * _this.GridSizer.SplitterWidth, 1);

			for (int i = 0; i < x.Count; i++)
			{
				int coord = x[i];

				// delete split coords out of the sizer
				if (coord <= p || coord >= l)
				{
					// i is decremented so the next element, now at the same index, is not skipped.
					x.RemoveAt(i--);
					continue;
				}

				// delete split coords too close to ea other
				if (coord - min < minSize)
				{
					x.RemoveAt(i--);
				}
				min = coord;
			}
		}

		/// <summary>
		/// Converts sorted divider coordinates into band sizes, skipping one splitter width after
		/// each band. For example, with start 0, splitter 4 and dividers 96, 200, 300, the sizes
		/// are 96, 100 and 96.
		/// </summary>
		private int[] ComputeSizes(IList<int> x, int p)
		{
			int width = _this.GridSizer.SplitterWidth;
			int[] arr = new int[x.Count];

			// compute each row size
			for (int i = 0; i < x.Count; i++)
			{
				int col = x[i] - p;
				arr[i] = col;
				p += col + width;
			}
			return arr;
		}

		internal static Padding AddPadding(Padding a, Padding b)
		{
			return new Padding(a.Left + b.Left, a.Top + b.Top, a.Right + b.Right, a.Bottom + b.Bottom);
		}

		internal static Rectangle DeflateByPadding(Rectangle rc, Padding p)
		{
			rc.Width -= p.Left + p.Right;
			rc.Height -= p.Top + p.Bottom;
			rc.X += p.Left;
			rc.Y += p.Top;
			return rc;
		}
		#endregion Methods
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Splitter : ISplitter
	{
		#region Fields (2)

		Rectangle _rect;
		int _pos;
		LayoutBand _band;
		ISplitter _this;

		#endregion Fields

		#region Constructors (1)

		// initializes a new instance of the Splitter class (for internal use only)
		internal Splitter(LayoutBand band)
		{
			// The rectangle is the gap just after the band, one splitter width thick, spanning the
			// band's cross extent. Column bands run vertically, so their gap lies below them.
			if (band == null)
				throw new ArgumentNullException("band");

			_band = band;
			_this = this;

			// compute splitter rectangle
			int ss = band.Collection.Host.GridSizer.SplitterWidth;
			int x, y, cx, cy;
			if (_band is ColumnBand)
			{
				x = band.Bounds.X;
				y = band.Position + band.Size;
				cx = band.Bounds.Width;
				cy = ss;
			}
			else
			{
				x = band.Position + band.Size;
				y = band.Bounds.Y;
				cx = ss;
				cy = band.Bounds.Height;
			}
			_rect = new Rectangle(x, y, cx, cy);

			// capture original position
			_pos = _this.Offset;
		}

		#endregion Constructors

		#region Properties (3)

		/// <summary>
		/// Gets the band to the left or above this splitter.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Band Band
		{
			get
			{
				return _band as Band;
			}
		}

		LayoutBand ISplitter.TargetBand
		{
			get
			{
				return _band;
			}
		}
		Rectangle ISplitter.Bounds
		{
			get
			{
				return _rect;
			}
		}
		int ISplitter.InitialOffset
		{
			get
			{
				return _pos;
			}
		}
		/// <summary>
		/// Offset is the splitter's coordinate along the drag axis: Y for columns, X for rows.
		/// </summary>
		int ISplitter.Offset
		{
			get
			{
				if (_band is ColumnBand)
					return _rect.Y;
				else
					return _rect.X;
			}
			set
			{
				if (_band is ColumnBand)
					_rect.Y = value;
				else
					_rect.X = value;
			}
		}

		#endregion Properties
	}

	#region Helper classes

	/// <summary>
	/// Provides information for C1Sizer events.
	/// </summary>
	public class C1SizerEventArgs : EventArgs
	{
		#region Constructors (1)

		// initializes a new instance of the C1SizerEventArgs class (for internal use only)
		internal C1SizerEventArgs(int x, int y, Band band)
		{
			this.X = x;
			this.Y = y;
			this.Band = band;
		}

		#endregion Constructors

		#region Properties (3)

		/// <summary>
		/// Gets the x-coordinate of the mouse event.
		/// </summary>
		public int X
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the y-coordinate of the mouse event.
		/// </summary>
		public int Y
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the Band that is altered (only for Move and Resize events).
		/// </summary>
		public Band Band
		{
			get;
			private set;
		}
		#endregion Properties
	}

	/// <summary>
	/// Provides information for C1SizerLight events.
	/// </summary>
	public class C1SizerLightEventArgs : EventArgs
	{
		#region Constructors (1)

		// initializes a new instance of the C1SizerLightEventArgs class (for internal use only)
		internal C1SizerLightEventArgs(Control ctrl)
		{
			this.Control = ctrl;
			this.Cancel = false;
		}

		#endregion Constructors

		#region Properties (2)

		/// <summary>
		/// Gets a reference to the Control that is being added or removed.
		/// </summary>
		public Control Control
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control operation is cancelled.
		/// </summary>
		public bool Cancel
		{
			get;
			set;
		}

		#endregion Properties
	}

	#endregion Helper classes
}

/// <summary>
/// Snapshot of a control's original bounds, font size and client area after docking, with a node
/// for each child, so layouts can be rescaled relative to the original values.
/// </summary>
internal class ControlLayoutNode : LayoutNodeBase
{
	#region fields

	private Rectangle _initialBounds;
	private Rectangle _scaledBounds;
	private Rectangle _rect;
	private readonly Control _ctrl;
	private readonly float _fontSize;
	private readonly Hashtable _collection;

	#endregion fields

	#region ctor

	public ControlLayoutNode(Control ctrl)
	{
		_ctrl = ctrl;

		// record original font size
		_fontSize = ctrl.Font.Size;

		// record client area
		_rect = LayoutHelper.GetClientAreaAfterDocking(ctrl);

		// record bounds
		_initialBounds = ctrl.Bounds;
		_scaledBounds = ctrl.Bounds;

		// initialize sub-collection
		_collection = new Hashtable();
		foreach (Control child in ctrl.Controls)
			ChildNodes.Add(child, new ControlLayoutNode(child));
	}

	#endregion ctor

	#region public

	public Control Control
	{
		get { return _ctrl; }
	}
	public float FontSize
	{
		get { return _fontSize; }
	}
	public Rectangle ClientArea
	{
		get { return _rect; }
	}
	public Rectangle InitialBounds
	{
		get { return _initialBounds; }
	}
	public Rectangle ScaledBounds
	{
		get { return _scaledBounds; }
		set { _scaledBounds = value; }
	}
	public Hashtable ChildNodes
	{
		get { return _collection; }
	}

	// adjust properties for changes in font size
	public void Scale(double xRatio, double yRatio)
	{
		// adjust bounds
		if (Control.Location != ScaledBounds.Location)
		{
			Point ptL = Control.Location;
			ptL.X = (int)(ptL.X / xRatio);
			ptL.Y = (int)(ptL.Y / yRatio);
			_initialBounds.Location = _scaledBounds.Location = ptL;
		}
		if (Control.Size != ScaledBounds.Size)
		{
			Size sz = Control.Size;
			sz.Width = (int)(sz.Width / xRatio);
			sz.Height = (int)(sz.Height / yRatio);
			_initialBounds.Size = _scaledBounds.Size = sz;

			// adjust client rectangle
			Rectangle rc = LayoutHelper.GetClientAreaAfterDocking(Control);
			rc.X = (int)(rc.X / xRatio);
			rc.Y = (int)(rc.Y / yRatio);
			rc.Width = (int)(rc.Width / xRatio);
			rc.Height = (int)(rc.Height / yRatio);
			_rect = rc;
		}

		// and sub-controls so recursion can work
		foreach (Control child in ChildNodes.Keys)
			(ChildNodes[child] as ControlLayoutNode).Scale(xRatio, yRatio);
	}

	#endregion public
}

internal class ControlCellRange : LayoutRangeBase
{
	#region ctor

	/// <summary>
	/// Finds the rows and columns spanned by the control. The backward scan leaves the lowest-index
	/// band whose end reaches each edge. If nothing reaches an edge, the last band is used.
	/// </summary>
	public ControlCellRange(C1.Win.C1Sizer.Grid grid, Control ctrl)
	{
		this.Control = ctrl;

		// find the rows that hold the top and bottom edges of the control
		C1.Win.C1Sizer.RowCollection rows = grid.Rows;
		int last = rows.Count - 1;
		TopRow = BottomRow = rows[last];
		for (int i = last; i >= 0; i--)
		{
			LayoutBand row = rows[i];
			int end = row.Position + row.Size;
			if (end >= ctrl.Top)
				TopRow = row;
			if (end >= ctrl.Bottom)
				BottomRow = row;
		}

		// find the columns that hold the left and right edges of the control
		C1.Win.C1Sizer.ColumnCollection cols = grid.Columns;
		last = cols.Count - 1;
		LeftColumn = RightColumn = cols[last];
		for (int i = last; i >= 0; i--)
		{
			LayoutBand col = cols[i];
			int end = col.Position + col.Size;
			if (end >= ctrl.Left)
				LeftColumn = col;
			if (end >= ctrl.Right)
				RightColumn = col;
		}

		// skip bands that the control covers by less than a half
		if (TopRow.Index < BottomRow.Index && ctrl.Top > TopRow.Position + TopRow.Size / 2)
			TopRow = rows[TopRow.Index + 1];
		if (TopRow.Index < BottomRow.Index && ctrl.Bottom < BottomRow.Position + BottomRow.Size / 2)
			BottomRow = rows[BottomRow.Index - 1];
		if (LeftColumn.Index < RightColumn.Index && ctrl.Left > LeftColumn.Position + LeftColumn.Size / 2)
			LeftColumn = cols[LeftColumn.Index + 1];
		if (LeftColumn.Index < RightColumn.Index && ctrl.Right < RightColumn.Position + RightColumn.Size / 2)
			RightColumn = cols[RightColumn.Index - 1];
	}

	#endregion ctor

	#region public

	public Control Control
	{
		get;
		private set;
	}
	public LayoutBand TopRow
	{
		get;
		private set;
	}
	public LayoutBand BottomRow
	{
		get;
		private set;
	}
	public LayoutBand LeftColumn
	{
		get;
		private set;
	}
	public LayoutBand RightColumn
	{
		get;
		private set;
	}

	#endregion public
}

internal class LayoutHelper
{
	/// <summary>
	/// Client rectangle less the strips taken by docked children. Fill and None children take
	/// nothing.
	/// </summary>
	internal static Rectangle GetClientAreaAfterDocking(Control ctrl)
	{
		Rectangle rc = ctrl.ClientRectangle;
		foreach (Control child in ctrl.Controls)
		{
			switch (child.Dock)
			{
				case DockStyle.Bottom:
					rc.Height -= child.Height;
					break;
				case DockStyle.Top:
					rc.Height -= child.Height;
					rc.Y += child.Height;
					break;
				case DockStyle.Left:
					rc.Width -= child.Width;
					rc.X += child.Width;
					break;
				case DockStyle.Right:
					rc.Width -= child.Width;
					break;
			}
		}
		return rc;
	}

	internal static bool IsRibbonControl(Control ctrl)
	{
		if (ctrl == null)
			return false;

		return ctrl.GetType().FullName.Contains(".C1Ribbon");
	}
}

internal class GradientFill
{
	#region fields

	private Brush _brush;
	private C1.Win.C1Sizer.GradientMode _gm = C1.Win.C1Sizer.GradientMode.None;
	private Blend _blend;
	private bool _cache;

	#endregion fields

	#region public

	public C1.Win.C1Sizer.GradientMode Mode
	{
		get { return _gm; }
		set
		{
			if (_gm != value)
			{
				_gm = value;
				ResetBrush();
			}
		}
	}
	public bool GammaCorrection
	{
		get { return _gamma; }
		set
		{
			if (_gamma != value)
			{
				_gamma = value;
				ResetBrush();
			}
		}
	}
	public Color StartColor
	{
		get { return _c1; }
		set
		{
			if (_c1 != value)
			{
				_c1 = value;
				ResetBrush();
			}
		}
	}
	public Color EndColor
	{
		get { return _c2; }
		set
		{
			if (_c2 != value)
			{
				_c2 = value;
				ResetBrush();
			}
		}
	}
	public Blend Blend
	{
		get { return _blend; }
		set
		{
			_blend = value;
			ResetBrush();
		}
	}
	public Point CenterPoint
	{
		get { return _centerPct; }
		set
		{
			if (_centerPct != value)
			{
				_centerPct = value;
				if (Mode == C1.Win.C1Sizer.GradientMode.Radial)
					ResetBrush();
			}
		}
	}
	public Brush Brush
	{
		get { return _brush; }
		set
		{
			ResetBrush();
			if (value != null)
			{
				_brush = value;
				_cache = false;
				_gm = C1.Win.C1Sizer.GradientMode.None;
				SolidBrush sb = value as SolidBrush;
				_c1 = sb != null ? sb.Color : Color.Transparent;
				_c2 = Color.Transparent;
			}
		}
	}

	/// <summary>
	/// Brushes built here are cached (_cache = true) and disposed on reset. A brush assigned from
	/// outside is returned as is and never disposed here.
	/// </summary>
	public Brush GetBrush(Rectangle rc)
	{
		// bail if we don't have enough space
		if (rc.Width < 1 || rc.Height < 1)
			return null;
		// The rectangle is enlarged by one pixel on each side before comparison and brush
		// creation, so gradient edges cover the whole area.
		rc.Inflate(1, 1);

		// is there a cached brush that can be used?
		if (_brush != null)
		{
			// a brush assigned from outside is used as is
			if (_cache == false)
				return _brush;

			// solid brushes don't depend on the rectangle
			if (_brush is SolidBrush)
				return _brush;

			// check region for linear gradients
			LinearGradientBrush lgb = _brush as LinearGradientBrush;
			if (lgb != null && lgb.Rectangle == rc)
				return _brush;

			// check region for path gradients
			PathGradientBrush pgb = _brush as PathGradientBrush;
			if (pgb != null && pgb.Rectangle == rc)
				return _brush;

			// so we must create a new brush
			ResetBrush();
		}

		// don't return bogus brush settings
		if (_c1 == Color.Transparent)
		{
			if (_gm == C1.Win.C1Sizer.GradientMode.None || _c2 == Color.Transparent)
				return null;
		}

		// if we ARE here, we must create a new brush
		if (Mode == C1.Win.C1Sizer.GradientMode.None)
		{
			_brush = new SolidBrush(_c1);
			_cache = true;
		}
		else if (Mode == C1.Win.C1Sizer.GradientMode.Radial)
		{
			// create graphics path for path gradient brushes
			GraphicsPath path = new GraphicsPath();
			Rectangle rcPath = rc;
			// The ellipse is grown by a quarter in each direction so the surround colour lies
			// outside the rectangle's corners.
			rcPath.Inflate(rc.Width / 4, rc.Height / 4);
			path.AddEllipse(rcPath);

			// create path gradient brush
			PathGradientBrush pgb = new PathGradientBrush(path);
			path.Dispose();
			pgb.CenterColor = _c2; // in path gradient brushes, center/surround positions are reversed...
			pgb.SurroundColors = new Color[] { _c1 };
			// CenterPoint holds percentages of the rectangle. The default of 50,50 places the
			// centre in the middle.
			pgb.CenterPoint = new Point(rc.Left + (int)(CenterPoint.X * rc.Width / 100f), rc.Top + (int)(CenterPoint.Y * rc.Height / 100f));
			if (_blend != null)
				pgb.Blend = _blend;

			// done
			_brush = pgb;
		}
		else
		{
			// get angle for linear gradient brushes
			float angle = 0;
			switch (Mode)
			{
				case C1.Win.C1Sizer.GradientMode.Horizontal: angle = 0; break;
				case C1.Win.C1Sizer.GradientMode.DiagonalDown: angle = 45; break;
				case C1.Win.C1Sizer.GradientMode.Vertical: angle = 90; break;
				case C1.Win.C1Sizer.GradientMode.DiagonalUp: angle = -45; break;
			}

			// create linear gradient brush
			LinearGradientBrush lgb = new LinearGradientBrush(rc, _c1, _c2, angle);
			lgb.GammaCorrection = _gamma;
			if (_blend != null)
				lgb.Blend = _blend;

			// done
			_brush = lgb;
		}

		// return new brush
		_cache = true;
		return _brush;
	}
	public GradientFill Clone()
	{
		// Cached brushes are disposable and owned by one instance. The clone drops its copy so a
		// reset on either side cannot dispose a brush the other still uses.
		GradientFill gm = this.MemberwiseClone() as GradientFill;
		if (_cache)
		{
			// don't share cached brushes
			gm._cache = false;
			gm._brush = null;
		}
		return gm;
	}

	#endregion public

	#region implementation

	// invalidate cached brush
	void ResetBrush()
	{
		// Only cached brushes are disposed; brushes assigned from outside belong to the caller.
		if (_brush != null && _cache)
			_brush.Dispose();
		_brush = null;
		_cache = false;
	}
	private bool _gamma = true;
	private Color _c1 = Color.Transparent;
	private Color _c2 = Color.Transparent;
	private Point _centerPct = new Point(50, 50);

	#endregion implementation
}

namespace C1.Win.C1Sizer
{
	#region ** Control boder

	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Border : BorderBase
	{
		private ILayoutHost _grid;
		internal Border(ILayoutHost grid)
		{
			_grid = grid;
		}

		#region ** border def

		/// <summary>
		/// Gets or sets the radii of the control corners.
		/// </summary>
		/// <remarks>
		/// This property uses the <see cref="Corners"/> structure that specifies 
		/// four numbers indicating the radii of the control corners.
		/// </remarks>
		[Localization.C1Category("Border")]
		[DefaultValue(typeof(Corners), "0")]
		[Localization.C1Description("Border.Corners", "Gets or sets the radii of the control corners.")]
		public Corners Corners
		{
			get { return _style.Corners; }
			set
			{
				_style.Corners = value;
				INotifyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the thickness of the border around the control.
		/// </summary>
		/// <remarks>
		/// This property uses the <see cref="Padding"/> structure that specifies 
		/// four numbers indicating the thickness of the borders from each side of the control.
		/// </remarks>
		[Localization.C1Category("Border")]
		[DefaultValue(typeof(Padding), "0, 0, 0, 0")]
		[Localization.C1Description("Border.Thickness", "Gets or sets the thickness of the border around the control.")]
		public Padding Thickness
		{
			get { return _style.Border; }
			set
			{
				_style.Border = value;
				//raise "border" event
				_grid.OnReshape();
			}
		}
		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		/// <remarks>
		/// Use the <see cref="Thickness"/> property to specify the border thickness.
		/// </remarks>
		[Localization.C1Category("Border")]
		[DefaultValue(typeof(Color), "Black")]
		[Localization.C1Description("Border.Color", "Gets or sets the border color.")]
		public Color Color
		{
			get { return _style.BorderColor; }
			set
			{
				_style.BorderColor = value;
				INotifyChanged();
			}
		}
		#endregion ** border def

		#region implementation
		Style _style { get { return _grid.Style; } }
		void INotifyChanged()
		{
			_grid.OnRefresh();
		}
		#endregion implementation
	}
	#endregion ** Control boder
}
