/*
 * Measures, draws and page-splits text fragments. Most methods build a temporary TextLayoutBase
 * from the fragment, prepare it with a width and/or height, then read back the content size, the
 * filled lines or the filled length. The measuring methods first call ResolveLayoutProperties,
 * which caches the lines direction, tab positions and indent on the fragment. Flags on the render
 * object's TextResolvedValues stop these values from being computed again. The two flexibility
 * tests decide whether border offsets are added to measured sizes. They also decide whether a
 * split moves a character range between fragments or calls the fragment's own split. Split results
 * pass from TrySplitVertically/TrySplitHorizontally to ApplySplitVertical/ApplySplitHorizontal
 * through the shared TextSplitParams.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;

internal static class FragmentLayout2
{
   private const int SizeTolerance = 6;

   #region Calculation layout functions

   /// <summary>
   /// Returns true only for non-empty text whose effective angle is zero and whose height is auto
   /// or whose vertical alignment is Auto or Justify. The effective angle is the style angle passed
   /// through RotateAngle with the VerticalText flag. When true, measured heights leave out the top
   /// and bottom border offsets, and ApplySplitVertical moves text instead of calling
   /// SplitVertical.
   /// </summary>
   public static bool IsVerticallyFlexible(RenderFragment fragment)
   {
      TextFragmentBase textFragment = (fragment as TextFragmentBase);
      if (textFragment.TextLength != 0 && TextLayoutBase.IsZeroAngle(TextLayoutBase.RotateAngle(fragment.RenderObject.Style.GetTextAngle(fragment), textFragment.VerticalText)))
         return (fragment.RenderObject.Height.IsAuto) || (fragment.RenderObject.Style.GetTextAlignVert(fragment) == AlignVertEnum.Auto ||
                                       fragment.RenderObject.Style.GetTextAlignVert(fragment) == AlignVertEnum.Justify);
      return false;
   }

   /// <summary>
   /// Counterpart of IsVerticallyFlexible for text whose effective angle passes IsRightAngle. It
   /// returns true for non-empty text whose width is auto or whose vertical alignment is Auto or
   /// Justify. The result decides whether horizontal border offsets are added and how
   /// ApplySplitHorizontal splits.
   /// </summary>
   public static bool IsHorizontallyFlexible(RenderFragment fragment)
   {
      TextFragmentBase textFragment = fragment as TextFragmentBase;
      if (textFragment.TextLength != 0 && TextLayoutBase.IsRightAngle(TextLayoutBase.RotateAngle(fragment.RenderObject.Style.GetTextAngle(fragment), textFragment.VerticalText)))
         return (fragment.RenderObject.Width.IsAuto) || (fragment.RenderObject.Style.GetTextAlignVert(fragment) == AlignVertEnum.Auto ||
                                       fragment.RenderObject.Style.GetTextAlignVert(fragment) == AlignVertEnum.Justify);
      return false;
   }

   /// <summary>
   /// Each value is computed once per render object, because the resolved flags sit on the object's
   /// shared TextResolvedValues while the values are stored on this fragment. A fragment created
   /// later gets these values only by copying, which both ApplySplit methods do.
   /// </summary>
   public static void ResolveLayoutProperties(RenderFragment fragment)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      TextResolvedValues resolved = (TextResolvedValues)fragment.RenderObject.ResolvedValues;
      if (!resolved.IsLinesDirectionResolved)
      {
         textFragment.LinesDirectionHorizontal = IsLinesDirectionHorizontal(fragment);
         resolved.IsLinesDirectionResolved = true;
      }
      if (!resolved.IsTabPositionsResolved)
      {
         textFragment.TabPositions = GetTabPositions(fragment);
         resolved.IsTabPositionsResolved = true;
      }
      if (!resolved.IsTextIndentResolved)
      {
         textFragment.TextIndent = GetTextIndent(fragment);
         resolved.IsTextIndentResolved = true;
      }
   }

   /// <summary>
   /// Resolves the style's text indent against the width reference dimension; the out area is
   /// discarded.
   /// </summary>
   public static double GetTextIndent(RenderFragment fragment)
   {
      PageAreaBase area;
      double indent;
      fragment.CalcLength(RefDim.Width, fragment.RenderObject.Style.GetTextIndent(fragment), true, out area, out indent);
      return indent;
   }

   /// <summary>
   /// Converts each tab stop position to a length against the width reference dimension. Returns
   /// null when the object has no tab list, and an empty array when the list is empty.
   /// </summary>
   public static double[] GetTabPositions(RenderFragment fragment)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      TextObjectBase textObject = (TextObjectBase)fragment.RenderObject;
      if (textObject.TabPositions == null)
         return null;
      double[] positions = new double[textObject.TabPositions.Count];
      PageAreaBase area;
      for (int i = 0; i < textObject.TabPositions.Count; ++i)
         fragment.CalcLength(RefDim.Width, textObject.TabPositions[i].Position.AsUnit, true, out area, out positions[i]);
      return positions;
   }

   /// <summary>
   /// Decides whether lines run horizontally. An effective angle of exactly 0 or 180 gives true,
   /// and 90 or 270 gives false. Otherwise, with both sizes auto, the larger of cos and sin wins:
   /// at 30 degrees, cos 0.87 &gt; sin 0.5 gives true. With only the width auto the result is
   /// false; with only the height auto it is true.
   /// </summary>
   public static bool IsLineDominantHorizontal(float angle, bool vertical, bool autoWidth, double width, bool autoHeight, double height)
   {
      // RotateAngle applies the vertical-text adjustment before normalizing, so every check below
      // sees the effective angle.
      double normalized = Utils.NormalizeAngle(TextLayoutBase.RotateAngle(angle, vertical));
      if (TextLayoutBase.Comparer.EQ(normalized, 0) || TextLayoutBase.Comparer.EQ(normalized, 180))
         return true;
      if (TextLayoutBase.Comparer.EQ(normalized, 90) || TextLayoutBase.Comparer.EQ(normalized, 270))
         return false;

      double radians = normalized * Math.PI / 180.0;
      if (autoWidth && autoHeight)
         return Math.Abs(Math.Cos(radians)) > Math.Abs(Math.Sin(radians));
      if (autoWidth && !autoHeight)
         return false;
      if (autoHeight)
         return true;
      // With both sizes fixed, the line length that crosses the width (width/cos) is compared with
      // the one that crosses the height (height/sin), and the shorter decides. Example: width 100,
      // height 100 at 30 degrees gives 115.5 against 200, so true.
      return Math.Abs(width / Math.Cos(radians)) < Math.Abs(height / Math.Sin(radians));
   }

   /// <summary>
   /// Prepares the inputs for IsLineDominantHorizontal. A width or height already resolved counts
   /// as fixed and keeps its value. An unresolved one takes the Auto flag of its design size and a
   /// size of 0.
   /// </summary>
   public static bool IsLinesDirectionHorizontal(RenderFragment fragment)
   {
      bool autoWidth;
      double width;
      if (fragment.RenderObject.ResolvedValues.HasDim(RefDim.Width))
      {
         autoWidth = false;
         width = fragment.RenderObject.ResolvedValues.Width;
      }
      else
      {
         autoWidth = fragment.RenderObject.DesignWidth.IsAuto;
         width = 0;
      }
      bool autoHeight;
      double height;
      if (fragment.RenderObject.ResolvedValues.HasDim(RefDim.Height))
      {
         autoHeight = false;
         height = fragment.RenderObject.ResolvedValues.Height;
      }
      else
      {
         autoHeight = fragment.RenderObject.DesignHeight.IsAuto;
         height = 0;
      }
      TextFragmentBase textFragment = fragment as TextFragmentBase;
      return IsLineDominantHorizontal(fragment.RenderObject.Style.GetTextAngle(fragment), textFragment.VerticalText, autoWidth, width, autoHeight, height);
   }

   /// <summary>
   /// Prepares a layout at the given width, passing 0 as the height, and returns its content
   /// height. The top and bottom border offsets are added unless the fragment is vertically
   /// flexible. Returns 0 when the object has no text.
   /// </summary>
   public static double MeasureTextHeight(RenderFragment fragment, double width)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      if ((fragment.RenderObject as TextObjectBase).HasText)
      {
         ResolveLayoutProperties(fragment);
         using (TextLayoutBase layout = textFragment.CreateTextLayout(false))
         {
            layout.PrepareDocument(fragment.Document, width, 0, false, true);
            return IsVerticallyFlexible(fragment) ? layout.ContentHeight : layout.ContentHeight + (fragment.BorderOffsets.Top + fragment.BorderOffsets.Bottom);
         }
      }
      return 0;
   }

   /// <summary>
   /// Mirror of MeasureTextHeight: passes 0 as the width and the given height, returns the content
   /// width, and adds the left and right border offsets unless the fragment is horizontally
   /// flexible.
   /// </summary>
   public static double MeasureTextWidth(RenderFragment fragment, double height)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      if ((fragment.RenderObject as TextObjectBase).HasText)
      {
         ResolveLayoutProperties(fragment);
         using (TextLayoutBase layout = textFragment.CreateTextLayout(false))
         {
            layout.PrepareDocument(fragment.Document, 0, height, true, false);
            return IsHorizontallyFlexible(fragment) ? layout.ContentWidth : layout.ContentWidth + (fragment.BorderOffsets.Left + fragment.BorderOffsets.Right);
         }
      }
      return 0;
   }

   /// <summary>
   /// Prepares a layout with 0 for both sizes and both flags set, then writes the content width and
   /// height into the ref arguments. Vertical offsets are added unless the fragment is vertically
   /// flexible, and horizontal ones unless it is horizontally flexible. Both sizes become 0 when
   /// there is no text.
   /// </summary>
   public static void GetTextOffsets(RenderFragment fragment, ref double width, ref double height)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      if ((fragment.RenderObject as TextObjectBase).HasText)
      {
         ResolveLayoutProperties(fragment);
         using (TextLayoutBase layout = textFragment.CreateTextLayout(false))
         {
            layout.PrepareDocument(fragment.Document, 0, 0, true, true);
            width = layout.ContentWidth;
            height = layout.ContentHeight;
            if (!IsVerticallyFlexible(fragment))
               height += (fragment.BorderOffsets.Top + fragment.BorderOffsets.Bottom);
            if (!IsHorizontallyFlexible(fragment))
               width += (fragment.BorderOffsets.Left + fragment.BorderOffsets.Right);
         }
      }
      else
         width = height = 0;
   }

   #endregion

   #region Render Processing

   /// <summary>
   /// Draws the text into bounds on a Graphics. The content size (layout size minus borders) and
   /// the target bounds are both converted to 96-dpi pixels. If they differ by more than 6 pixels
   /// in either direction, the text is laid out again at the bounds size converted back to document
   /// units. Otherwise the content size is kept, so small rounding differences do not change line
   /// breaking.
   /// </summary>
   public static void RenderTextFragment(RenderFragment fragment, System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRect, System.Drawing.Rectangle bounds, bool option)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      const int tolerance = 6;
      int contentWidth = Utils.Round(Utils.ConvertUnits(fragment.LayoutWidth - fragment.BorderOffsets.Left - fragment.BorderOffsets.Right, fragment.Document.ResolvedUnit, UnitTypeEnum.Pixel, fragment.Document.CreationDpi, 96f));
      int contentHeight = Utils.Round(Utils.ConvertUnits(fragment.LayoutHeight - fragment.BorderOffsets.Top - fragment.BorderOffsets.Bottom, fragment.Document.ResolvedUnit, UnitTypeEnum.Pixel, fragment.Document.CreationDpi, 96f));
      int targetWidth = Utils.Round(Utils.ConvertUnits(bounds.Width, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, graphics.DpiX, 96f));
      int targetHeight = Utils.Round(Utils.ConvertUnits(bounds.Height, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, graphics.DpiY, 96f));
      double width, height;
      // Example: a content width of 200 px against a bounds width of 204 px stays within tolerance
      // and keeps the layout size. Bounds of 210 px cause a new layout at the bounds size.
      if (Math.Abs(contentWidth - targetWidth) > tolerance || Math.Abs(contentHeight - targetHeight) > tolerance)
      {
         width = Utils.ConvertUnits(bounds.Size.Width, UnitTypeEnum.Pixel, fragment.Document.ResolvedUnit, graphics.DpiX, fragment.Document.CreationDpi);
         height = Utils.ConvertUnits(bounds.Size.Height, UnitTypeEnum.Pixel, fragment.Document.ResolvedUnit, graphics.DpiY, fragment.Document.CreationDpi);
      }
      else
      {
         width = fragment.LayoutWidth - fragment.BorderOffsets.Left - fragment.BorderOffsets.Right;
         height = fragment.LayoutHeight - fragment.BorderOffsets.Top - fragment.BorderOffsets.Bottom;
      }

      using (TextLayoutBase layout = textFragment.CreateTextLayout(true))
      {
         layout.PrepareDocument(fragment.Document, width, height, false, false);
         layout.Draw(graphics, bounds.X, bounds.Y, clipRect, option);
      }

   }

   /// <summary>
   /// Same logic as RenderTextFragment, but it draws through a GdiDc and takes its dpi from that
   /// device context; any change to one method should be made to the other too.
   /// </summary>
   public static void RenderTextFragmentGdi(RenderFragment fragment, C1.FenleVel.GraphicsUtils.GdiDc dc, System.Drawing.Rectangle clipRect, System.Drawing.Rectangle bounds, bool option)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      const int tolerance = 6;
      int contentWidth = Utils.Round(Utils.ConvertUnits(fragment.LayoutWidth - fragment.BorderOffsets.Left - fragment.BorderOffsets.Right, fragment.Document.ResolvedUnit, UnitTypeEnum.Pixel, fragment.Document.CreationDpi, 96f));
      int contentHeight = Utils.Round(Utils.ConvertUnits(fragment.LayoutHeight - fragment.BorderOffsets.Top - fragment.BorderOffsets.Bottom, fragment.Document.ResolvedUnit, UnitTypeEnum.Pixel, fragment.Document.CreationDpi, 96f));
      int targetWidth = Utils.Round(Utils.ConvertUnits(bounds.Width, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, dc.DpiX, 96f));
      int targetHeight = Utils.Round(Utils.ConvertUnits(bounds.Height, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, dc.DpiY, 96f));
      double width, height;
      if (Math.Abs(contentWidth - targetWidth) > tolerance || Math.Abs(contentHeight - targetHeight) > tolerance)
      {
         width = Utils.ConvertUnits(bounds.Size.Width, UnitTypeEnum.Pixel, fragment.Document.ResolvedUnit, dc.DpiX, fragment.Document.CreationDpi);
         height = Utils.ConvertUnits(bounds.Size.Height, UnitTypeEnum.Pixel, fragment.Document.ResolvedUnit, dc.DpiY, fragment.Document.CreationDpi);
      }
      else
      {
         width = fragment.LayoutWidth - fragment.BorderOffsets.Left - fragment.BorderOffsets.Right;
         height = fragment.LayoutHeight - fragment.BorderOffsets.Top - fragment.BorderOffsets.Bottom;
      }

      using (TextLayoutBase layout = textFragment.CreateTextLayout(true))
      {
         layout.PrepareDocument(fragment.Document, width, height, false, false);
         layout.Draw(dc, bounds.X, bounds.Y, clipRect, option);
      }

   }

   #endregion

   #region Split processing

   /// <summary>
   /// Tests a vertical split by laying out the text with the non-split content size as the width
   /// and the proposed split position as the height. If no line is filled, the split is rejected.
   /// With a minimum orphan count N, fewer than N filled lines also rejects the split. If fewer
   /// than N lines would go to the next part, the split moves back so the last N lines go there,
   /// provided at least N lines stay before them.
   /// </summary>
   public static bool TrySplitVertically(RenderFragment fragment, SplitParams splitParams)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      TextSplitParams textParams = (TextSplitParams)splitParams;
      using (TextLayoutBase layout = textFragment.CreateTextLayout(false))
      {
         layout.PrepareDocument(fragment.Document, splitParams.NonSplitDimensionContentSize, splitParams.ContentRealSplitPos, false, false);
         // No line fits above the proposed position, so the caller gets false and must not split
         // here.
         if (layout.FilledLineCount == 0)
            return false;
         int minLines = fragment.RenderObject.Style.GetMinOrphanLines(fragment);
         if (minLines != 0)
         {
            if (layout.FilledLineCount < minLines)
               return false;
            // Example: 10 lines, 8 of them filled, N = 3. Only 2 lines would follow, so the split
            // moves to the end of line index 6 (10 - 3 - 1), leaving 7 lines here and 3 for the
            // next part. With 5 lines and N = 3, 5 - 3 < 3, so the split fails.
            if (layout.LineCollection.Count - layout.FilledLineCount < minLines)
            {
               if (layout.LineCollection.Count - minLines < minLines)
                  return false;
               TextLayoutBase.LayoutLine line = layout.LineCollection[layout.LineCollection.Count - minLines - 1];
               PointD corner1, corner2, corner3, corner4;
               layout.GetLineCorners(layout.LineCollection.Count - minLines - 1, out corner1, out corner2, out corner3, out corner4);
               // The new split position comes from the third corner of the last kept line, and
               // SplitLength ends right after that line's characters.
               splitParams.ContentRealSplitPos = corner3.Y;
               textParams.AllTextFits = false;
               textParams.SplitLength = line.Start + line.Length;
               textParams.SplitAtLineBreak = line.HasLineBreak;
               return true;
            }
         }
         // AllTextFits takes the layout's AutoSize value. When it is false, the last filled line
         // records whether the cut falls at a line break, and the split position shrinks to the
         // actual content height.
         textParams.AllTextFits = layout.AutoSize;
         textParams.SplitLength = layout.FilledLength;
         if (!textParams.AllTextFits)
         {
            textParams.SplitAtLineBreak = layout.LineCollection[layout.FilledLineCount - 1].HasLineBreak;
            splitParams.ContentRealSplitPos = layout.ContentHeight;
         }
         return true;
      }
   }

   /// <summary>
   /// Mirror of TrySplitVertically along the width. The split position is passed as the width and
   /// the non-split size as the height. The adjusted position uses corner X and ContentWidth, and
   /// the orphan rules are the same.
   /// </summary>
   public static bool TrySplitHorizontally(RenderFragment fragment, SplitParams splitParams)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      TextSplitParams textParams = (TextSplitParams)splitParams;
      using (TextLayoutBase layout = textFragment.CreateTextLayout(false))
      {
         layout.PrepareDocument(fragment.Document, splitParams.ContentRealSplitPos, splitParams.NonSplitDimensionContentSize, false, false);
         if (layout.FilledLineCount == 0)
            return false;
         int minLines = fragment.RenderObject.Style.GetMinOrphanLines(fragment);
         if (minLines != 0)
         {
            if (layout.FilledLineCount < minLines)
               return false;
            if (layout.LineCollection.Count - layout.FilledLineCount < minLines)
            {
               if (layout.LineCollection.Count - minLines < minLines)
                  return false;
               TextLayoutBase.LayoutLine line = layout.LineCollection[layout.LineCollection.Count - minLines - 1];
               PointD corner1, corner2, corner3, corner4;
               layout.GetLineCorners(layout.LineCollection.Count - minLines - 1, out corner1, out corner2, out corner3, out corner4);
               splitParams.ContentRealSplitPos = corner3.X;
               textParams.AllTextFits = false;
               textParams.SplitLength = line.Start + line.Length;
               textParams.SplitAtLineBreak = line.HasLineBreak;
               return true;
            }
         }
         textParams.AllTextFits = layout.AutoSize;
         textParams.SplitLength = layout.FilledLength;
         if (!textParams.AllTextFits)
         {
            textParams.SplitAtLineBreak = layout.LineCollection[layout.FilledLineCount - 1].HasLineBreak;
            splitParams.ContentRealSplitPos = layout.ContentWidth;
         }
         return true;
      }

   }

   /// <summary>
   /// Makes newFragment the part before a horizontal split and leaves the remainder in fragment.
   /// Example for a flexible fragment: TextStart 40, SplitLength 120, not all text fitting.
   /// newFragment gets start 40 and length 120, and fragment gets start 160 and length -1 plus the
   /// AfterLineBreak flag.
   /// </summary>
   public static void ApplySplitHorizontal(RenderFragment fragment, RenderFragment newFragment, SplitParams splitParams)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      TextFragmentBase newTextFragment = (TextFragmentBase)newFragment;
      // An empty tab array is stored as null on the new fragment. A non-empty one is assigned by
      // reference, so both fragments share the same array.
      if (textFragment.TabPositions == null || textFragment.TabPositions.Length == 0)
         newTextFragment.TabPositions = null;
      else
         newTextFragment.TabPositions = textFragment.TabPositions;
      newTextFragment.TextIndent = textFragment.TextIndent;
      newTextFragment.LinesDirectionHorizontal = textFragment.LinesDirectionHorizontal;
      // A non-flexible fragment uses its own SplitHorizontal, after which the new fragment takes
      // fragment's resulting text range. A flexible one moves a character range using the
      // TextSplitParams filled by TrySplitHorizontally.
      if (!IsHorizontallyFlexible(fragment))
      {
         textFragment.SplitHorizontal(newFragment, splitParams);
         newTextFragment.TextStart = textFragment.TextStart;
         newTextFragment.TextLength = textFragment.TextLength;
      }
      else
      {
         TextSplitParams textParams = (TextSplitParams)splitParams;
         newTextFragment.TextStart = textFragment.TextStart;
         newTextFragment.TextLength = textParams.AllTextFits ? -1 : textParams.SplitLength;
         textFragment.TextStart += textParams.SplitLength;
         textFragment.TextLength = textParams.AllTextFits ? 0 : -1;
         textFragment.AfterLineBreak = textParams.SplitAtLineBreak;
      }
   }

   /// <summary>
   /// Vertical counterpart of ApplySplitHorizontal. IsVerticallyFlexible chooses between calling
   /// SplitVertical and moving the character range. The copying of tabs, indent and lines
   /// direction, and the start/length arithmetic, are the same.
   /// </summary>
   public static void ApplySplitVertical(RenderFragment fragment, RenderFragment newFragment, SplitParams splitParams)
   {
      TextFragmentBase textFragment = (TextFragmentBase)fragment;
      TextFragmentBase newTextFragment = (TextFragmentBase)newFragment;
      if (textFragment.TabPositions == null || textFragment.TabPositions.Length == 0)
         newTextFragment.TabPositions = null;
      else
         newTextFragment.TabPositions = textFragment.TabPositions;
      newTextFragment.TextIndent = textFragment.TextIndent;
      newTextFragment.LinesDirectionHorizontal = textFragment.LinesDirectionHorizontal;
      if (!IsVerticallyFlexible(fragment))
      {
         textFragment.SplitVertical(newFragment, splitParams);
         newTextFragment.TextStart = textFragment.TextStart;
         newTextFragment.TextLength = textFragment.TextLength;
      }
      else
      {
         TextSplitParams textParams = (TextSplitParams)splitParams;
         newTextFragment.TextStart = textFragment.TextStart;
         newTextFragment.TextLength = textParams.AllTextFits ? -1 : textParams.SplitLength;
         textFragment.TextStart += textParams.SplitLength;
         textFragment.TextLength = textParams.AllTextFits ? 0 : -1;
         textFragment.AfterLineBreak = textParams.SplitAtLineBreak;
      }
   }

   #endregion
}
