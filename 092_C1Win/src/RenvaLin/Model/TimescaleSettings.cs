// Snapshots of the timescale, written from their callers (no part declares them): TierSettings holds the
// values of one scale tier (ScaleTier.ApplyValues puts them back); TimescaleState the three tiers and the
// chart's scroll position (the zoom commands undo and redo through it); TimescaleSettings the tiers and the
// chart's today, nonworking-time, start/finish and marquee settings that the timescale dialog edits as one
// undoable step.
using System.Drawing;

namespace C1.Win.RenvaLin
{
	internal class TierSettings
	{
		internal bool Visible;
		internal TimescaleUnits Units = TimescaleUnits.Days;
		internal int Count = 1;
		internal int MinWidth = 18;
		internal bool UseFiscalYear;
		internal ScaleLabelInstant Instant = ScaleLabelInstant.Start;
		internal ScaleLabelAlignment Align = ScaleLabelAlignment.Left;
		internal string Format = string.Empty;

		internal TierSettings()
		{
		}

		internal TierSettings(ScaleTier tier)
		{
			Visible = tier.Visible;
			Units = tier.Units;
			Count = tier.Count;
			MinWidth = tier.MinWidth;
			UseFiscalYear = tier.UseFiscalYear;
			Instant = tier.Instant;
			Align = tier.Align;
			Format = tier.Format;
		}

		internal bool GetVisible() { return Visible; }
		internal TimescaleUnits GetUnits() { return Units; }
		internal int GetCount() { return Count; }
		internal int GetMinWidth() { return MinWidth; }
		internal bool GetUseFiscalYear() { return UseFiscalYear; }
		internal ScaleLabelInstant GetInstant() { return Instant; }
		internal ScaleLabelAlignment GetAlign() { return Align; }
		internal string GetFormat() { return Format; }
	}

	internal class TimescaleState
	{
		TierSettings _top;
		TierSettings _middle;
		TierSettings _bottom;
		Point _scrollPosition;

		internal TierSettings GetTopTier() { return _top; }
		internal void SetTopTier(TierSettings value) { _top = value; }
		internal TierSettings GetMiddleTier() { return _middle; }
		internal void SetMiddleTier(TierSettings value) { _middle = value; }
		internal TierSettings GetBottomTier() { return _bottom; }
		internal void SetBottomTier(TierSettings value) { _bottom = value; }
		internal Point GetScrollPosition() { return _scrollPosition; }
		internal void SetScrollPosition(Point value) { _scrollPosition = value; }
	}

	internal class TimescaleSettings
	{
		readonly TierSettings _top;
		readonly TierSettings _middle;
		readonly TierSettings _bottom;
		internal bool ShowToday;
		internal Color TodayLineColor;
		internal bool ShowNonworkingTime;
		internal Color NonworkingTimeColor;
		internal bool ShowStartFinish;
		internal Color StartFinishLineColor;
		internal Color MarqueeColor;

		// New settings, filled by the dialog.
		internal TimescaleSettings()
		{
			_top = new TierSettings();
			_middle = new TierSettings();
			_bottom = new TierSettings();
		}

		// The view's current settings (what the dialog's command restores on undo).
		internal TimescaleSettings(RenvaLin view)
		{
			Timescale timescale = view.Timescale;
			_top = new TierSettings(timescale.TopTier);
			_middle = new TierSettings(timescale.MiddleTier);
			_bottom = new TierSettings(timescale.BottomTier);
			ShowToday = view.ShowToday;
			TodayLineColor = view.TodayLineColor;
			ShowNonworkingTime = view.ShowNonworkingTime;
			NonworkingTimeColor = view.NonworkingTimeColor;
			ShowStartFinish = view.ShowStartFinish;
			StartFinishLineColor = view.StartFinishLineColor;
			MarqueeColor = view.MarqueeColor;
		}

		internal TierSettings GetTopmostTier() { return _top; }
		internal TierSettings GetTopTier() { return _top; }
		internal TierSettings GetMiddleTier() { return _middle; }
		internal TierSettings GetBottomTier() { return _bottom; }
		internal bool GetShowToday() { return ShowToday; }
		internal Color GetTodayLineColor() { return TodayLineColor; }
		internal bool GetShowNonworkingTime() { return ShowNonworkingTime; }
		internal Color GetNonworkingTimeColor() { return NonworkingTimeColor; }
		internal bool GetShowStartFinish() { return ShowStartFinish; }
		internal Color GetStartFinishLineColor() { return StartFinishLineColor; }
		internal Color GetMarqueeColor() { return MarqueeColor; }
	}
}
