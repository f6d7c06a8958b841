/*
 * Holds per-cell state (a tag, flagged and pinned flags, a size, a location and an index) through
 * plain properties, and copies itself with Clone.
 */
using System;
using System.Drawing;

namespace C1.Win.C1List.ListBase
{

	internal partial class CellState
	{
		private object tag = null;
		private bool flagged = false;
		private bool pinned = false;
		private Size size;
		private Point location;
		private int index;

		internal virtual CellState Clone() 
		{
			return new CellState(this);
		}

		internal object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
	
		internal bool IsFlagged
		{
			get { return flagged; }
			set { flagged = value; }
		}

		internal bool IsPinned
		{
			get { return pinned; }
			set { pinned = value; }
		}

		internal int Height
		{
			get { return size.Height; }
			// Size is a struct held in a field, so this assignment changes the stored Height in
			// place.
			set { size.Height = value; }
		}

		internal int Width
		{
			get { return size.Width; }
			set { size.Width = value; }
		}
	
		internal int LocationX
		{
			get { return location.X; }
			set { location.X = value; }
		}

		internal int LocationY
		{
			get { return location.Y; }
			set { location.Y = value; }
		}

		internal int Index
		{
			get { return index; }
			set { index = value; }
		}

    }
}
