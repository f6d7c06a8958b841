/*
 * Remembers the element under the mouse. CheckHit tests the cursor against a rectangle and records
 * the element's type, rectangle, row and column on a hit. HandleMouseDown and ResetHit clear that
 * record once the point has left it. HandleMouseDown then runs the view's hit tests in a fixed
 * order and acts on the first one that matches.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List;

namespace C1.Win.C1List.ListBase
{
	internal class HoverTracker
	{
		//  private fields
		private View view=null;
		private Rectangle hitRect=Rectangle.Empty;
		/// <summary>
		/// None means nothing is recorded, and the rectangle, row and column are meaningful only
		/// while hitType is something else.
		/// </summary>
		private ListBaseState hitType=ListBaseState.None;
		private int hitRow=-1;
		private int hitCol=-1;

		internal HoverTracker(View owner)
		{
			view=owner;
		}

		internal bool CheckHit(ListBaseState type, Rectangle rect, int row, int col)
		{
			bool res=false;
			Point pt = Control.MousePosition;
			pt=this.view.BO(pt);
			if(rect.Right>this.view.ky.Right) // clip to visible area
				rect.Width=this.view.ky.Right-rect.Left;
			// GroupSplit rectangles are not trimmed at the bottom, so they can register hits below
			// ky's bottom edge.
			if(type!=ListBaseState.GroupSplit&&rect.Bottom>this.view.ky.Bottom)  // clip to visible area
				rect.Height=this.view.ky.Bottom-rect.Top;
			// A miss leaves any earlier record as it was.
			if(rect.Contains(pt)) 
			{
				res=true;
				hitRect=rect;
				hitType=type;
				hitRow=row;
				hitCol=col;
			}
			return res;
		}

		internal void HandleMouseDown(Point pt)
		{
			if(this.hitType!=ListBaseState.None && hitRect.Contains(pt)) return;  // already inside an element
			
			if(this.hitType!=ListBaseState.None) // moved out
			{
				this.view.BT(hitRect);
				hitType=ListBaseState.None;
			}
			int r,c;
			// The first test that matches ends the method; the last one acts only when that
			// column's FlagZ is set.
			if(this.view.si(pt,out r))
			{
				this.view.sq(r);
				return;
			}
			if((c=this.view.tn(pt))>=0)
			{
				this.view.sk(c);
				return;
			}
			if((c=this.view.to(pt))>=0)
			{
				this.view.sl(c);
				return;
			}
			if(this.view.__n8e770fd2075663c032f69e28(pt,out r,out c))
			{
				C1DisplayColumn col = this.view.kt[c];
				if(col.FlagZ)
					this.view.sm(r,c);
			}
		}

		internal void ResetHit()
		{
			if(this.hitType!=ListBaseState.None) // moved out
			{
				this.view.BT(hitRect);
				hitType=ListBaseState.None;
			}
		}

	}
}
