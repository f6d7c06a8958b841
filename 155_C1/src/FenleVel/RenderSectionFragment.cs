using System;
using System.Collections.Generic;
using C1.FenleVel.Serialization;
using C1.FenleVel.Scripting;
using System.Drawing;
using AnchorEnum = C1.TalleRen.AnchorEnum;

namespace C1.FenleVel
{
	/// <summary>
	/// Metadata for RenderSection.
	/// </summary>
	[C1ClassSerialization(true)]
	public class RenderSectionFragment : RenderAreaFragment
	{
		/// <summary>
		/// The parameterless constructor presumably supports deserialization; both constructors
		/// only pass through to the base.
		/// </summary>
		internal RenderSectionFragment() { }
		internal RenderSectionFragment(RenderObject ro): base(ro) { }

		/// <summary>
		/// The nearest RenderReport ancestor decides the mode. Without one, the document tag is
		/// used, and TalleRen is the default when the tag is missing.
		/// </summary>
		GrowShrinkModeEnum GetCurrentGrowShrinkMode()
		{
			// Looking up the parent chain for a report and its own grow/shrink mode. Otherwise get it from the document.
			for (var r = RenderObject.Parent; r != null; r = r.Parent)
			{
				var report = r as RenderReport;
				if (report != null) return report.GrowShrinkMode;
			}
			// Use the document tag if any.
			return (GrowShrinkModeEnum)Document.GetTagValue("ImportedDataGrowShrinkMode", GrowShrinkModeEnum.TalleRen);
		}

