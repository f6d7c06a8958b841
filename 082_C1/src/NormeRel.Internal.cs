/*
 * Draws overlays on an HTML document through the MSHTML behavior and painter interfaces. A shared
 * base class answers the host's callbacks, keeps the paint site it receives in Init, and forwards
 * each Draw to a virtual method only while Visible is true. DashedLinePainter draws one dashed
 * guide line, either vertical or horizontal, at a set offset. ResizeFramePainter receives a target
 * element and a corner handle through SetTarget, then rebuilds a dashed frame that keeps the
 * target's width-to-height ratio on each Draw after SetCursorPoint. TableCellHighlighter turns the
 * selected table cells, or a given element list, into body-relative rectangles and fills them.
 * Every state change reaches the screen through RequestRepaint, which has effect only after Init
 * has supplied a paint site.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

internal abstract class HtmlPainterBase : IHTMLPainter, IElementBehavior, IElementBehaviorFactory, IDisposable
{
	/// <summary>
	/// This is the same object as behaviorSite, cast to IHTMLPaintSite. It is null before Init and
	/// after Dispose, and then RequestRepaint does nothing.
	/// </summary>
	protected IHTMLPaintSite paintSite;

	private IElementBehaviorSite behaviorSite;

	private BehaviorFlags flags = BehaviorFlags.Value2;

	private Category zOrder = Category.Value4;

	private Rectangle bounds;

	private Pen outlinePen;

	private bool visible = true;

	public Rectangle Bounds
	{
		get
		{
			return bounds;
		}
		set
		{
			bounds = value;
		}
	}

	public Pen OutlinePen
	{
		get
		{
			return outlinePen;
		}
		set
		{
			outlinePen = value;
		}
	}

	public BehaviorFlags Flags
	{
		get
		{
			return flags;
		}
		set
		{
			flags = value;
		}
	}

	public Category ZOrder
	{
		get
		{
			return zOrder;
		}
		set
		{
			zOrder = value;
		}
	}

	public bool Visible
	{
		get
		{
			return visible;
		}
		set
		{
			// A repaint is requested only on a real change, so setting the same value again costs
			// nothing.
			if (visible != value)
			{
				visible = value;
				RequestRepaint();
			}
		}
	}

	void IElementBehavior.Detach()
	{
	}

	void IElementBehavior.Init(IElementBehaviorSite site)
	{
		behaviorSite = site;
		// The direct cast throws InvalidCastException if the site object does not implement
		// IHTMLPaintSite.
		paintSite = (IHTMLPaintSite)(object)behaviorSite;
	}

	void IElementBehavior.Notify(int eventId, IntPtr eventObject)
	{
		Notify(eventId, eventObject);
	}

	IElementBehavior IElementBehaviorFactory.FindBehavior(string name, string url, IElementBehaviorSite site)
	{
		// Any name or url gets this instance, so each painter serves as both its own factory and
		// its behavior.
		return this;
	}

	void IHTMLPainter.Draw(Rectangle drawBounds, Rectangle updateRect, int drawFlags, IntPtr hdc, IntPtr drawObject)
	{
		// Only the top-left corner and the size of drawBounds reach the subclass, and subclasses
		// draw relative to that corner.
		if (this.Visible)
		{
			Draw(drawBounds.Left, drawBounds.Top, drawBounds.Width, drawBounds.Height, hdc);
		}
	}

	void IHTMLPainter.GetPainterInfo(HTML_PAINTER_INFO info)
	{
		// Bounds is converted from position plus size to edges. For example, a Bounds of (10, 20,
		// 30, 40) becomes left 10, top 20, right 40, bottom 60.
		info.lFlags = (int)this.flags;
		info.lZOrder = (int)this.zOrder;
		info.iidDrawObject = Guid.Empty;
		info.rcBounds = new RECT();
		info.rcBounds.left = this.bounds.Left;
		info.rcBounds.top = this.bounds.Top;
		info.rcBounds.right = this.bounds.Right;
		info.rcBounds.bottom = this.bounds.Bottom;
	}

	bool IHTMLPainter.HitTestPoint(int x, int y, int[] hit, int[] partId)
	{
		// Always returns false, so the painter never claims a mouse hit.
		return false;
	}

	void IHTMLPainter.OnResize(int width, int height)
	{
	}

	public void RequestRepaint()
	{
		if (paintSite != null)
		{
			paintSite.InvalidatePainterInfo();
		}
	}

	/// <summary>
	/// After this, RequestRepaint is a no-op. Overrides must call base so that both site references
	/// are dropped.
	/// </summary>
	public virtual void Dispose()
	{
		paintSite = null;
		behaviorSite = null;
	}

	protected virtual void Notify(int eventId, IntPtr eventObject)
	{
	}

	protected virtual void Draw(int x, int y, int width, int height, IntPtr hdc)
	{
	}
}
internal class DashedLinePainter : HtmlPainterBase
{
	private int lineOffset;

	private int horizontalLineOffset;

	private bool horizontal;

	private int depth;

	private Pen linePen;

	public int LineOffset
	{
		get
		{
			return lineOffset;
		}
		set
		{
			if (lineOffset != value)
			{
				lineOffset = value;
				// Only the vertical line uses lineOffset, so a change repaints only while the
				// painter is vertical.
				if (!Horizontal)
				{
					RequestRepaint();
				}
			}
		}
	}

	public int HorizontalLineOffset
	{
		get
		{
			return horizontalLineOffset;
		}
		set
		{
			if (horizontalLineOffset != value)
			{
				horizontalLineOffset = value;
				if (Horizontal)
				{
					RequestRepaint();
				}
			}
		}
	}

	public bool Horizontal
	{
		get
		{
			return horizontal;
		}
		set
		{
			// Switching orientation does not request a repaint by itself.
			horizontal = value;
		}
	}

	public int Depth
	{
		get
		{
			return depth;
		}
		set
		{
			depth = value;
		}
	}

	public DashedLinePainter()
	{
		ZOrder = Category.Value7;
		// The Visible setter calls RequestRepaint here, which does nothing because no paint site
		// exists yet.
		Visible = false;
		depth = 0;
		linePen = new Pen(Color.Gray, 1f);
		linePen.DashStyle = DashStyle.Dash;
	}

	protected override void Draw(int x, int y, int width, int height, IntPtr hdc)
	{
		using (Graphics graphics = Graphics.FromHdc(hdc))
		{
			if (this.Horizontal)
			{
				// The line spans the full draw width. For example, with x=0, y=0, width 200 and
				// offset 15, it runs from (0,15) to (200,15).
				graphics.DrawLine(linePen, x, y + horizontalLineOffset, x + width, y + horizontalLineOffset);
			}
			else
			{
				graphics.DrawLine(linePen, x + lineOffset, y, x + lineOffset, y + height);
			}
		}
	}
}
internal class ResizeFramePainter : HtmlPainterBase
{
	private int layer;

	private Pen framePen;

	private IHTMLElement target;

	private Point cursorPoint;

	private Point targetLocation;

	/// <summary>
	/// Width divided by height of the target, captured in SetTarget and enforced by
	/// KeepAspectRatio.
	/// </summary>
	private double aspectRatio;

	private Size targetSize;

	private int frameWidth;

	private int frameHeight;

	private MediaResizeDesigner.ResizeHandle resizeHandle;

	public int Layer
	{
		get
		{
			return layer;
		}
		set
		{
			layer = value;
		}
	}

	public int FrameWidth => frameWidth;

	public int FrameHeight => frameHeight;

	public ResizeFramePainter()
	{
		ZOrder = Category.Value7;
		Visible = false;
		layer = 0;
		framePen = new Pen(Color.Gray, 1f);
		framePen.DashStyle = DashStyle.Dash;
		cursorPoint = default(Point);
		targetLocation = default(Point);
		targetSize = default(Size);
		target = null;
		resizeHandle = MediaResizeDesigner.ResizeHandle.None;
	}

	private void KeepAspectRatio(ref int width, ref int height)
	{
		// Only shrinks the dimension that is too large, never grows one. With a ratio of 2.0,
		// 300x100 gives 3 > 2, so width becomes 200, and 100x100 gives 1 < 2, so height becomes
		// 50. A height of 0 makes the ratio infinite and the width 0. A 0x0 size gives NaN, both
		// comparisons fail, and the size stays unchanged.
		double ratio = (double)width / (double)height;
		if (ratio > aspectRatio)
		{
			width = (int)(aspectRatio * (double)height);
		}
		else if (ratio < aspectRatio)
		{
			height = (int)((double)width / aspectRatio);
		}
	}

	/// <summary>
	/// The bottom-left corner stays fixed, so y is derived after the ratio adjustment. For example,
	/// with the target at (10,10) sized 100x50 and the cursor at (150,30): x=10, bottom=60, size
	/// 140x30, width cut to 60, y=30.
	/// </summary>
	private void ComputeTopRightFrame(out int x, out int y, out int width, out int height)
	{
		x = Math.Min(targetLocation.X, cursorPoint.X);
		int bottom = Math.Max(targetLocation.Y + targetSize.Height, cursorPoint.Y);
		width = Math.Abs(cursorPoint.X - x);
		height = Math.Abs(bottom - cursorPoint.Y);
		KeepAspectRatio(ref width, ref height);
		y = bottom - height;
	}

	/// <summary>
	/// The top-left corner stays fixed, so the adjusted size needs no repositioning.
	/// </summary>
	private void ComputeBottomRightFrame(out int x, out int y, out int width, out int height)
	{
		x = Math.Min(targetLocation.X, cursorPoint.X);
		y = Math.Min(targetLocation.Y, cursorPoint.Y);
		width = Math.Abs(cursorPoint.X - x);
		height = Math.Abs(cursorPoint.Y - y);
		KeepAspectRatio(ref width, ref height);
	}

	/// <summary>
	/// The bottom-right corner stays fixed, so x and y are computed back from right and bottom
	/// after the adjustment.
	/// </summary>
	private void ComputeTopLeftFrame(out int x, out int y, out int width, out int height)
	{
		int right = Math.Max(targetLocation.X + targetSize.Width, cursorPoint.X);
		int bottom = Math.Max(targetLocation.Y + targetSize.Height, cursorPoint.Y);
		width = Math.Abs(right - cursorPoint.X);
		height = Math.Abs(bottom - cursorPoint.Y);
		KeepAspectRatio(ref width, ref height);
		x = right - width;
		y = bottom - height;
	}

	/// <summary>
	/// The top-right corner stays fixed, so x is computed back from right after the adjustment.
	/// </summary>
	private void ComputeBottomLeftFrame(out int x, out int y, out int width, out int height)
	{
		int right = Math.Max(targetLocation.X + targetSize.Width, cursorPoint.X);
		y = Math.Min(targetLocation.Y, cursorPoint.Y);
		width = Math.Abs(right - cursorPoint.X);
		height = Math.Abs(cursorPoint.Y - y);
		KeepAspectRatio(ref width, ref height);
		x = right - width;
	}

	/// <summary>
	/// The frame size is written into the fields that FrameWidth and FrameHeight expose, so those
	/// reflect the last Draw rather than the last cursor move. Any exception while drawing is
	/// caught and discarded.
	/// </summary>
	protected override void Draw(int x, int y, int width, int height, IntPtr hdc)
	{
		try
		{
			using (Graphics graphics = Graphics.FromHdc(hdc))
			{
				int left;
				int top;
				if (resizeHandle == MediaResizeDesigner.ResizeHandle.TopRight)
				{
					ComputeTopRightFrame(out left, out top, out frameWidth, out frameHeight);
				}
				else if (resizeHandle == MediaResizeDesigner.ResizeHandle.BottomRight)
				{
					ComputeBottomRightFrame(out left, out top, out frameWidth, out frameHeight);
				}
				else if (resizeHandle == MediaResizeDesigner.ResizeHandle.TopLeft)
				{
					ComputeTopLeftFrame(out left, out top, out frameWidth, out frameHeight);
				}
				else
				{
					// Any handle other than the four corners, such as None, draws nothing and
					// leaves the frame fields as they were.
					if (resizeHandle != MediaResizeDesigner.ResizeHandle.BottomLeft)
					{
						return;
					}
					ComputeBottomLeftFrame(out left, out top, out frameWidth, out frameHeight);
				}
				if (HasFrame())
				{
					// The frame is computed in the same coordinates as the target and cursor, then
					// shifted by the draw origin.
					graphics.DrawRectangle(framePen, left + x, top + y, frameWidth, frameHeight);
				}
			}
		}
		catch
		{
		}
	}

	public void SetTarget(IHTMLElement element, MediaResizeDesigner.ResizeHandle handle)
	{
		target = element;
		if (target != null)
		{
			// A null element keeps the previous location, size and ratio, but the handle is still
			// replaced. A zero offsetHeight makes the ratio infinite or NaN under double division.
			targetLocation = ComHelper.bt(target);
			targetSize = new Size(target.offsetWidth, target.offsetHeight);
			aspectRatio = (double)targetSize.Width / (double)targetSize.Height;
		}
		resizeHandle = handle;
	}

	public void SetCursorPoint(Point point)
	{
		// Repaints only when the point actually moves.
		if (!cursorPoint.Equals(point))
		{
			cursorPoint = point;
			this.RequestRepaint();
		}
	}

	public bool HasFrame()
	{
		if (frameWidth > 0)
		{
			return frameHeight > 0;
		}
		return false;
	}
}
internal sealed class TableCellHighlighter : HtmlPainterBase
{
	private int revision;

	private C1WebBrowserBase browser;

	private List<Rectangle> rectangles;

	private List<IHTMLElement> elements;

	/// <summary>
	/// Selections whose parent element has one of these tags, compared in lowercase, are treated as
	/// spanning cells. A selection whose parent is a td is not highlighted.
	/// </summary>
	private static List<string> TableTagNames = new List<string>(new string[5] { "table", "tbody", "tfoot", "thead", "tr" });

	public int Revision
	{
		get
		{
			return revision;
		}
		set
		{
			revision = value;
		}
	}

	public TableCellHighlighter(C1WebBrowserBase webBrowser)
	{
		revision = 0;
		ZOrder = Category.Value3;
		Flags = BehaviorFlags.Value2;
		rectangles = new List<Rectangle>();
		elements = new List<IHTMLElement>();
		browser = webBrowser;
	}

	/// <summary>
	/// Adds up offsetLeft and offsetTop along the offsetParent chain, stopping before body or at
	/// null, so the result is relative to body. Each visited element except the starting one is
	/// passed to ComHelper.ac.
	/// </summary>
	private Point GetOffsetLocation(IHTMLElement element)
	{
		int left = 0;
		int top = 0;
		IHTMLElement current = element;
		while (current != null && string.Compare(current.tagName, "body", ignoreCase: true) != 0)
		{
			left += current.offsetLeft;
			top += current.offsetTop;
			IHTMLElement previous = current;
			current = current.offsetParent;
			if (previous != element)
			{
				ComHelper.ac(previous);
			}
		}
		return new Point(left, top);
	}

	/// <summary>
	/// Walks parentElement from the element itself to the nearest table, and returns null if there
	/// is none.
	/// </summary>
	private IHTMLTable FindTable(IHTMLElement element)
	{
		IHTMLElement current = element;
		while (current != null && !(current is IHTMLTable))
		{
			IHTMLElement previous = current;
			current = current.parentElement;
			if (previous != element)
			{
				ComHelper.ac(previous);
			}
		}
		return current as IHTMLTable;
	}

	private IHTMLTableCell FindCell(IHTMLElement element)
	{
		IHTMLElement current = element;
		while (current != null && !(current is IHTMLTableCell))
		{
			// A caption has no enclosing cell, so it is mapped to the table's first cell. A parent
			// that is not a table gives a null cell.
			if (IsCaption(current))
			{
				IHTMLTable table = current.parentElement as IHTMLTable;
				if (current != element)
				{
					ComHelper.ac(current);
				}
				current = GetFirstCell(table);
				ComHelper.ac(table);
				break;
			}
			IHTMLElement previous = current;
			current = current.parentElement;
			if (previous != element)
			{
				ComHelper.ac(previous);
			}
		}
		return current as IHTMLTableCell;
	}

	private bool IsCaption(IHTMLElement element)
	{
		if (element == null)
		{
			return false;
		}
		return string.Equals(element.tagName, "caption", StringComparison.OrdinalIgnoreCase);
	}

	private IHTMLElement GetFirstCell(IHTMLTable table)
	{
		IHTMLElement firstCell = null;
		if (table != null)
		{
			IHTMLElementCollection rows = table.rows;
			// Both loops break after their first pass, so only the first cell of the first row is
			// taken. An empty table yields null.
			foreach (IHTMLTableRow row in rows)
			{
				IHTMLElementCollection cells = row.cells;
				foreach (IHTMLElement cell in cells)
				{
					firstCell = cell;
					break;
				}
				ComHelper.ac(cells);
				break;
			}
			ComHelper.ac(rows);
		}
		return firstCell;
	}

	/// <summary>
	/// Replaces the current highlight. Markup pointers find the elements enclosing the range's
	/// start and end, and those map to cells. The cells are then walked in row order, and those
	/// from the start cell to the end cell are kept.
	/// </summary>
	private void HighlightRange(IHTMLTxtRange range)
	{
		ReleaseElements();
		IHTMLElement parent = range.parentElement();
		if (parent != null)
		{
			if (TableTagNames.Contains(parent.tagName.ToLowerInvariant()))
			{
				IMarkupServices markupServices = browser.Document as IMarkupServices;
				markupServices.CreateMarkupPointer(out var startPointer);
				markupServices.CreateMarkupPointer(out var endPointer);
				markupServices.MovePointersToRange(range, startPointer, endPointer);
				startPointer.CurrentScope(out var startScope);
				endPointer.CurrentScope(out var endScope);
				ComHelper.ac(startPointer);
				ComHelper.ac(endPointer);
				IHTMLTableCell startCell = FindCell(startScope);
				IHTMLTableCell endCell = FindCell(endScope);
				// Each scope is passed to ComHelper.ac unless it is the very cell object FindCell
				// returned.
				if (startScope != startCell)
				{
					ComHelper.ac(startScope);
				}
				if (endScope != endCell)
				{
					ComHelper.ac(endScope);
				}
				IHTMLTable table = FindTable(parent);
				IHTMLElementCollection rows = table.rows;
				bool inRange = false;
				bool pastEnd = false;
				int cellCount = 0;
				foreach (IHTMLTableRow row in rows)
				{
					IHTMLElementCollection cells = row.cells;
					ComHelper.ac(row);
					cellCount += cells.length;
					foreach (IHTMLTableCell cell in cells)
					{
						// The start check comes before the add and the end check after it, so both
						// end cells are included. A null startCell adds nothing, and a missing
						// endCell adds every cell after the start.
						if (cell == startCell)
						{
							inRange = true;
						}
						if (inRange && !pastEnd)
						{
							AddElement(cell as IHTMLElement);
						}
						if (cell == endCell)
						{
							pastEnd = true;
						}
						ComHelper.ac(cell);
					}
				}
				// A whole-table selection also highlights the caption. Only cells that AddElement
				// accepted are counted, so any cell without an id prevents this.
				if (cellCount == elements.Count)
				{
					object caption = table.caption;
					if (caption != null)
					{
						if (caption is IHTMLElement)
						{
							AddElement((IHTMLElement)caption);
						}
						ComHelper.ac(caption);
					}
				}
				ComHelper.ac(rows);
				if (table != parent)
				{
					ComHelper.ac(table);
				}
			}
			ComHelper.ac(parent);
		}
		UpdateRectangles();
	}

	private void UpdateRectangles()
	{
		rectangles.Clear();
		foreach (IHTMLElement element in elements)
		{
			// Only cells and captions are measured, each relative to body.
			if (element is IHTMLTableCell || IsCaption(element))
			{
				Point point = GetOffsetLocation(element);
				rectangles.Add(new Rectangle(point.X, point.Y, element.offsetWidth, element.offsetHeight));
			}
		}
		RequestRepaint();
		Visible = rectangles.Count > 0;
	}

	private void ReleaseElements()
	{
		foreach (IHTMLElement element in elements)
		{
			ComHelper.ac(element);
		}
		elements.Clear();
	}

	private void AddElement(IHTMLElement element)
	{
		IHTMLDocument3 document = browser.Document as IHTMLDocument3;
		// Only elements with a non-empty id are kept. The stored reference comes from
		// getElementById, which returns the first element with that id, not the object passed in.
		if (document != null && !string.IsNullOrEmpty(element.id))
		{
			IHTMLElement found = document.getElementById(element.id);
			if (found != null)
			{
				elements.Add(found);
			}
		}
	}

	protected override void Draw(int x, int y, int width, int height, IntPtr hdc)
	{
		using (Graphics graphics = Graphics.FromHdc(hdc))
		{
			foreach (Rectangle item in rectangles)
			{
				// Each rectangle is inset. For example, a cell at (10,20) sized 50x30 fills
				// (12,22) sized 47x27.
				graphics.FillRectangle(Brushes.Black, x + item.Left + 2, y + item.Top + 2, item.Width - 3, item.Height - 3);
			}
		}
	}

	public void Refresh()
	{
		UpdateRectangles();
	}

	/// <summary>
	/// The list items themselves are not stored. AddElement keeps fresh lookups by id.
	/// </summary>
	public void SetElements(List<IHTMLElement> newElements)
	{
		ReleaseElements();
		foreach (IHTMLElement item in newElements)
		{
			AddElement(item);
		}
		UpdateRectangles();
	}

	public void UpdateFromSelection()
	{
		object selection = null;
		object rangeCollection = null;
		try
		{
			selection = browser.Document.selection;
			if (selection == null)
			{
				return;
			}
			IHTMLSelectionObject2 selectionObject = selection as IHTMLSelectionObject2;
			if (selectionObject == null)
			{
				return;
			}
			rangeCollection = selectionObject.createRangeCollection();
			if (rangeCollection == null)
			{
				return;
			}
			IHTMLTxtRangeCollection ranges = rangeCollection as IHTMLTxtRangeCollection;
			if (ranges == null)
			{
				return;
			}
			// Only a single-range selection is handled. No selection, or several ranges, leaves
			// the previous highlight in place, and the early returns still run the finally block.
			if (ranges.length == 1)
			{
				foreach (IHTMLTxtRange item in ranges)
				{
					HighlightRange(item);
					ComHelper.ac(item);
				}
			}
		}
		finally
		{
			if (selection != null)
			{
				ComHelper.ac(selection);
			}
			if (rangeCollection != null)
			{
				ComHelper.ac(rangeCollection);
			}
		}
	}

	public override void Dispose()
	{
		// Held elements are handed to ComHelper.ac before the base drops the site references.
		ReleaseElements();
		base.Dispose();
	}
}
