/*
 * Sets the height of a rendered report item that sits in a tablix row, using one shared, stateless
 * strategy object for each kind of item. A caller picks Default, Image, Rectangle, Tablix or
 * Textbox and calls Do with the item, its render result and the row height. Each variant decides
 * whether and how that height replaces the render object's Height. A null row height leaves the
 * height unchanged in every variant.
 */
using C1.FenleVel;

namespace C1.FendaRio.Rdl2008
{
	internal class TablixBehavior
	{
		/// <summary>
		/// Protected, so callers use the shared instances below rather than creating new base
		/// objects.
		/// </summary>
		protected TablixBehavior()
		{
		}

		////////////////////////////////////////////////////////////////////////
		// Singletons
		////////////////////////////////////////////////////////////////////////
		public static readonly TablixBehavior					Default = new TablixBehavior();
		/// <summary>
		/// Each subclass has one shared instance; the subclasses hold no fields, so sharing them is
		/// harmless.
		/// </summary>
		public static readonly TablixImageBehavior				Image = new TablixImageBehavior();
		public static readonly TablixRectangleBehavior			Rectangle = new TablixRectangleBehavior();
		public static readonly TablixTablixBehavior			    Tablix = new TablixTablixBehavior();
		public static readonly TablixTextboxBehavior		    Textbox = new TablixTextboxBehavior();

		////////////////////////////////////////////////////////////////////////
		// Methods
		////////////////////////////////////////////////////////////////////////

		public virtual void Do(ReportItem reportItem, RenderResult renderResult, ReportSize rowHeight)
		{
			// With no row height, the render object keeps whatever height it already had.
			if (rowHeight == null) return;

			renderResult.RenderObject.Height = rowHeight;
		}
	}

	////////////////////////////////////////////////////////////////////////////

	internal class TablixImageBehavior : TablixBehavior
	{
		public override void Do(ReportItem reportItem, RenderResult renderResult, ReportSize rowHeight)
		{
			// Only auto-sized images get special treatment; every other sizing mode, or a null
			// height, takes the plain assignment in the base class.
			if (rowHeight == null || ((Image)reportItem).Sizing != ImageSizing.AutoSize)
			{
				base.Do(reportItem, renderResult, rowHeight);
				return;
			}

			// (Finally) consider sizing:

			renderResult.RenderObject.Height = Utils.BuildSize(rowHeight, SizingFlags.CanGrowShrink);
		}
	}

	internal class TablixRectangleBehavior : TablixBehavior
	{
		public override void Do(ReportItem reportItem, RenderResult renderResult, ReportSize rowHeight)
		{
			// Note: all other cases are covered in ReportGenerator.Tablix_RenderOne and ConfigureDynamicRowGroup
			if (rowHeight == null)
			{
				base.Do(reportItem, renderResult, rowHeight);
				return;
			}

			LengthAbs lengthAbs = renderResult.RenderObject.Height.AsUnit as LengthAbs;
			// The rectangle's current height must already be an absolute length for the comparison
			// below; any other unit throws.
			if (lengthAbs == null) throw new ShouldNeverBeHereException();

			// The row height can only enlarge the rectangle: for example, a row converting to 0.5
			// against an existing 0.8 keeps 0.8.
			renderResult.RenderObject.Height = new Unit(System.Math.Max(
				reportItem.ToRU(rowHeight), lengthAbs.Value), UnitTypeEnum.Document);
		}
	}

	internal class TablixTablixBehavior : TablixBehavior
	{
		/// <summary>
		/// Does nothing even when rowHeight is set, so a nested tablix keeps the height it computed
		/// itself.
		/// </summary>
		public override void Do(ReportItem reportItem, RenderResult renderResult, ReportSize rowHeight)
		{
			// let the Tablix.RenderResult be...
		}
	}

	internal class TablixTextboxBehavior : TablixBehavior
	{
		public override void Do(ReportItem reportItem, RenderResult renderResult, ReportSize rowHeight)
		{
			// Note: all other cases are covered in ReportGenerator.Tablix_RenderOne and ConfigureDynamicRowGroup
			if (rowHeight == null) return;

			// Grow and shrink behaviour comes from the render result's own vertical sizing flags
			// rather than a fixed choice.
			renderResult.RenderObject.Height = Utils.BuildSize(rowHeight, renderResult.VertSizing);
		}
	}
}
