/*
 * Lays out the docked items that share one line, a row when IsHorizontal and a column otherwise,
 * and works out their bounds along it. A line starts when TryAdd or TryAppend is called on an
 * empty group: the first item fixes Mode and the Start/End band. Later items join only if they
 * fall inside that band; they are snapped onto Start and the list is re-sorted. Fill lines split
 * their length by weight in ArrangeItems, and ApplyWeights writes the current proportions back
 * into the parent CalviNixDock's ScaleFactors. Other lines are pushed apart by
 * UpdateFloatingOffset, and CompareTo orders groups for sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Win;
using C1.Win.CalviNix;

internal class DockGroup : IComparable
{
	/// <summary>
	/// Shared counter for lazily assigned IDs; the first ID handed out is 1, so 0 in _id means not
	/// yet assigned.
	/// </summary>
	static private int s_id = 0;

	/// <summary>
	/// Length of the line along its axis: the width of the size given for horizontal lines, the
	/// height otherwise.
	/// </summary>
	private int _lineSize = 0;
	private readonly DockStyle _lineDock = DockStyle.Top;
	/// <summary>
	/// True for Top, Bottom and Fill docks, where items sit side by side along the width; exposed
	/// as IsHorizontal.
	/// </summary>
	private readonly bool _lineVertical = true;
	private List<DockLayoutItem> _mergeControlRects = new List<DockLayoutItem>();
	private int _id = 0;
	/// <summary>
	/// _linePos and _lineRightBottom bound the line across its axis (top and bottom for horizontal
	/// lines, left and right otherwise); while they are equal the band has no thickness yet.
	/// </summary>
	private int _linePos = 0;
	/// <summary>
	/// Kind of the first item added; it decides whether the line is laid out as Fill or as floating
	/// items.
	/// </summary>
	private DockKind _lineType;

	private int _lineRightBottom = 0;

	public DockGroup(DockStyle lineDock, Size lineSize)
	{
		_lineVertical = (lineDock == DockStyle.Top || lineDock == DockStyle.Bottom || lineDock == DockStyle.Fill);
		_lineDock = lineDock;
		// Must come after _lineVertical is set, because SetSize picks width or height from
		// IsHorizontal.
		this.SetSize(lineSize);
	}
	
	public int Size
	{
		get
		{
			return this._lineSize;
		}
	}
	public List<DockLayoutItem> Items
	{
		get
		{
			return this._mergeControlRects;
		}
	}
	public DockStyle Dock
	{
		get
		{
			return this._lineDock;
		}
	}
	public bool IsHorizontal
	{
		get
		{
			return this._lineVertical;
		}
	}
	public DockKind Mode
	{
		get
		{
			return this._lineType;
		}
		set
		{
			this._lineType = value;
		}
	}
	public int Start
	{
		get
		{
			return this._linePos;
		}
		set
		{
			this._linePos = value;
		}
	}
	public int End
	{
		get
		{
			return this._lineRightBottom;
		}
		set
		{
			this._lineRightBottom = value;
		}
	}
	/// <summary>
	/// Assigned on first read from the shared counter, so IDs follow the order in which groups are
	/// first compared, not the order they were created.
	/// </summary>
	private int ID
	{
		get
		{
			if (this._id == 0)
			{
				s_id++;
				this._id = s_id;
			}
			return this._id;
		}
		set 
		{
			this._id = value;
		}
	}

	/// <summary>
	/// Set ratio stored in the container control
	/// </summary>
	public void ApplyWeights()
	{
		// Only Fill lines with at least two items keep ratios.
		if (this.Mode != DockKind.Fill)
			return;

		int count = this.Items.Count;

		if (count < 2)
			return;

		foreach (DockLayoutItem eorect in this.Items)
		{
			// Ratios are each item's share multiplied by the item count, so an even split gives 1
			// for every item: three items of 100 in a 300 line give 100*3/300 = 1. GetWeight later
			// divides these by their sum.
			float ratio = ((float)(this.IsHorizontal ? eorect.Bounds.Width : eorect.Bounds.Height) * count) / (float)this._lineSize;

			Control c = eorect.Control;

			// Only controls hosted directly in a CalviNixDock have a ScaleFactors table to write
			// into.
			if (c != null && c.Parent is CalviNixDock)
			{
				((CalviNixDock)c.Parent).ScaleFactors[c] = ratio;
			}
		}
	}

	public void ResetItems()
	{
		foreach (DockLayoutItem eorect in this.Items)
		{
			eorect.ApplyLayout();
		}
	}

	/// <summary>
	/// Compares neighbours in list order; when a gap wider than one pixel opens, the later item is
	/// moved to start one pixel past the previous item's Bottom or Right. Overlaps are left as they
	/// are.
	/// </summary>
	public void CloseGaps()
	{
		for (int i = 1; i < this.Items.Count; i++)
		{
			DockLayoutItem prevrect = this.Items[i - 1];
			DockLayoutItem currect = this.Items[i];
			if (!this.IsHorizontal)
			{
				if (currect.Bounds.Top > prevrect.Bounds.Bottom + 1)
				{
					currect.Bounds.Y = prevrect.Bounds.Bottom + 1;
				}
			}
			else
			{
				if (currect.Bounds.Left > prevrect.Bounds.Right + 1)
				{
					currect.Bounds.X = prevrect.Bounds.Right + 1;
				}
			}
		}
	}


	/// <summary>
	/// Groups docked Top, Left or Fill sort by ascending kind value and the others by descending
	/// kind value; ties are broken by Start and then by ID.
	/// </summary>
	int IComparable.CompareTo(object obj)
	{
		if (obj == null)
			throw new ArgumentNullException();

		if (!(obj is DockGroup))
			throw new ArgumentException();


		int ret = 0;

		if (this.Dock == DockStyle.Top || this.Dock == DockStyle.Left || this.Dock == DockStyle.Fill)
		{
			ret = (int)_lineType - (int) ((DockGroup)obj)._lineType;
		}
		else
		{
			ret = (int)((DockGroup)obj)._lineType - (int) _lineType;
		}

		if (ret == 0)
		{
			ret = _linePos - ((DockGroup)obj)._linePos;
		}
		if (ret == 0)
		{
			ret = this.ID - ((DockGroup)obj).ID;
		}

		return ret;
	}

	/// <summary>
	/// Handles the case where b lies inside a. Identical rectangles are halved, with b taking the
	/// remainder: a width of 101 gives a 50 and b 51, starting at a's Right. Otherwise a shrinks by
	/// b's height or width. b is then placed after a when a starts first or is pinned; if not, a is
	/// moved to start after b.
	/// </summary>
	private void mergeShareRect(DockLayoutItem eora, DockLayoutItem eorb, bool isNeedWidthSplit)
	{
		if (eora.Bounds.Contains(eorb.Bounds))
		{
			if (eora.Bounds.Equals(eorb.Bounds))
			{
				if (isNeedWidthSplit)
				{
					eora.Bounds = new Rectangle(eora.Bounds.Left,
						eora.Bounds.Top,
						eora.Bounds.Width / 2,
						eora.Bounds.Height);
					eorb.Bounds = new Rectangle(eora.Bounds.Right,
						eora.Bounds.Top,
						eorb.Bounds.Width - eora.Bounds.Width,
						eorb.Bounds.Height);
				}
				else
				{
					eora.Bounds = new Rectangle(eora.Bounds.Left,
						eora.Bounds.Top,
						eora.Bounds.Width,
						eora.Bounds.Height / 2);
					eorb.Bounds = new Rectangle(eorb.Bounds.Left,
						eora.Bounds.Bottom,
						eorb.Bounds.Width,
						eorb.Bounds.Height - eora.Bounds.Height);
				}
			}
			else
			{
				if (eora.Bounds.Height > eorb.Bounds.Height)
				{
					if (eora.Bounds.Top < eorb.Bounds.Top || eora.Pinned)
					{
						eora.Bounds.Height = eora.Bounds.Height - eorb.Bounds.Height;
						eorb.Bounds = new Rectangle(eorb.Bounds.Left,
							eora.Bounds.Bottom,
							eorb.Bounds.Width,
							eorb.Bounds.Height);
					}
					else
					{
						eora.Bounds = new Rectangle(eora.Bounds.Left,
							eorb.Bounds.Bottom,
							eora.Bounds.Width,
							eora.Bounds.Height - eorb.Bounds.Height);
					}
				}
				else
				{
					if (eora.Bounds.Left < eorb.Bounds.Left || eora.Pinned)
					{
						eora.Bounds.Width = eora.Bounds.Width - eorb.Bounds.Width;
						eorb.Bounds = new Rectangle(eora.Bounds.Right,
							eorb.Bounds.Top,
							eorb.Bounds.Width,
							eorb.Bounds.Height);
					}
					else
					{
						eora.Bounds = new Rectangle(eorb.Bounds.Right,
							eorb.Bounds.Top,
							eora.Bounds.Width - eorb.Bounds.Width,
							eora.Bounds.Height);
					}
				}
			}
		}
	}

	/// <summary>
	/// Only valid for Fill lines; a zero line size leaves every item unchanged.
	/// </summary>
	public void ArrangeItems()
	{
		if (this.Mode != DockKind.Fill)
			throw new InvalidOperationException();
		
		if (this._lineSize == 0)
			return;

		int totalwidth = 0;

		// normalize
		this.Items.Sort();

		// First pass stretches every item across the full band. An unpinned item is clamped so it
		// ends where a pinned next item starts and begins where a pinned previous item ends. All
		// lengths are summed into totalwidth for the weighting below.
		for (int i = 0; i < this.Items.Count; i++)
		{
			DockLayoutItem eor = this.Items[i];

			if (this.IsHorizontal)
			{
				eor.Bounds.Height = this._lineRightBottom - this._linePos;

				if (!eor.Pinned)
				{
					if (i + 1 < this.Items.Count && this.Items[i + 1].Pinned)
					{
						eor.Bounds.Width = this.Items[i + 1].Bounds.Left - eor.Bounds.Left;
					}

					if (i > 0 && this.Items[i - 1].Pinned)
					{
						Rectangle r = this.Items[i - 1].Bounds;
						eor.Bounds = new Rectangle(r.Right, 
							eor.Bounds.Top,
							eor.Bounds.Right - r.Right,
							eor.Bounds.Height);
					}
				}
				// An item with no length gets half the line as a provisional size, so it still
				// receives a share below.
				if (eor.Bounds.Width == 0)
					eor.Bounds.Width = (_lineSize / 2);
				totalwidth += eor.Bounds.Width;
			}
			else
			{
				eor.Bounds.Width = this._lineRightBottom - this._linePos;

				if (!eor.Pinned)
				{
					if (i + 1 < this.Items.Count && this.Items[i + 1].Pinned)
					{
						eor.Bounds.Height = this.Items[i + 1].Bounds.Top - eor.Bounds.Top;
					}

					if (i > 0 && this.Items[i - 1].Pinned)
					{
						Rectangle r = this.Items[i - 1].Bounds;
						eor.Bounds = new Rectangle(eor.Bounds.Left, 
							r.Bottom, 
							eor.Bounds.Width,
							eor.Bounds.Bottom - r.Bottom);
					}
				}
				if (eor.Bounds.Height == 0)
					eor.Bounds.Height = (_lineSize / 2);
				totalwidth += eor.Bounds.Height;
			}
		}

		// Second pass lays items end to end from 0. Each gets the line size times its weight; for
		// example, lengths 100 and 50 in a 300 line become 200 and 100 when no stored ratios
		// apply.
		int rectPos = 0;
		foreach (DockLayoutItem eor in this.Items)
		{
			if (this.IsHorizontal)
			{
				eor.Bounds.X = rectPos;
				eor.Bounds.Width = Scale(_lineSize, GetWeight(eor.Control, eor.Bounds.Width, totalwidth));
				rectPos += eor.Bounds.Width;
			}
			else
			{
				eor.Bounds.Y = rectPos;
				eor.Bounds.Height = Scale(_lineSize, GetWeight(eor.Control, eor.Bounds.Height, totalwidth));
				rectPos += eor.Bounds.Height;
			}
		}

		// 100% align
		if (this.Items.Count > 0 
			&& rectPos < _lineSize)
		{
			// last item to set 100%.
			DockLayoutItem lastEor = this.Items[this.Items.Count - 1];

			if (this.IsHorizontal)
			{
				// Rounding can leave the total short: three equal items in 100 get 33 each, so the
				// last becomes 34. Only a shortfall is handed out here.
				lastEor.Bounds.Width += this._lineSize - rectPos;
			}
			else
			{
				lastEor.Bounds.Height += this._lineSize - rectPos;
			}
		}

		// keep narrow items at least 10 pixels wide
		if (this.IsHorizontal && this.Items.Count * 10 < this.Size)
		{
			// Applies only when the line has room for 10 per item. An item under 10 borrows from
			// its right neighbour when that one is wider than 20, moving the neighbour's left
			// edge; widths 4 and 50 become 10 and 44, and the neighbour's X grows by 6.
			for (int i = 0; i < this.Items.Count - 1; i++)
			{
				if (this.Items[i].Bounds.Width < 10 && this.Items[i + 1].Bounds.Width > 20)
				{
					int move = 10 - this.Items[i].Bounds.Width;
					this.Items[i].Bounds.Width += move;
					this.Items[i + 1].Bounds.Width -= move;
					this.Items[i + 1].Bounds.X += move;
				}
			}
		}
		
	}

	/// <summary>
	/// Moves the band across the axis by pos and snaps every item onto the new Start; positions
	/// along the line are kept.
	/// </summary>
	public void Shift(int pos)
	{
		_lineRightBottom += pos;
		_linePos += pos;

		foreach (DockLayoutItem eor in this.Items)
		{
			eor.Bounds = this.TransformRect(eor.Bounds);
		}
	}

	/// <summary>
	/// The first item fixes Mode and the band; for non-Fill lines ResetRect then pulls it inside
	/// the line length.
	/// </summary>
	public bool TryAdd(DockLayoutItem eora)
	{
		if (this.Items.Count == 0)
		{
			_lineType = eora.Kind;
			this.Items.Add(eora);
			_linePos = this.GetLinePos(eora.Bounds);
			_lineRightBottom = this.GetLineRightBottom(eora.Bounds);

			if (_lineType != DockKind.Fill)
				this.ResetRect();
			return true;
		}


		// Rejects items that start before the band, or at or past its End once the band has
		// thickness.
		if (this.GetLinePos(eora.Bounds) < _linePos)
			return false;

		if (!(_lineRightBottom == _linePos || this.GetLinePos(eora.Bounds) < _lineRightBottom))
			return false;


		// A vertical Fill line refuses an item as tall as the whole line.
		if (_lineType == DockKind.Fill && !this.IsHorizontal && eora.Bounds.Height == this._lineSize)
			return false;

		Rectangle newRect = eora.Bounds;
		newRect = this.TransformRect(newRect);

		// Check whether adding control to controlMap is valid
		bool isAddContainerControlValid;

		// Non-Fill lines accept an item only while the summed lengths, the new one included, fit
		// within Size.
		if (_lineType == DockKind.Fill)
		{
			isAddContainerControlValid = true;
		}
		else
		{
			isAddContainerControlValid = this.CheckAddContainerControlValid(eora);
		}

		// Check duplication
		bool isDuplicated = false;
		if (_lineType != DockKind.Fill)
		{
			if (!isAddContainerControlValid)
				return false;

			foreach (DockLayoutItem eorres in this.Items)
			{
				isDuplicated |= eorres.Bounds.IntersectsWith(newRect);
			}
		}


		// A pinned item added to a Fill line trims the items it overlaps. One that contains it and
		// shares its left edge loses that width from the left. One overlapping from the left is
		// cut at the new item's left edge. One overlapping from the right starts at the new item's
		// right edge and keeps its own right edge.
		if (eora.Pinned && _lineType == DockKind.Fill)
		{
			foreach (DockLayoutItem eorres in this.Items)
			{
				if (eorres.Bounds.Contains(newRect))
				{
					if (eorres.Bounds.Left == newRect.Left)
					{
						eorres.Bounds.X = eorres.Bounds.X + newRect.Width;
						eorres.Bounds.Width = eorres.Bounds.Width - newRect.Width;
					}
				}
				else if (eorres.Bounds.IntersectsWith(newRect))
				{
					if (eorres.Bounds.Left < newRect.Left)
					{
						int diff = eorres.Bounds.Right - newRect.Left;
						eorres.Bounds.Width = eorres.Bounds.Width - diff;
					}
					else if (eorres.Bounds.Left > newRect.Left)
					{
						int diff = newRect.Right - eorres.Bounds.Left;
						eorres.Bounds.Width = eorres.Bounds.Width - diff;
						eorres.Bounds.X = eorres.Bounds.X + diff;
					}
				}
			}
		}
		eora.Bounds = newRect;

		this.Items.Add(eora);
		// End only grows, so the band widens to cover the thickest item.
		_lineRightBottom = Math.Max(_lineRightBottom, this.GetLineRightBottom(eora.Bounds));
		this.Items.Sort();

		// Fill lines always accept. Other lines accept only if UpdateFloatingOffset can fit the
		// items; when it cannot, the item is still in Items when false is returned.
		return (_lineType == DockKind.Fill || this.UpdateFloatingOffset());
	}

	/// <summary>
	/// Like TryAdd, but with no capacity check, no pinned trimming and no ResetRect on the first
	/// item.
	/// </summary>
	public bool TryAppend(DockLayoutItem eora)
	{
		if (this.Items.Count == 0)
		{
			_lineType = eora.Kind;
			this.Items.Add(eora);
			_linePos = this.GetLinePos(eora.Bounds);
			_lineRightBottom = this.GetLineRightBottom(eora.Bounds);

			return true;
		}

		// An item as long as the whole line joins only if it starts exactly at Start.
		if (this.Size == (this.IsHorizontal ? eora.Bounds.Width : eora.Bounds.Height)
			&& this.GetLinePos(eora.Bounds) != _linePos)
			return false;

		// The band check applies only to non-Fill lines.
		if ( _lineType != DockKind.Fill &&
			 (this.GetLinePos(eora.Bounds) < _linePos ||
			  (_lineRightBottom != _linePos && this.GetLinePos(eora.Bounds) >= _lineRightBottom)))
			return false;




		// Controls docked in a designable container only group with each other
		if (eora.Control != null && eora.Control.Parent != null 
			&& eora.Control.Parent is IDesignableContainer)
		{
			IDesignableContainer ecds = (IDesignableContainer)eora.Control.Parent;

			// Runs only when the new control is among the container's docked controls. Every item
			// already in the line must then be in that list too.
			if (ecds.DockedControls.Contains(eora.Control))
			{
				foreach (DockLayoutItem eor in this.Items)
				{
					if (ecds.DockedControls.Contains(eor.Control))
					{
						continue;
					}
					else
					{
						return false;
					}
				}
			}
		}





		Rectangle newRect = eora.Bounds;
		newRect = this.TransformRect(newRect);

		eora.Bounds = newRect;

		this.Items.Add(eora);
		_lineRightBottom = Math.Max(_lineRightBottom, this.GetLineRightBottom(eora.Bounds));
		this.Items.Sort();

		return true;
	}

	/// <summary>
	/// Only updates the length; item bounds are left as they are until they are arranged again.
	/// </summary>
	public void SetSize(Size lineSize)
	{
		if (this.IsHorizontal)
		{
			_lineSize = lineSize.Width;
			return;
		}
		_lineSize = lineSize.Height;
	}

	#region ** static methods
	/// <summary>
	/// Math.Round uses banker's rounding by default, so 2.5 becomes 2. A zero result is raised to
	/// 1, so even a zero weight yields a length of 1.
	/// </summary>
	internal static int Scale(int total, float ratio)
	{
		int rs = (int)Math.Round(total * ratio);
		if (rs == 0)
		{
			rs =1;
		}
		return rs;
	}

	#endregion



	/// <summary>
	/// Sums the item lengths along the axis plus the new one; positions and gaps are ignored.
	/// </summary>
	private bool CheckAddContainerControlValid(DockLayoutItem eora)
	{
		int total = this.Items.Select(eorres => this.IsHorizontal ? eorres.Bounds.Width : eorres.Bounds.Height).Sum();
		total += this.IsHorizontal ? eora.Bounds.Width : eora.Bounds.Height;

		return total <= this.Size; // space is full..
	}


	/// <summary>
	/// Free space before the item: its Left minus the widths of all earlier items, never below 0. A
	/// Left of 120 after items of 40 and 50 gives 30.
	/// </summary>
	private int GetOffsetLeftContainerControl(int index)
	{
		DockLayoutItem eor = this.Items[index];
		int diff = eor.Bounds.Left; // sum width

		for (int i = 0; i < index; i++)
		{
			eor = this.Items[i];				

			diff -= eor.Bounds.Width;
		}

		return Math.Max(0, diff);
	}

	/// <summary>
	/// Free space after the item: the line size minus its Right minus the widths of all later
	/// items, never below 0.
	/// </summary>
	private int GetOffsetRightContainerControl(int index)
	{
		DockLayoutItem eor = this.Items[index];
		int diff = this._lineSize - eor.Bounds.Right; // sum width

		for (int i = index + 1; i < this.Items.Count; i++)
		{
			eor = this.Items[i];				

			diff -= eor.Bounds.Width;
		}

		return Math.Max(0, diff);
	}

	/// <summary>
	/// Start edge across the axis: Top for horizontal lines, Left otherwise.
	/// </summary>
	private int GetLinePos(Rectangle mergeBound)
	{
		return (this.IsHorizontal) ? mergeBound.Top : mergeBound.Left;
	}

	private int GetLineRightBottom(Rectangle mergeBound)
	{
		return (this.IsHorizontal) ? mergeBound.Bottom : mergeBound.Right;
	}

	/// <summary>
	/// Horizontal lines: each item is compared with the previous item's Right to find their
	/// overlap. The overlap is covered by pushing earlier items left and later ones right.
	/// RightToLeft flow uses left space first, otherwise right space first. Previous Right 100,
	/// Left 80, left space 5 and right space 30 give 5 left plus 15 right, or 20 right. If the
	/// overlap is not strictly smaller than the free space on both sides, false is returned.
	/// </summary>
	private bool UpdateFloatingOffset()
	{
		if (this.IsHorizontal)
		{
			FlowDirection flowDirection = this.GetFlowDirectionFromControls();

			int diff = 0;
			for (int i = 0; i < this.Items.Count; i++)
			{					
				Rectangle currectRect = this.Items[i].Bounds;

				int diffBefore = Math.Max(0, diff - currectRect.Left);

				if (diffBefore > 0)
				{
					int leftOffset = this.GetOffsetLeftContainerControl(i);
					int rightOffset = this.GetOffsetRightContainerControl(i);

					if (diffBefore < leftOffset + rightOffset)
					{
						if (flowDirection == FlowDirection.RightToLeft)
						{
							int dockOffset = Math.Min(leftOffset, diffBefore);
							this.OffsetFloatingBeforeLeft(i, dockOffset);
							this.OffsetFloatingAfterRight(i, diffBefore - dockOffset);
						}
						else
						{
							int dockOffset = Math.Min(rightOffset, diffBefore);
							this.OffsetFloatingAfterRight(i, dockOffset);
							this.OffsetFloatingBeforeLeft(i, diffBefore - dockOffset);
						}
					}
					else
					{
						return false;
					}
				}
				else if (i == this.Items.Count - 1) 
				{
					// last one
					this.ResetRect();
				}

				diff = currectRect.Right;
			}
		}
		else if (_lineType == DockKind.Top) 
		{
			// Top lines stack items downward from 0 in list order, failing once the running
			// position passes the line size.
			int currenPos = 0;

			for (int i = 0; i < this.Items.Count; i++)
			{
				if (currenPos > this._lineSize)
					return false;

				DockLayoutItem eorres = this.Items[i];
				eorres.Bounds.Y = currenPos;

				currenPos += eorres.Bounds.Height;
			}
		}
		else
		{
			// Other vertical lines work up from the end. Any item overlapping the one below is
			// moved up so its bottom meets it, and false is returned if an item's top goes above
			// 0.
			int currenPos = this._lineSize;

			for (int i = this.Items.Count - 1; i >= 0; i--)
			{
				DockLayoutItem eorres = this.Items[i];
				Rectangle currectRect = eorres.Bounds;

				if (currectRect.Bottom > currenPos)
				{
					currectRect.Y = currenPos - currectRect.Height;
				}

				currenPos = currectRect.Top;

				if (currenPos < 0)
					return false;

				eorres.Bounds = currectRect;
			}

		}

		return true;
	}

	/// <summary>
	/// Pulls the last item back inside the line when it runs past the end: its end is aligned with
	/// the line end, or it starts at 0 if it is longer than the line. If it overlaps the previous
	/// item, its bounds are not changed, and false is returned only for a C1DockingTab. A lone
	/// C1DockingTab is moved to the start.
	/// </summary>
	private bool ResetRect()
	{
		if (this.Items.Count == 0)
			return true;

		DockLayoutItem last = this.Items[this.Items.Count - 1];

		Rectangle lastBound = last.Bounds;

		if (this.IsHorizontal)
		{
			if (lastBound.Right > this._lineSize)
			{
				if (this._lineSize > lastBound.Width)
					lastBound.X = this._lineSize - lastBound.Width;
				else
					lastBound.X = 0;
			}
		}
		else
		{
			if (lastBound.Bottom > this._lineSize)
			{
				if (this._lineSize > lastBound.Height)
					lastBound.Y = this._lineSize - lastBound.Height;
				else
					lastBound.Y = 0;
			}
		}

		if (this.Items.Count > 1) 
		{
			Rectangle secondLastBound = this.Items[this.Items.Count - 2].Bounds;
			if (this.IsHorizontal &&  secondLastBound.Right > lastBound.Left 
				|| !this.IsHorizontal && secondLastBound.Bottom > lastBound.Top) 
			{
				if (last.Control is C1DockingTab)
					return false;
				else
					return true;
			}
		}
		else
		{

			if (last.Control is C1DockingTab)
			{
				if (this.IsHorizontal)
				{
					lastBound.X = 0;
				}
				else
				{
					lastBound.Y = 0;
				}
			}
		}

		last.Bounds = lastBound;
		return true;
	}

	/// <summary>
	/// Default weight is width/total, and a zero total gives 0.
	/// </summary>
	internal float GetWeight(Control dockedControl, int width, int total)
	{
		if (total == 0)
			return 0;

		float defaultRatio = (float)width / total;

		if (dockedControl == null || !(dockedControl.Parent is CalviNixDock))
			return defaultRatio;

		CalviNixDock commandDock = (CalviNixDock)dockedControl.Parent;

		// While the parent dock is resizing, the weight is the control's stored ratio (1 if none)
		// divided by the sum over this line's items. Stored 1.5 and 0.5 give 0.75 and 0.25.
		if (!commandDock.Resizing)
			return defaultRatio;
		
		float totalRatio = 0;
		foreach (DockLayoutItem eorres in this.Items)
		{
			if (commandDock.ScaleFactors.ContainsKey(eorres.Control))
			{
				totalRatio +=commandDock.ScaleFactors[eorres.Control];
			}
			else
			{
				// a control without a stored ratio counts as 1
				totalRatio +=1; 
			}
		}

		// unknown DockingRatio
		if (totalRatio == 0)
		{
			// Keeps the division below from dividing by zero when every stored ratio is 0.
			totalRatio = 0.25f;
		}

		// eliminate overflow
		if (double.IsInfinity(totalRatio))
		{
			return (float)width/(float)total;
		}

		return  ((commandDock.ScaleFactors.ContainsKey(dockedControl) ? commandDock.ScaleFactors[dockedControl] : 1) / totalRatio);
	}

	/// <summary>
	/// Starts as RightToLeft and becomes LeftToRight if any pinned item reaches or passes the left
	/// edge of the item after it.
	/// </summary>
	private FlowDirection GetFlowDirectionFromControls()
	{
		FlowDirection ed = FlowDirection.RightToLeft;
		for (int i = 0; i < this.Items.Count; i++)
		{
			DockLayoutItem eorres = this.Items[i];

			if (eorres.Pinned)
			{
				if (i <= this.Items.Count -2)
				{
					DockLayoutItem eorres2 = this.Items[i + 1];

					if (eorres.Bounds.Right >= eorres2.Bounds.Left)
					{
						ed = FlowDirection.LeftToRight;
					}
				}
			}
		}

		return ed;
	}

	/// <summary>
	/// Snaps the rectangle onto Start across the axis (Y for horizontal lines, X otherwise),
	/// keeping its size and its position along the line.
	/// </summary>
	private Rectangle TransformRect(Rectangle newRect)
	{
		newRect.X = 
			(this.IsHorizontal) ? newRect.X : _linePos;
		newRect.Y =
			(this.IsHorizontal) ? _linePos : newRect.Y;

		return newRect;
	}

	/// <summary>
	/// Shifts the item before index left by diff. Earlier items move only by the overlap each shift
	/// creates, stopping at the first item or when nothing overlaps; the item at index does not
	/// move.
	/// </summary>
	private void OffsetFloatingBeforeLeft(int index, int  diff)
	{
		int remain = diff;
		for (int i = index - 1; i >= 0 && remain > 0; i--)
		{
			DockLayoutItem eorres = this.Items[i];
			eorres.Bounds.X -= remain;
			if (i == 0)
			{
				remain = 0;
			}
			else
			{
				remain = Math.Max(this.Items[i-1].Bounds.Right - eorres.Bounds.Left, 0);
			}
		}
	}

	/// <summary>
	/// Shifts the item at index right by diff. Later items move only by the overlap each shift
	/// creates.
	/// </summary>
	private void OffsetFloatingAfterRight(int index, int diff)
	{
		int remain = diff;
		for (int i = index; i < this.Items.Count && remain > 0; i++)
		{
			DockLayoutItem eorres = this.Items[i];
			eorres.Bounds.X += remain;
			if (i == this.Items.Count - 1)
			{
				remain = 0;
			}
			else
			{
				DockLayoutItem eorres2 = this.Items[i + 1];
				remain = Math.Max(eorres.Bounds.Right - eorres2.Bounds.Left, 0);
			}
		}		
	}
}
