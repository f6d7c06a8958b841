/*
 * Holds the top, middle and bottom scale tiers of the timescale of a RenvaLin view, saves them to
 * and loads them from XML, and refits their units, counts, formats and minimum widths to a
 * requested time span. ApplyScale takes the finest visible tier, fits it to the span through
 * CalculatePeriod, then walks outward through the visible coarser tiers, giving each the unit one
 * step larger than the tier below through SetProposedUnits. ResetToDays does the same outward walk
 * but starts from days with a count of one. Both wrap their changes in SuspendTimescaleLayout and
 * ResumeTimescaleLayout, and units are stepped in the order held in _allUnits.
 */
using System;
using System.ComponentModel;
using System.Xml;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Represents settings for the timescale.
	/// </summary>
	public partial class Timescale
	{
		/// <summary>
		/// Enum.GetValues returns the values sorted by value, and GetNextUnits and GetPreviousUnits
		/// index this array with the cast enum value, so the two only line up while the values run
		/// 0, 1, 2 and so on.
		/// </summary>
		private static TimescaleUnits[] _allUnits = (TimescaleUnits[])Enum.GetValues(typeof(TimescaleUnits));

		private RenvaLin _ganttView;
		private ScaleTier _topTier;
		private ScaleTier _middleTier;
		private ScaleTier _bottomTier;

		internal Timescale(RenvaLin owner)
		{
			_ganttView = owner;
			_topTier = new ScaleTier(owner);
			_middleTier = new ScaleTier(owner);
			_bottomTier = new ScaleTier(owner);
		}

		/// <summary>
		/// Writes one element named startElementName holding a child only for tiers that have
		/// serialized values, so a tier left at its defaults is omitted.
		/// </summary>
		internal void SaveTiers(XmlWriter writer, string startElementName)
		{
			writer.WriteStartElement(startElementName);
			if (ShouldSerializeTopTier())
			{
				TopTier.WriteXml(writer, "topTier");
			}
			if (ShouldSerializeMiddleTier())
			{
				MiddleTier.WriteXml(writer, "middleTier");
			}
			if (ShouldSerializeBottomTier())
			{
				BottomTier.WriteXml(writer, "bottomTier");
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Child names match those written by SaveTiers, and each tier reads only its own child of
		/// node.
		/// </summary>
		internal void LoadTiers(XmlNode node)
		{
			TopTier.ReadXml(XmlAttributeHelper.GetChildNode(node, "topTier"));
			MiddleTier.ReadXml(XmlAttributeHelper.GetChildNode(node, "middleTier"));
			BottomTier.ReadXml(XmlAttributeHelper.GetChildNode(node, "bottomTier"));
		}

		/// <summary>
		/// Top level of the timescale.
		/// </summary>
		[TypeConverter(typeof(ScaleTierConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Timescale.TopTier", "Specifies settings for the top level of the timescale.")]
		public ScaleTier TopTier
		{
			get
			{
				return _topTier;
			}
		}

		private bool ShouldSerializeTopTier()
		{
			// The ShouldSerialize prefix is the WinForms designer convention for deciding whether
			// a property is persisted; SaveTiers uses the same check.
			return GanttHelpers.HasSerializedValues(_topTier);
		}

		/// <summary>
		/// Middle level of the timescale.
		/// </summary>
		[TypeConverter(typeof(ScaleTierConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Timescale.MiddleTier", "Specifies settings for the middle level of the timescale.")]
		public ScaleTier MiddleTier
		{
			get
			{
				return _middleTier;
			}
		}

		private bool ShouldSerializeMiddleTier()
		{
			return GanttHelpers.HasSerializedValues(_middleTier);
		}

		/// <summary>
		/// Bottom level of the timescale.
		/// </summary>
		[TypeConverter(typeof(ScaleTierConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Timescale.BottomTier", "Specifies settings for the bottom level of the timescale.")]
		public ScaleTier BottomTier
		{
			get
			{
				return _bottomTier;
			}
		}

		private bool ShouldSerializeBottomTier()
		{
			return GanttHelpers.HasSerializedValues(_bottomTier);
		}

		/// <summary>
		/// Gets the lowest visible tier.
		/// </summary>
		/// <returns>The lowest visible tier, or null if no tier is visible.</returns>
		internal ScaleTier GetVisibleTier()
		{
			// Checked from bottom to top, so the finest visible tier wins; null when all three are
			// hidden, which ApplyScale and ResetToDays treat as nothing to do.
			if (BottomTier.Visible)
			{
				return BottomTier;
			}
			else if (MiddleTier.Visible)
			{
				return MiddleTier;
			}
			else if (TopTier.Visible)
			{
				return TopTier;
			}
			return null;
		}

		/// <summary>
		/// Gets the outer tier.
		/// </summary>
		internal ScaleTier GetCoarserTier(ScaleTier tier)
		{
			// Returns the next visible tier above, skipping a hidden middle tier; the top tier or
			// any other value gives null, which ends the outward loops in ApplyScale and
			// ResetToDays.
			if (tier == BottomTier)
			{
				if (MiddleTier.Visible)
				{
					return MiddleTier;
				}
				else if (TopTier.Visible)
				{
					return TopTier;
				}
			}
			else if (tier == MiddleTier)
			{
				if (TopTier.Visible)
				{
					return TopTier;
				}
			}
			return null;
		}

		/// <summary>
		/// Any tier that is neither the bottom nor the middle one, null included, maps to Top.
		/// </summary>
		internal TierLayer GetTierLayer(ScaleTier tier)
		{
			if (tier == BottomTier)
			{
				return TierLayer.Bottom;
			}
			else if (tier == MiddleTier)
			{
				return TierLayer.Middle;
			}
			else
			{
				return TierLayer.Top;
			}
		}

		/// <summary>
		/// Searches units and counts for the tier so that one cell is between the widest label and
		/// twice that width and the whole viewSpan fits the chart width, moving through larger or
		/// smaller values as increase dictates.
		/// </summary>
		private void CalculatePeriod(ScaleTier tier, TimeSpan viewSpan, TimescaleUnits minAllowedUnits, bool canResizeOutermost)
		{
			double width = _ganttView.Chart.ClientSize.Width;
			_ganttView.Chart.GetDateAtScrollStart();
			// True when the range now shown is shorter than viewSpan, so the search moves toward
			// larger counts and units; otherwise it moves toward smaller ones.
			bool increase = TimeSpan.Compare(_ganttView.Chart.GetDateAtViewportEnd().Subtract(_ganttView.Chart.GetDateAtScrollStart()), viewSpan) < 0;
			TimescaleUnits startUnits = tier.Units;
			TierLayer tierPosition = GetTierLayer(tier);
			bool oldLabelDetected = false;
			while (true)
			{
				int unitsCountMax = 50;
				int[] unitsCountValues = null;
				// When the search has settled at minAllowedUnits and the outermost tier may
				// resize, every count is tried with a maximum of 50 instead of the unit's own
				// list.
				if (!canResizeOutermost || minAllowedUnits != startUnits)
				{
					unitsCountMax = GanttHelpers.GetUnitSpacing(startUnits);
					unitsCountValues = GanttHelpers.GetTierIndices(startUnits);
				}
				else
				{
					// If minAllowedUnits==startUnits, the timeline can't show the entire range
					// with the current units, so all units counts are tried.
					unitsCountValues = GanttHelpers.AllIndices();
				}
				string format = GanttHelpers.GetTierFormat(startUnits, tierPosition, _ganttView.CultureInfo);
				int minCellWidth = GanttHelpers.MeasureLongestLabel(format, _ganttView.Font, _ganttView.CultureInfo);
				int maxCellWidth = 2 * minCellWidth;
				// Counts start at the tier's current count for its own units, at the maximum when
				// shrinking into new units, and at 1 when growing into them.
				int unitsCountIndex = 1;
				if (startUnits == tier.Units)
				{
					// The existing units count value is used as the starting point.
					unitsCountIndex = tier.Count;
				}
				else if (!increase)
				{
					unitsCountIndex = unitsCountMax;
				}
				// An absent value yields the complement of its insertion point, so ~ gives the
				// index of the next larger listed count; for counts {1, 2, 5, 10} and a start of 3
				// the index is 2, count 5.
				int searchedIndex = Array.BinarySearch(unitsCountValues, unitsCountIndex);
				if (searchedIndex < 0)
				{
					searchedIndex = ~searchedIndex;
				}
				int lastUnitsCount = unitsCountIndex;
				while (unitsCountIndex > 0 && unitsCountIndex <= unitsCountMax)
				{
					lastUnitsCount = unitsCountIndex;
					// One unit's share of the chart width: a one-day unit, 1000 px wide and a
					// 10-day span give floor(1440 * 1000 / 14400) = 100 px.
					int unitWidth = (int)Math.Floor(GanttHelpers.ToTimeSpan(startUnits, unitsCountIndex).TotalMinutes * width / viewSpan.TotalMinutes);
					// Found the width which allows duration view.
					if (unitWidth >= minCellWidth && unitWidth <= maxCellWidth)
					{
						tier.Units = startUnits;
						tier.Count = unitsCountIndex;
						tier.Format = format;
						tier.MinWidth = unitWidth;
						double totalWidth = _ganttView.Chart.GetTierSpacing(tier);
						// Decrement one pixel at a time to cover the entire timeline. 
						// The calculated estimated width may differ from 
						// the real width due to the 1px allocated for the scale borders.
						while (tier.MinWidth > minCellWidth && viewSpan.TotalDays > width / totalWidth)
						{
							tier.MinWidth--;
							totalWidth = _ganttView.Chart.GetTierSpacing(tier);
						}
						// Returns only when the narrowed spacing still covers the whole span;
						// otherwise the search goes on with the next count.
						if (viewSpan.TotalDays <= width / totalWidth)
						{
							return;
						}
					}
					//get the new values, if available
					if (increase)
						searchedIndex++;
					else
						searchedIndex--;
					unitsCountIndex = unitsCountValues[searchedIndex];
				}
				// The count list is exhausted, so the unit steps up or down one value.
				TimescaleUnits outerUnits = increase ? GetNextUnits(startUnits) : GetPreviousUnits(startUnits);
				// At the end of the units the first pass pins minAllowedUnits so the next pass
				// tries every count; the second pass keeps the last count tried at twice the label
				// width.
				if (outerUnits == startUnits)
				{
					if (!oldLabelDetected)
					{
						minAllowedUnits = startUnits;
						oldLabelDetected = true;
					}
					else
					{
						tier.Units = startUnits;
						tier.Count = lastUnitsCount;
						tier.Format = format;
						tier.MinWidth = maxCellWidth;
						break;
					}
				}
				else
				{
					startUnits = outerUnits;
				}
			}
		}

		/// <summary>
		/// Calculates the units count, format and width for the tier.
		/// </summary>
		/// <param name="tier">Instance of the class to apply calculations to.</param>
		/// <param name="proposedUnits">Proposed units to calculate for.</param>
		/// <param name="proposedSpan">Proposed viewable period.</param>
		private void SetProposedUnits(ScaleTier tier, TimescaleUnits proposedUnits, TimeSpan proposedSpan)
		{
			ScaleTier outerTier = GetVisibleTier();

			// Used as pixels per day, as the products with TotalDays below show, taken from the
			// finest visible tier.
			double constWidth = _ganttView.Chart.GetTierSpacing(outerTier);
			int maxUnitsLenth = 50;
			string longestFormat = GanttHelpers.GetTierFormat(proposedUnits, GetTierLayer(tier), _ganttView.CultureInfo);
			int labelWidth = GanttHelpers.MeasureLongestLabel(longestFormat, _ganttView.Font, _ganttView.CultureInfo);

			// Counts run upward from 1, so the smallest count whose cell fits the label and whose
			// spacing does not exceed the finer tier's is kept; a 7-day unit at 20 px per day
			// gives a 140 px cell.
			for (int unitsCount = 1; unitsCount <= maxUnitsLenth; unitsCount++)
			{
				TimeSpan unitDuration = GanttHelpers.ToTimeSpan(proposedUnits, unitsCount);
				int cellWidth = (int)Math.Floor(constWidth * unitDuration.TotalDays);
				if (cellWidth >= labelWidth)
				{
					tier.Units = proposedUnits;
					tier.Count = unitsCount;
					tier.Format = longestFormat;
					tier.MinWidth = cellWidth;

					double totalWidth = _ganttView.Chart.GetTierSpacing(tier);

					// Decrement one pixel at a time to cover the entire timeline. 
					// The MinWidth may not be accurate in some cases. 
					// The calculated estimated width may differ from 
					// the real width due to the 1px allocated for the scale borders.
					while (tier.MinWidth > labelWidth && totalWidth > constWidth)
					{
						tier.MinWidth--;
						totalWidth = _ganttView.Chart.GetTierSpacing(tier);
					}
					if (totalWidth <= constWidth)
					{
						break;
					}
				}
			}
		}

		internal void ApplyScale(System.TimeSpan viewSpan, TimescaleUnits minimumUnits, bool canResizeOutermost)
		{
			ScaleTier outerTier = GetVisibleTier();
			if (outerTier == null)
				return;

			// Layout is suspended so the tier property changes below are laid out once, on resume.
			_ganttView.SuspendTimescaleLayout();

			CalculatePeriod(outerTier, viewSpan, minimumUnits, canResizeOutermost);

			ScaleTier innerTier = GetCoarserTier(outerTier);

			TimescaleUnits outerUnits = outerTier.Units;
			while (innerTier != null)
			{
				// Each coarser tier gets the unit one step larger than the tier just below it.
				SetProposedUnits(innerTier, GetNextUnits(outerUnits), viewSpan);
				outerUnits = innerTier.Units;
				innerTier = GetCoarserTier(innerTier);
			}
			_ganttView.ResumeTimescaleLayout();
		}

		/// <summary>
		/// Returns the unit itself at either end of the range, which CalculatePeriod takes as
		/// having run out of units.
		/// </summary>
		internal TimescaleUnits GetNextUnits(TimescaleUnits unit)
		{
			int larger = (int)unit;
			if (larger == _allUnits.Length - 1)
			{
				return unit;
			}
			else
			{
				return _allUnits[larger + 1];
			}
		}

		internal TimescaleUnits GetPreviousUnits(TimescaleUnits unit)
		{
			int smaller = (int)unit;
			if (smaller == 0)
			{
				return unit;
			}
			else
			{
				return _allUnits[smaller - 1];
			}
		}

		internal void ResetToDays()
		{
			ScaleTier outerTier = GetVisibleTier();
			if (outerTier == null)
				return;

			_ganttView.SuspendTimescaleLayout();

			TierLayer outerTierPosition = GetTierLayer(outerTier);
			outerTier.Units = TimescaleUnits.Days;
			outerTier.Count = 1;
			outerTier.Format = GanttHelpers.GetTierFormat(outerTier.Units, outerTierPosition, _ganttView.CultureInfo);
			outerTier.MinWidth = GanttHelpers.MeasureLongestLabel(outerTier.Format, _ganttView.Font, _ganttView.CultureInfo);

			ScaleTier outer = outerTier;
			ScaleTier inner = GetCoarserTier(outer);
			while (inner != null)
			{
				TierLayer innerTierPosition = GetTierLayer(inner);
				inner.Units = GetNextUnits(outer.Units);
				inner.Count = 1;
				inner.Format = GanttHelpers.GetTierFormat(inner.Units, innerTierPosition, _ganttView.CultureInfo);
				inner.MinWidth = GanttHelpers.MeasureLongestLabel(inner.Format, _ganttView.Font, _ganttView.CultureInfo);
				outer = inner;
				inner = GetCoarserTier(outer);
			}
			_ganttView.ResumeTimescaleLayout();

			// Runs after resume so the chart is redrawn with the final tier settings.
			_ganttView.RefreshChartLayout();
			_ganttView.Chart.Invalidate();
		}
	}
}
