// The progress bar's enumerations stand in no part; written here from their callers (C1ProgressBar's LabelAlign
// and FillDirection: the label's place in the bar, and the end the bar fills from).
namespace C1.Web.UI.Controls.C1ProgressBar
{
	/// <summary>Where the label stands in the progress bar.</summary>
	public enum ProgressBarLabelAlign
	{
		/// <summary>At the left (horizontal) or top (vertical) end.</summary>
		LeftOrTop,
		/// <summary>In the middle.</summary>
		Center,
		/// <summary>At the right (horizontal) or bottom (vertical) end.</summary>
		RightOrBottom,
		/// <summary>Following the end of the filled part.</summary>
		Running
	}

	/// <summary>The end the progress bar fills from.</summary>
	public enum ProgressBarFillDirection
	{
		/// <summary>From the left (horizontal) or top (vertical) end.</summary>
		FromLeftOrTop,
		/// <summary>From the right (horizontal) or bottom (vertical) end.</summary>
		FromRightOrBottom
	}
}
