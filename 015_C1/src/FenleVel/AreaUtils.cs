/*
 * Sizes an area fragment whose width or height is auto by laying out its children and taking the
 * furthest right and bottom edges they reach, plus the fragment's own offsets.
 * ResolveChildrenLayout sets IsChildrenProcessing while the children are laid out. During that
 * window CalcLength answers a request for an auto dimension only by raising AutoSizeRequested. The
 * loop checks that flag after each child and undoes that child's placement. If any child asked, a
 * second full pass runs once the parent's size is known.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
	internal static class AreaUtils
	{
		/// <summary>
		/// Outside children processing every request goes to BaseCalcLength. Inside it, an auto
		/// width (Width or ChildRight) or auto height (Height or ChildBottom) has no value yet, so
		/// the request only sets AutoSizeRequested.
		/// </summary>
		public static void CalcLength(RenderFragment rf, RefDim dim)
		{
			IAreaFragment baseRf = (IAreaFragment)rf;
			IAreaResolvedInfo frInfo = (IAreaResolvedInfo)rf.RenderObject.ResolvedInfo;

			if (frInfo.IsChildrenProcessing)
			{
				if (frInfo.AutoWidthResolved && (dim == RefDim.Width || dim == RefDim.ChildRight))
				{
					frInfo.AutoSizeRequested = true;
				}
				else
				{
					if (frInfo.AutoHeightResolved && (dim == RefDim.Height || dim == RefDim.ChildBottom))
					{
						frInfo.AutoSizeRequested = true;
					}
				}
			}
			else
			{
				baseRf.BaseCalcLength(dim);
			}
		}

		/// <summary>
		/// Base function which sits in RenderFragment.ResolveChildrenLayout
		/// </summary>
		public static void ResolveChildrenLayout(RenderFragment rf, LengthBase width, LengthBase height)
		{
			FragmentResolvedInfo frInfo = rf.RenderObject.ResolvedInfo;
			IAreaResolvedInfo baseFrInfo = (IAreaResolvedInfo)frInfo;
			IAreaFragment baseRf = (IAreaFragment)rf;

			baseFrInfo.AutoWidthResolved = width.IsAuto && !frInfo.HasDim(RefDim.Width);
			baseFrInfo.AutoHeightResolved = height.IsAuto && !frInfo.HasDim(RefDim.Height);

			if (!baseFrInfo.AutoWidthResolved && !baseFrInfo.AutoHeightResolved)
			{
				baseRf.BaseResolveChildrenLayout(width, height);
				return;
			}

			// With no children an auto dimension is just its offsets; for example, LeftOffset 2
			// and RightOffset 3 give a width of 5.
			if (!rf.HasChildren)
			{
				if (baseFrInfo.AutoWidthResolved)
					frInfo.Width = frInfo.LeftOffset + frInfo.RightOffset;
				else
					rf.ResolveLength(RefDim.Width, width);

				if (baseFrInfo.AutoHeightResolved)
					frInfo.Height = frInfo.TopOffset + frInfo.BottomOffset;
				else
					rf.ResolveLength(RefDim.Height, height);

				return;
			}

			List<RenderFragment> resolvedChildren = new List<RenderFragment>();
			double maxRelRight, maxRelBottom;
			// Set before any child is laid out so CalcLength can catch requests for this size; the
			// finally block clears it even if layout throws.
			baseFrInfo.IsChildrenProcessing = true;
			try
			{
				if (baseFrInfo.AutoWidthResolved)
					frInfo.Width = 0;
				else
					rf.ResolveLength(RefDim.Width, width);

				if (baseFrInfo.AutoHeightResolved)
					frInfo.Height = 0;
				else
					rf.ResolveLength(RefDim.Height, height);

				frInfo.CurPoint.X = 0;
				frInfo.CurPoint.Y = 0;
				frInfo.MaxHeight = 0;
				maxRelRight = 0;
				maxRelBottom = 0;
				double maxRight = 0;
				double maxBottom = 0;
				bool first = true;

				foreach (RenderFragment childRf in rf.Children)
				{
					FragmentResolvedInfo childFrInfo = childRf.RenderObject.ResolvedInfo;
					// The cursor and MaxHeight are saved so that a child which requested the
					// parent size can be undone as if it had not been placed.
					double curX = frInfo.CurPoint.X;
					double curY = frInfo.CurPoint.Y;
					double maxHeight = frInfo.MaxHeight;

					childRf.ResolveLayout();

					if (baseFrInfo.AutoSizeRequested)
					{
						//hack to resolve nested cyclic dimensions:
						//  child fragment may request a size of the parent fragment,
						//  so we need to render the fragment until the size is stabilized.
						baseFrInfo.AutoSizeRequested = false;
						// The requesting child's own size is kept as a fallback for when no child
						// can be measured normally.
						maxRight = Math.Max(maxRight, childFrInfo.Width);
						maxBottom = Math.Max(maxBottom, childFrInfo.Height);

						frInfo.CurPoint.X = curX;
						frInfo.CurPoint.Y = curY;
						frInfo.MaxHeight = maxHeight;

						//reset layout for all already resolved children
						resolvedChildren.Add(childRf);
						// resolvedChildren holds only the children that requested the parent size,
						// including this one.
						foreach (RenderFragment rf2 in resolvedChildren)
						{
							rf2.RenderObject.ResetLayoutDimensions();
						}
						continue;
					}

					maxRelRight = Math.Max(maxRelRight, childFrInfo.RelRight);
					maxRelBottom = Math.Max(maxRelBottom, childFrInfo.RelBottom);
					first = false;
				}

				// first is still true when every child requested the parent size, so no RelRight
				// or RelBottom was gathered. In that case the children's own sizes are used,
				// unless either is zero, which is reported as a cyclic reference.
				if (first)
				{
					if (rf.FC.EQ(maxBottom, 0) || rf.FC.EQ(maxRight, 0))
					{
						rf.Document.AddWarning(GenerateErrorEnum.CyclicReference, rf, Strings.RenderArea.Errors.CantResolveAutoDimension);
					}
					else
					{
						maxRelRight = maxRight;
						maxRelBottom = maxBottom;
					}
				}
				if (baseFrInfo.AutoWidthResolved)
				{
					// For example, a widest child edge RelRight of 50 with offsets 2 and 3 gives a
					// width of 55.
					frInfo.Width = maxRelRight + frInfo.LeftOffset + frInfo.RightOffset;
				}
				if (baseFrInfo.AutoHeightResolved)
				{
					frInfo.Height = maxRelBottom + frInfo.TopOffset + frInfo.BottomOffset;
				}
			}
			finally
			{
				baseFrInfo.IsChildrenProcessing = false;
			}

			//One more pass to resolve nested cyclic dimensions:
			//  if some children fragment depended on our fragment dimensions,
			//  rerender the fragment to ensure it will receive exact size
			if (resolvedChildren.Count > 0)
			{
				// This pass runs with IsChildrenProcessing cleared and the auto sizes already set,
				// so children's requests reach BaseCalcLength and get a real value.
				foreach (RenderFragment rf2 in rf.Children)
				{
					rf2.RenderObject.ResetLayoutDimensions();
				}
				frInfo.CurPoint.X = 0;
				frInfo.CurPoint.Y = 0;
				frInfo.MaxHeight = 0;
				maxRelRight = 0;
				maxRelBottom = 0;

				foreach (RenderFragment childRf in rf.Children)
				{
					childRf.ResolveLayout();

					maxRelRight = Math.Max(maxRelRight, childRf.RenderObject.ResolvedInfo.RelRight);
					maxRelBottom = Math.Max(maxRelBottom, childRf.RenderObject.ResolvedInfo.RelBottom);
				}
				if (baseFrInfo.AutoWidthResolved)
				{
					frInfo.Width = maxRelRight + frInfo.LeftOffset + frInfo.RightOffset;
				}
				if (baseFrInfo.AutoHeightResolved)
				{
					frInfo.Height = maxRelBottom + frInfo.TopOffset + frInfo.BottomOffset;
				}
			}
		}
	}
}
