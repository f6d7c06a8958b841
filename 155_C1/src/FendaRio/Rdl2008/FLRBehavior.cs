/*
 * Size strategies for report items: each Do returns the item's final size in document units and,
 * in most cases, writes that size onto the render object. Shared singleton instances cover the
 * default, image, rectangle, tablix and textbox cases. The default uses the declared width and
 * height; images with Clip sizing use the image's own size; rectangles read sizes already set as
 * absolute lengths. Tablix and textbox measure their content by temporarily adding the render
 * object to the document body, then removing it and clearing the measuring state in a finally
 * block even if measuring fails.
 */
using System.Drawing;
using C1.FenleVel;
using C1.FendaRio.Rdl2008.Scripting;
using System;

namespace C1.FendaRio.Rdl2008
{
	class FLRBehavior
	{
		protected FLRBehavior()
		{

		}
		public static readonly FLRBehavior Default = new FLRBehavior();
		public static readonly FLRImageBehavior Image = new FLRImageBehavior();
		public static readonly FLRRectangleBehavior Rectangle = new FLRRectangleBehavior();
		public static readonly FLRTablixBehavior Tablix = new FLRTablixBehavior();
		public static readonly FLRTextboxBehavior Textbox = new FLRTextboxBehavior();
		/// <summary>
		/// Both dimensions must be declared; they are converted with ToRU and made non-negative
		/// before being written back in document units.
		/// </summary>
		public virtual SizeD Do(ReportItem reportItem, RenderResult renderResult)
		{
			if (reportItem.Width == null || reportItem.Height == null)
			{
				throw new ShouldNeverBeHereException();
			}
			SizeD adjustedSz = new SizeD(System.Math.Abs(reportItem.ToRU(reportItem.Width)),
				System.Math.Abs(reportItem.ToRU(reportItem.Height)));
			renderResult.RenderObject.Width = new Unit(adjustedSz.Width, UnitTypeEnum.Document);
			renderResult.RenderObject.Height = new Unit(adjustedSz.Height, UnitTypeEnum.Document);
			return adjustedSz;
		}
	}

	class FLRImageBehavior : FLRBehavior
	{
		public override SizeD Do(ReportItem reportItem, RenderResult renderResult)
		{
			// Any sizing other than Clip keeps the declared size; Clip shows the image at its own
			// size, or zero size when there is no image.
			if (((Image)reportItem).Sizing != ImageSizing.Clip)
			{
				return base.Do(reportItem, renderResult);
			}
			C1.FenleVel.RenderImage ri = renderResult.RenderObject as RenderImage;
			SizeD bestImageSize;
			if (ri.Image == null)
			{
				bestImageSize = SizeD.Empty;
			}
			else
			{
				System.Drawing.SizeF imageSize = C1.FenleVel.GraphicsUtils.GetImageSize(ri.Image, C1.FenleVel.UnitTypeEnum.Document, 0f, 0f);
				bestImageSize = new SizeD(imageSize.Width, imageSize.Height);
			}
			ri.Width = new Unit(bestImageSize.Width, UnitTypeEnum.Document);
			ri.Height = new Unit(bestImageSize.Height, UnitTypeEnum.Document);
			return bestImageSize;
		}
	}

	class FLRRectangleBehavior : FLRBehavior
	{
		public override C1.FenleVel.SizeD Do(ReportItem reportItem, RenderResult renderResult)
		{
			// Only absolute lengths already set on the render object are accepted; anything else
			// throws.
			FenleVel.LengthAbs w = renderResult.RenderObject.Width.AsUnit as LengthAbs;
			FenleVel.LengthAbs h = renderResult.RenderObject.Height.AsUnit as LengthAbs;
			if (w == null || h == null)
			{
				throw new ShouldNeverBeHereException();
			}
			return new SizeD(w.Value, h.Value);
		}
	}

	class FLRTablixBehavior : FLRBehavior
	{
		public override SizeD Do(ReportItem reportItem, RenderResult renderResult)
		{
			SizeD size = new SizeD(0f, 0f);
			// Stays -1 if Add throws, so the finally block removes nothing it did not add.
			int cntbefore = -1;
			try
			{
				cntbefore = renderResult.RenderObject.Document.Body.Children.Add(renderResult.RenderObject);
				size = renderResult.RenderObject.InternalCalcSize(FenleVel.Unit.Auto, FenleVel.Unit.Auto);
				// Render tablixResult could not be resolved for now, 
				// so its children are not initialized yet.
				// Set their dimensions from ResolvedInfo
				if (renderResult.RenderObject.MainFragment.HasChildren == true)
				{
					// The children's measured sizes are copied onto their render objects so they
					// carry fixed dimensions after the temporary measuring is undone.
					foreach (C1.FenleVel.RenderFragment fragment in renderResult.RenderObject.MainFragment.Children)
					{
						FragmentResolvedInfo info = fragment.RenderObject.ResolvedInfo;
						fragment.RenderObject.Width = new Unit(info.Width, UnitTypeEnum.Document);
						fragment.RenderObject.Height = new Unit(info.Height, UnitTypeEnum.Document);
					}
				}
			}
			finally
			{
				if (cntbefore >= 0)
				{
					renderResult.RenderObject.Document.Body.Children.RemoveAt(cntbefore);
				}
				renderResult.RenderObject.ClearAfterCalcSize();
			}

			return size;
		}
	}

	class FLRTextboxBehavior : FLRBehavior
	{
		public override SizeD Do(ReportItem reportItem, RenderResult renderResult)
		{
			// With no vertical sizing flag the textbox keeps its declared size like any other
			// item.
			if (renderResult.VertSizing == SizingFlags.None)
			{
				return base.Do(reportItem, renderResult);
			}
			if (reportItem.Width == null || reportItem.Height == null)
			{
				throw new ShouldNeverBeHereException();
			}
			SizeD size;
			int cntbefore = -1;
			try
			{
				cntbefore = renderResult.RenderObject.Document.Body.Children.Add(renderResult.RenderObject);

				// Measured at the declared width with automatic height. Example with a declared
				// height of 1: content measuring 0.6 gives 0.6 under CanShrink and 1 under
				// CanGrow; content measuring 1.5 gives 1 under CanShrink and 1.5 under CanGrow.
				size = renderResult.RenderObject.InternalCalcSize((Unit)reportItem.Width, Unit.Auto);
				if (renderResult.VertSizing == SizingFlags.CanShrink)
				{
					size.Height = System.Math.Min(size.Height, reportItem.ToRU(reportItem.Height));
				}
				else if (renderResult.VertSizing == SizingFlags.CanGrow)
				{
					size.Height = System.Math.Max(size.Height, reportItem.ToRU(reportItem.Height));
				}

				renderResult.RenderObject.Width = new Unit(size.Width, UnitTypeEnum.Document);
				renderResult.RenderObject.Height = new Unit(size.Height, UnitTypeEnum.Document);
			}
			finally
			{
				if (cntbefore >= 0)
				{
					renderResult.RenderObject.Document.Body.Children.RemoveAt(cntbefore);
				}
				{
					renderResult.RenderObject.ClearAfterCalcSize();
				}
			}
			return size;
		}
	}

}