		#region Layout Resolving
		///<exclude/>
		protected override void ResolveChildrenLayout(LengthBase width, LengthBase height)
		{
			// The fit logic needs an absolute section height and a grow or shrink flag. Otherwise
			// the base layout is used.
			if (!HasChildren || !height.IsAbs || RenderObject.Visibility == VisibilityEnum.Collapse || (!RenderObject.CanGrow && !RenderObject.CanShrink))
			{
				base.ResolveChildrenLayout(width, height);
				return;
			}
			else
			{
				var doc = Document;
				double secHeight = doc.GetLengthAbsValue((LengthAbs)RenderObject.Height.AsUnit, RenderObject.Style, this);

				// Grow/shrink the section to fit its fields:
				//   1. Find the smallest distance from any field to the top border and to the bottom border of the section.
				//   2. For each field, find the closest growing/shrinking field above it (one that overlaps it horizontally,
				//      or any field when the grow/shrink mode is not TalleRen) and move the field so that it keeps its distance to that field.
				//   3. Update the section height, then reposition the anchored fields.

				double minY = double.MaxValue;
				// minY is the top gap and minBottomMargin is the bottom gap kept around the
				// fields. Both stay at their extremes when no field qualifies.
				double minBottomMargin = double.MaxValue;

				var res = new List<RenderFieldFragment>();
				// Only fields with absolute X, Y, Width and Height and no anchor take part.
				// Anchored fields are placed after the new height is known.
				foreach (RenderFieldFragment rf in Children)
					if (rf.RenderObject.X.IsAbs && rf.RenderObject.Y.IsAbs && rf.RenderObject.Height.IsAbs && rf.RenderObject.Width.IsAbs && rf.RenderObject.Anchor == AnchorEnum.Top)
					{
						res.Add(rf);

						double fieldY = doc.GetLengthAbsValue((LengthAbs)rf.RenderObject.Y.AsUnit, rf.RenderObject.Style, this);
						double fieldH = doc.GetLengthAbsValue((LengthAbs)rf.RenderObject.Height.AsUnit, rf.RenderObject.Style, this);
						minY = Math.Min(minY, fieldY);
						minBottomMargin = Math.Min(minBottomMargin, secHeight - (fieldY + fieldH));
						// Each field is laid out here, so ResolvedInfo below holds its real
						// height, which may differ from the designed one.
						rf.RenderObject.MainFragment.ResolveLayout(); // to get the height (even when zeroed!)
					}
				// Move fields vertically if needed.
				GrowShrinkModeEnum mode = GetCurrentGrowShrinkMode();
				// newMin and newMax span the laid-out fields and give the content height used for
				// the section.
				double newMax = double.MinValue, newMin = double.MaxValue;
				foreach (RenderFieldFragment ff in res)
				{
					var ri = ff.RenderObject.ResolvedInfo;
					double relLeft = ri.RelLeft;
					double relTop = ri.RelTop;
					double myWidth = ri.Width;
					double myHeight = ri.Height;
					
					double x = doc.GetLengthAbsValue((LengthAbs)ff.RenderObject.X.AsUnit, ff.RenderObject.Style, this);
					double y = doc.GetLengthAbsValue((LengthAbs)ff.RenderObject.Y.AsUnit, ff.RenderObject.Style, this);
					double w = doc.GetLengthAbsValue((LengthAbs)ff.RenderObject.Width.AsUnit, ff.RenderObject.Style, this);
					/*h*/								doc.GetLengthAbsValue((LengthAbs)ff.RenderObject.Height.AsUnit, ff.RenderObject.Style, this);

					// determine if any bottom is overlapping this field horizontally, closest to top
					double base_bottom = double.MinValue;
					double base_bottom_dist = double.MaxValue;
					foreach (RenderFieldFragment bff in res)
						if (bff != ff && (bff.RenderObject.CanGrow || bff.RenderObject.CanShrink))
						{

							double bff_x = doc.GetLengthAbsValue((LengthAbs)bff.RenderObject.X.AsUnit, bff.RenderObject.Style, this);
							double bff_y = doc.GetLengthAbsValue((LengthAbs)bff.RenderObject.Y.AsUnit, bff.RenderObject.Style, this);
							double bff_w = doc.GetLengthAbsValue((LengthAbs)bff.RenderObject.Width.AsUnit, bff.RenderObject.Style, this);
							double bff_h = doc.GetLengthAbsValue((LengthAbs)bff.RenderObject.Height.AsUnit, bff.RenderObject.Style, this);

							// Horizontal overlap is tested with tolerant comparisons, so fields
							// that only touch edges count as overlapping.
							bool isOverlapping = FC.LEQ(bff_x, x + w) && FC.GEQ(bff_x + bff_w, x);
							if (mode != GrowShrinkModeEnum.TalleRen || isOverlapping)
							{
								// Only fields whose designed bottom is at or above this field's
								// top count. The nearest one wins, and on ties the one with the
								// lowest laid-out bottom wins.
								double bot_dist = y - (bff_y + bff_h);
								if (!FC.L(bot_dist, 0) && !FC.G(bot_dist, base_bottom_dist))
								{
									var bffri = bff.RenderObject.ResolvedInfo;
									var bff_relTop = bffri.RelTop;
									var bff_relHeight = bffri.Height;
									// The new top keeps the designed gap. For example, if the
									// field above was designed to end at 10, this field to start
									// at 12, and the field above now ends at 30, the new top is
									// 32.
									if (FC.L(bot_dist, base_bottom_dist))
										base_bottom = bff_relTop + bff_relHeight + y - (bff_y + bff_h); // if closer
									else
										base_bottom = Math.Max(base_bottom, bff_relTop + bff_relHeight + y - (bff_y + bff_h)); // if equal, choose the bottom most

									base_bottom_dist = bot_dist;
								}
							}
						}

						// set relTop to the last one
						if (FC.GEQ(base_bottom, 0))
							ri.SetDim(RefDim.RelTop, base_bottom);

						// A field that has nothing above it keeps the top from its own layout.
						newMax = Math.Max(newMax, ri.RelBottom);
						newMin = Math.Min(newMin, ri.RelTop);
				}

				{
					// Grow or shrink the height of the section when needed.
					double newHeight;
					if (RenderObject.ResolvedInfo.HasDim(RefDim.Height))
					{// if the Height is already resolved
						newHeight = RenderObject.ResolvedInfo.Height;
					}
					else
					{
						// Content span plus the original top and bottom gaps. For example, a span
						// of 50 with gaps of 5 and 8 gives 63.
						double fragHeight = (newMax - newMin) + minY + minBottomMargin;

						// Grow only never goes below the designed height, and shrink only never
						// goes above it.
						if (RenderObject.CanGrow && RenderObject.CanShrink)
							newHeight = fragHeight;
						else if (RenderObject.CanGrow)
							newHeight = Math.Max(secHeight, fragHeight);
						else
							newHeight = Math.Min(secHeight, fragHeight);

						RenderObject.ResolvedInfo.SetDim(RefDim.Height, newHeight);
					}

					// Adjust positions of the anchored fields so that they fit the new bounds - works both for shrink and grow
					foreach (RenderFieldFragment ff in Children)
						if (ff.RenderObject.Y.IsAbs && ff.RenderObject.Height.IsAbs && ff.RenderObject.Anchor != AnchorEnum.Top)
						{
							var ri = ff.RenderObject.ResolvedInfo;
							double y = doc.GetLengthAbsValue((LengthAbs)ff.RenderObject.Y.AsUnit, ff.RenderObject.Style, this);
							double h = doc.GetLengthAbsValue((LengthAbs)ff.RenderObject.Height.AsUnit, ff.RenderObject.Style, this);

							// Bottom-anchored fields keep their distance to the bottom edge.
							// TopAndBottom fields keep their top and stretch to keep that same
							// distance. For example, secHeight 100, y 80, h 10 and newHeight 120
							// give a top of 100.
							switch (ff.RenderObject.Anchor)
							{
								case AnchorEnum.Top:
									break;
								case AnchorEnum.Bottom:
									{
										ri.SetDim(RefDim.RelTop, newHeight - (secHeight - (y + h)) - h);
										ri.SetDim(RefDim.Height, h);
										break;
									}
								case AnchorEnum.TopAndBottom:
									{
										ri.SetDim(RefDim.RelTop, y);
										ri.SetDim(RefDim.Height, newHeight - (secHeight - (y + h)) - y);
										break;
									}
								default: break;
							}
						}
				}
			}

			//  Just like in the base function, but needs to resolve Width, before the fields (which can depend on it).
			ResolveLength(RefDim.Width, width);

			var ri1 = RenderObject.ResolvedInfo;

			// The flow position is reset before every child is laid out again. This runs after
			// the grow/shrink changes.
			ri1.CurPoint.X = ri1.CurPoint.Y = 0;
			ri1.MaxHeight = 0;

			foreach (RenderFragment rf in Children)
			{
				rf.ResolveLayout();
			}
		}
		#endregion Layout Resolving

		#region Resolving Finished
		///<exclude/>
		public override void ResolvingFinished()
		{
			// The print script runs before base finishing, with this fragment as the target.
			RenderObject.FragmentResolvingFinished(this);
			base.ResolvingFinished();
		}
		#endregion Resolving Finished

		#region Painting
		///<exclude/>
		protected override void DrawBackground(Graphics graphics, Rectangle backgroundRect)
		{
			// White backgrounds are not drawn in documents that use TalleRen scripting.
			if (Document.ScriptingOptions.Language == ScriptLanguageEnum.TalleRen && Utils.IsColorWhite(RenderObject.Style.GetBackColor(this)))
				return;
			base.DrawBackground(graphics, backgroundRect);
		}
		#endregion Painting
		/// <summary>
		/// Provide strongly typed access to this fragment's render object.
		/// </summary>
		public new RenderSection RenderObject { get { return (RenderSection)base.RenderObject; } }

	}
}
