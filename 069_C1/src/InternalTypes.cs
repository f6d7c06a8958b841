/// <summary>
/// Scaling used when printing the chart.
/// </summary>
internal enum ScaleMode
{
	Actual = 0,
	/// <summary>
	/// Fit is also the page printer's default case: the smaller of the width and height ratios
	/// scales both axes, keeping the aspect ratio.
	/// </summary>
	Fit = 1,
	FitHeight = 2,
	/// <summary>
	/// Stretch scales each axis on its own to fill the bounds.
	/// </summary>
	Stretch = 3,
	FitWidth = 4,
}

/// <summary>
/// An object that carries a label.
/// </summary>
internal interface ILabeled
{
	string Label
	{
		get;
		set;
	}
}

internal enum SortOrder
{
	Unsorted = 0,
	Ascending = 1,
	Descending = 2,
	ByValue = 3,
	ByLabel = 4,
}

internal enum Priority
{
	/// <summary>
	/// Values start at 1, so a zero-initialized Priority matches no named member.
	/// </summary>
	Lowest = 1,
	Low = 2,
	Normal = 3,
	High = 4,
	Highest = 5,
}

internal enum Visibility
{
	Hidden = 0,
	Shown = 1,
}

internal interface IAssemblyProvider
{
	System.Reflection.Assembly GetAssembly();
}

internal enum Placement
{
	Auto = 0,
	Top = 1,
	Bottom = 2,
	Left = 3,
	Right = 4,
	Center = 5,
}

internal enum Dock
{
	None = 0,
	Top = 1,
	Bottom = 2,
	Left = 3,
	Right = 4,
}

internal interface ITextSink
{
	void SetText(string text);
}

internal interface ITextSource
{
	string GetText();
}
