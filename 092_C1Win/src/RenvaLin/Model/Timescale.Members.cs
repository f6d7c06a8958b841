// The members of the timescale that the view, its print layout and the zoom dialog call and Timescale.cs does
// not declare, written from those callers (RenvaLin.cs, RenvaLin.PublicMethods.cs, RenvaLin.PrivateMethods.cs, C1.Win.RenvaLin.FieldsAndConstructor.cs,
// PrintLayout.cs, ZoomForm.cs) over the timescale's own tiers: the short names are the ones the callers use.
using System;
using System.Xml;

namespace C1.Win.RenvaLin
{
	public partial class Timescale
	{
		/// <summary>The finest visible tier, which the zoom steps (null when no tier is visible).</summary>
		internal ScaleTier b()
		{
			return GetVisibleTier();
		}

		/// <summary>Fits the tiers to a span of time (ApplyScale).</summary>
		internal void a(TimeSpan viewSpan, TimescaleUnits minimumUnits, bool canResizeOutermost)
		{
			ApplyScale(viewSpan, minimumUnits, canResizeOutermost);
		}

		/// <summary>Reads the timescale section of the view's XML (nothing when it is missing).</summary>
		internal void a(XmlNode node)
		{
			if (node != null)
				LoadTiers(node);
		}

		/// <summary>Writes the tiers as the timescale section of the view's XML.</summary>
		internal void WriteXml(XmlWriter writer, string elementName)
		{
			SaveTiers(writer, elementName);
		}

		/// <summary>The tier the chart's zoom level is fitted to: the finest visible one.</summary>
		internal ScaleTier GetBestAutofitTier()
		{
			return GetVisibleTier();
		}

		/// <summary>The middle tier.</summary>
		internal ScaleTier GetMiddleLayerZeroBased()
		{
			return MiddleTier;
		}
	}
}

namespace C1.Win.RenvaLin
{
	public partial class Timescale
	{
		/// <summary>The layer (bottom, middle, top) of a tier.</summary>
		internal TierLayer b(ScaleTier tier)
		{
			return GetTierLayer(tier);
		}

		/// <summary>The next coarser visible tier (null for the coarsest).</summary>
		internal ScaleTier a(ScaleTier tier)
		{
			return GetCoarserTier(tier);
		}
	}
}
