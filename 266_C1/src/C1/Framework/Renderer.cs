/*
 * Keeps a list of child elements whose parent links follow the owning Element, and marks that
 * owner dirty after each change. FlowPanel lays out its visible children with that list.
 * LayoutChildren places them in rows or columns that wrap at the content bounds, in left-to-right
 * or right-to-left order. AlignChildren then finds each row or column from the positions just set
 * and hands each run to AlignHorizontally or AlignVertically. It must run after layout, because a
 * new run is detected by a larger Top or a different Left edge.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using MReg = System.Text.RegularExpressions.Regex;
using MRegOps = System.Text.RegularExpressions.RegexOptions;
using MCapture = System.Text.RegularExpressions.Capture;
using MMatch = System.Text.RegularExpressions.Match;


namespace C1.Framework
{
	/// <summary>
	/// A list of Elements. Calls SetDirty() on parent whenever it is modified.
	/// </summary>
	public class ElementList : System.Collections.ArrayList
	{
		/// <summary>
		/// Element given to each added item through SetParent, and told SetDirty after every change
		/// to the list.
		/// </summary>
		Element	owner;

		public ElementList(Element owner)
		{
			this.owner = owner;
		}

		public Element Owner
		{
			get { return owner; }
		}

		// offset doesn't work on internal child objects, only
		// the ones in this collection

		public void Offset(int x, int y)
		{
			Offset(x, y, 0, Count);
		}

		/// <summary>
		/// Shifts only the items from first to first+count-1; an out-of-range index throws from the
		/// indexer.
		/// </summary>
		public void Offset(int x, int y, int first, int count)
		{
			for (int i = 0; i < count; i++)
			{
				this[first+i].Offset(x, y);
			}
		}

		protected virtual void OnListChanged()
		{
			owner.SetDirty();
		}

		public Element this[int index]
		{
			get
			{
				return (Element)(base[index]);
			}
			set
			{
				Element oldValue = (Element)(base[index]);
				// The object casts compare references, so assigning the same instance detaches
				// nothing and does not dirty the owner.
				if ((object)value != (object)oldValue)
				{
					if (oldValue != null)
						oldValue.SetParent(null);
					base[index] = value;
					if (value != null)
						value.SetParent(owner);
					OnListChanged();
				}
			}
		}

		public override int Add(object value)
		{
			// Appends through Insert so that parent assignment and the dirty notice stay in one
			// place; with 3 items the new one goes in at index 3 and 3 is returned.
			int result = Count;
			Insert(result, value);
			return result;
		}

		public override void Insert(int index, object value)
		{
			// A non-Element value throws InvalidCastException here; null is accepted and stored
			// without a parent.
			Element e = (Element)value;
			if (e != null)
				e.SetParent(owner);

			base.Insert(index, e);
			OnListChanged ();
		}

		public override void InsertRange(int index, ICollection c)
		{
			// Parents are set before the base insert, and the owner gets a single dirty notice for
			// the whole range.
			foreach (Element e in c)
			{
				if (e != null)
					e.SetParent(owner);
			}

			base.InsertRange (index, c);
			OnListChanged();
		}

		public override void RemoveAt(int index)
		{
			this[index].SetParent(null);
			base.RemoveAt (index);
			OnListChanged();
		}

		public override void RemoveRange(int index, int count)
		{
			// Removes at the same index count times because later items shift down each time; each
			// removal dirties the owner, so count 3 gives 3 notices.
			for (int i = 0; i < count; i++)
			{
				RemoveAt(index);
			}
		}

		public override void Reverse (int index, int count)
		{
			// Only the order changes and parents stay the same, but the owner is still dirtied
			// because layout follows list order.
			base.Reverse (index, count);
			OnListChanged();
		}

		public override void Reverse()
		{
			base.Reverse ();
			OnListChanged();
		}

		public override void Clear()
		{
			foreach (Element e in this)
				if (e != null)
					e.SetParent(null);
			base.Clear ();
			OnListChanged();
		}

		public Element Last
		{
			get
			{
				// Returns null on an empty list; the setter needs at least one item, since Count-1
				// is -1 when empty.
				return (Count > 0 ? this[Count-1] : null);
			}
			set
			{
				this[Count-1] = value;
			}
		}
	}

	/// <summary>
	/// Arranges child elements by wrapping from left to right or top to bottom.
	/// </summary>
	public class FlowPanel : BasePanel
	{
		public FlowPanel(Style style, bool horizontal)
		{
			this.Style = style;
			SetFlags(ElementFlags.Horizontal, horizontal);
		}

		public FlowPanel(Style style):this(style, false)
		{
		}

		public FlowPanel(bool horizontal)
			:this(null, horizontal)
		{
		}

		public FlowPanel():this(null, false)
		{
		}

		public System.Windows.Forms.Orientation Orientation
		{
			get { return GetFlags(ElementFlags.Horizontal) ? System.Windows.Forms.Orientation.Horizontal : System.Windows.Forms.Orientation.Vertical; }
			set
			{
				// SetDirty runs only when SetFlags returns true.
				if (SetFlags(ElementFlags.Horizontal, value == System.Windows.Forms.Orientation.Horizontal))
					SetDirty();
			}
		}

		protected override void LayoutChildren(Graphics g)
		{
			// When the panel is not dirty, children keep the locations from the previous layout.
			if (IsDirty)
			{
				// determine item placement
				Rectangle r = ContentBounds;
				Point topLeft = r.Location;
				bool h = GetFlags(ElementFlags.Horizontal);
				
				int hs, vs;
				{
					Style style = RenderStyle;
					hs = style.ChildSpacing.Width;
					vs = style.ChildSpacing.Height;
				}

				bool rtl = RightToLeft;

				int lineSize = 0;
				bool firstInLine = true;

				// calculate top left point of bounds area in RTL mode
				// base coordinates will then extend leftwards from this point
				if (rtl)
				{
					// Vertical right-to-left columns grow leftwards from a very distant anchor;
					// the pass after the loop shifts them back. The huge width does not affect
					// wrapping, which uses r.Bottom.
					if (!h)
						r.Width = 1000000;
					topLeft.X += r.Width;
				}

				// position children from left to right
				foreach (Element e in Children)
				{
					if (e.Visible)
					{
						// Each child is laid out first so that its Width and Height are current
						// before it is placed.
						if (e.IsDirty)
							e.Layout(g);

						if (!rtl)
						{
							if (h)
							{
								// wrap onto next line
								if (!firstInLine && topLeft.X + e.Width > r.Right)
								{
									firstInLine = true;
									topLeft.Y += lineSize + vs;
									topLeft.X = r.X;
									lineSize = 0;
								}

								e.Location = topLeft;
								// A zero-width item gets a location but neither advances the
								// cursor nor ends firstInLine.
								if (e.Width > 0)
								{
									firstInLine = false;
									lineSize = Math.Max(lineSize, e.Height);
									topLeft.X += e.Width + hs;
								}
							}
							else
							{
								// wrap onto next col
								if (!firstInLine && topLeft.Y + e.Height > r.Bottom)
								{
									firstInLine = true;
									topLeft.X += lineSize + hs;
									topLeft.Y = r.Y;
									lineSize = 0;
								}
								
								e.Location = topLeft;
								if (e.Height > 0)
								{
									firstInLine = false;
									lineSize = Math.Max(lineSize, e.Width);
									topLeft.Y += e.Height + vs;
								}
							}
						}
						else
						{
							// position children from right to left
							if (h)
							{
								// wrap onto next line
								if (!firstInLine && topLeft.X - e.Width < r.X)
								{
									firstInLine = true;
									topLeft.Y += lineSize + vs;
									topLeft.X = r.Right;
									lineSize = 0;
								}
							
								// Here topLeft.X is the right edge of the line, so the item's
								// right edge is placed on it.
								e.Location = new Point(topLeft.X - e.Width, topLeft.Y);
								if (e.Width > 0)
								{
									firstInLine = false;
									lineSize = Math.Max(lineSize, e.Height);
									topLeft.X -= e.Width + hs;
								}

							}
							else
							{
								// wrap onto next col
								if (!firstInLine && topLeft.Y + e.Height > r.Bottom)
								{
									firstInLine = true;
									topLeft.X -= lineSize + hs;
									topLeft.Y = r.Y;
									lineSize = 0;
								}

								e.Location = new Point(topLeft.X - e.Width, topLeft.Y);
								if (e.Height > 0)
								{
									firstInLine = false;
									lineSize = Math.Max(lineSize, e.Width);
									topLeft.Y += e.Height + vs;
								}
							}
						}
					}
				}

				if (rtl && !h)
				{
					// first column may not fill element.  shift if necessary
					if (firstInLine)
						topLeft.X += hs; // after adding last element, line will be empty
					else
						topLeft.X -= lineSize;

					// Moves the leftmost column's left edge to r.X. With r.X=10, an anchor of
					// 1000010 and one column 50 wide, topLeft.X ends at 999960, delta is 999950,
					// and the items land at X=10.
					int delta = topLeft.X - r.X;
					foreach (Element e in Children)
					{
						if (e.Visible)
						{
							topLeft = e.Location;
							topLeft.X -= delta;
							e.Location = topLeft;
						}
					}
				}
			}
		}

		protected override void AlignChildren(Graphics g)
		{
			// Near and NotSet need no work because layout already leaves items at the near side.
			if (HasChildren)
			{
				Style style = RenderStyle;
				Rectangle r = ContentBounds;
				int i = 0;

				// skip leading invisible chlieldren
				for ( ; i < Children.Count && !Children[i].Visible; i++)
					;
				
				if (i < Children.Count)
				{
					if (GetFlags(ElementFlags.Horizontal))
					{
						Alignment horizontal = style.HorizontalAlignment;
						if (horizontal != Alignment.Near && horizontal != Alignment.NotSet)
						{
							// A visible child with a greater Top starts a new row. Each run passed
							// on starts at i and counts j-i entries, including any invisible
							// children between.
							int line = Children[i].Top;

							for (int j = i + 1; j < Children.Count; j++)
							{
								Element e = Children[j];
								if (e.Visible && e.Top > line)
								{
									AlignHorizontally(r, horizontal, i, j - i);
									
									i = j;
									line = e.Top;
								}
							}

							// The last run covers every remaining child up to the end of the list.
							AlignHorizontally(r, horizontal, i, Children.Count - i);
						}
					}
					else
					{
						Alignment vertical = style.VerticalAlignment;
						if (vertical != Alignment.Near && vertical != Alignment.NotSet)
						{
							Element e = Children[i];
							int line = e.Left;

							if (!RightToLeft)
							{
								for (int j = i + 1; j < Children.Count; j++)
								{
									e = Children[j];
									if (e.Visible && e.Left > line)
									{
										AlignVertically(r, vertical, i, j - i);
									
										i = j;
										line = e.Left;
									}
								}
							}
							else
							{
								// Right-to-left columns advance leftwards, so a child whose right
								// edge lies left of the current column's right edge starts a new
								// column.
								line += e.Width;

								for (int j = i + 1; j < Children.Count; j++)
								{
									e = Children[j];
									if (e.Visible && e.Left + e.Width < line)
									{
										AlignVertically(r, vertical, i, j - i);
									
										i = j;
										line = e.Left + e.Width;
									}
								}
							}

							AlignVertically(r, vertical, i, Children.Count - i);
						}
					}
				}
			}
		}
	}
}
