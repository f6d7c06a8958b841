/*
 * Sizes a layout fragment whose width or height is "auto" from the far edges of its children, plus
 * its own offsets. ResolveAutoSize lays out each child once with the auto dimensions set to 0 and
 * a processing flag raised. While that flag is up, a child asking for the parent's auto dimension
 * goes through RequestAutoSize, which only marks the request. That child's layout is then rolled
 * back and set aside. Once the size is known from the other children, every child is reset and
 * laid out again; RequestAutoSize then calls SetDimension directly.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.Localization;

internal static class AutoSizeHelper
{
	/// <summary>
	/// Only flags the request during the children pass, and only for a dimension the parent is
	/// auto-sizing; ChildRight counts as width and ChildBottom as height. Requests for any other
	/// dimension are ignored during the pass.
	/// </summary>
	public static void RequestAutoSize(RenderFragment frag, RefDim from)
	{
		FragmentLayout layout = (FragmentLayout)frag;
		FragmentResolvedInfo self = frag.RenderObject.InternalResolvedInfo;
		AutoSizeState iSelf = (AutoSizeState)self;
		if (iSelf.IsChildrenProcessing)
		{
			if (((iSelf.AutoWidthResolved) && (from == RefDim.Width || from == RefDim.ChildRight)) || ((iSelf.AutoHeightResolved) && (from == RefDim.Height || from == RefDim.ChildBottom)))
			{
				iSelf.AutoSizeRequested = true;
			}
		}
		else
		{
			layout.SetDimension(from);
		}
	}

	public static void ResolveAutoSize(RenderFragment self, LengthBase width, LengthBase height)
	{
		FragmentResolvedInfo myResolver = self.RenderObject.InternalResolvedInfo;
		AutoSizeState iSelf = (AutoSizeState)myResolver;
		FragmentLayout layout = (FragmentLayout)self;
		// A dimension is auto-sized only when its length is auto and no value has been resolved
		// for it yet.
		iSelf.AutoWidthResolved = width.IsAuto && !myResolver.HasDim(RefDim.Width);
		iSelf.AutoHeightResolved = height.IsAuto && !myResolver.HasDim(RefDim.Height);
		if (!iSelf.AutoWidthResolved && !iSelf.AutoHeightResolved)
		{
			layout.SetLengths(width, height);
			return;
		}
		// With no children, an auto dimension is just the sum of its offsets; for example,
		// LeftOffset 2 plus RightOffset 3 gives Width 5.
		if (!self.HasChildren)
		{
			if (iSelf.AutoWidthResolved)
				myResolver.Width = myResolver.LeftOffset + myResolver.RightOffset;
			else
				self.ResolveLength(RefDim.Width, width);
			if (iSelf.AutoHeightResolved)
				myResolver.Height = myResolver.TopOffset + myResolver.BottomOffset;
			else
				self.ResolveLength(RefDim.Height, height);
			return;
		}
		List<RenderFragment> autoSizedBoxes = new List<RenderFragment>();
		double maxBoxRight, maxBoxBottom;
		iSelf.IsChildrenProcessing = true;
		try
		{
			// Auto dimensions stay 0 while the children are measured, because their final value
			// comes from the children's extents.
			if (iSelf.AutoWidthResolved)
				myResolver.Width = 0;
			else
				self.ResolveLength(RefDim.Width, width);
			if (iSelf.AutoHeightResolved)
				myResolver.Height = 0;
			else
				self.ResolveLength(RefDim.Height, height);
			myResolver.CurPoint.X = 0;
			myResolver.CurPoint.Y = 0;
			myResolver.MaxHeight = 0;
			maxBoxRight = 0;
			maxBoxBottom = 0;
			double maxWidth = 0;
			double maxHeight = 0;
			bool hasBoxes = false;
			bool fireProgress = self.RenderObject.FireProgressEvent;
			for (int i = 0; i < self.Children.Count; i++)
			{
				// Progress is reported at children 0, 100, 200 and so on.
				if (fireProgress && i%100 == 0)
				{
					self.Document.OnLongOperation(self.Document.GeneratingComplete, false);
				}
				RenderFragment curFrag = self.Children[i];
				FragmentResolvedInfo frag = curFrag.RenderObject.InternalResolvedInfo;
				// The cursor and line height are saved so that a child asking for the parent's
				// auto size can be rolled back. The next child is then placed where the
				// rolled-back one started.
				double curX = myResolver.CurPoint.X,
					   curY = myResolver.CurPoint.Y,
					   curLinesSpanPx = myResolver.MaxHeight;
				curFrag.ResolveLayout();
				if (iSelf.AutoSizeRequested)
				{
					iSelf.AutoSizeRequested = false;
					// reset & resolve auto sized fragments
					maxWidth = Math.Max(maxWidth, frag.Width);
					maxHeight = Math.Max(maxHeight, frag.Height);
					myResolver.CurPoint.X = curX;
					myResolver.CurPoint.Y = curY;
					myResolver.MaxHeight = curLinesSpanPx;
					autoSizedBoxes.Add(curFrag);
					// Every child deferred so far is reset, not only the current one.
					foreach (RenderFragment child in autoSizedBoxes)
					{
						child.RenderObject.ResetLayoutDimensions();
					}
					continue;
				}
				// The largest far edges give the content extent; for example, children ending at
				// 10 and 40 give 40.
				maxBoxRight = Math.Max(maxBoxRight, frag.RelRight);
				maxBoxBottom = Math.Max(maxBoxBottom, frag.RelBottom);
				hasBoxes = true;
			}
			// When every child was deferred there are no extents. The deferred children's largest
			// sizes are used instead, or a cyclic-reference warning is added and the extents stay
			// 0.
			if (!hasBoxes)
			{
				if ((self.FC.EQ(maxHeight, 0)) || (self.FC.EQ(maxWidth, 0)))
				{
					self.Document.AddWarning(GenerateErrorEnum.CyclicReference, self, Strings.RenderArea.Errors.CantResolveAutoDimension);
				}
				else
				{
					maxBoxRight = maxWidth;
					maxBoxBottom = maxHeight;
				}
			}
			if (iSelf.AutoWidthResolved)
				myResolver.Width = maxBoxRight + myResolver.LeftOffset + myResolver.RightOffset;
			if (iSelf.AutoHeightResolved)
				myResolver.Height = maxBoxBottom + myResolver.TopOffset + myResolver.BottomOffset;
		}
		finally
		{
			// The flag is cleared even on an exception, so later requests fall through to
			// SetDimension.
			iSelf.IsChildrenProcessing = false;
		}
		// With the auto dimensions now known, all children are reset and laid out again. Because
		// the flag is off, their requests resolve at once, and the extents and auto dimensions are
		// recomputed.
		if (autoSizedBoxes.Count > 0)
		{
			// last phase of AutoSize resolve
			foreach (RenderFragment child in self.Children)
			{
				child.RenderObject.ResetLayoutDimensions();
			}
			myResolver.CurPoint.X = 0;
			myResolver.CurPoint.Y = 0;
			myResolver.MaxHeight = 0;
			maxBoxRight = 0;
			maxBoxBottom = 0;
			foreach (RenderFragment child in self.Children)
			{
				child.ResolveLayout();
				maxBoxRight = Math.Max(maxBoxRight, child.RenderObject.InternalResolvedInfo.RelRight);
				maxBoxBottom = Math.Max(maxBoxBottom, child.RenderObject.InternalResolvedInfo.RelBottom);
			}
			if (iSelf.AutoWidthResolved)
				myResolver.Width = maxBoxRight + myResolver.LeftOffset + myResolver.RightOffset;
			if (iSelf.AutoHeightResolved)
				myResolver.Height = maxBoxBottom + myResolver.TopOffset + myResolver.BottomOffset;
		}
	}
}
