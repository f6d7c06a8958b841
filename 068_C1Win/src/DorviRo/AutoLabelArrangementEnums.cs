// Written from their callers (AutoLabelArrangement.Options/Method, ChartLabels.ArrangeLabels, LabelPlacer): the
// options and the methods of the labels' auto-arrangement. The option values are the placer's flags (ChartFlags),
// each choosing the pair of slots in one direction (LeaderLine.UpdateBounds); the methods are its strategies
// (Orientation2: Horizontal places greedily, Vertical anneals).
using System;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// The sides of its anchor where an automatically arranged label may go, and whether it keeps off the data points.
	/// </summary>
	[Flags]
	public enum AutoLabelArrangementOptions
	{
		/// <summary>All sides.</summary>
		Default = 0,
		Top = 1,
		TopRight = 2,
		Right = 4,
		BottomRight = 8,
		Bottom = 16,
		BottomLeft = 32,
		Left = 64,
		TopLeft = 128,
		/// <summary>Labels keep off the plotted points (decimation only).</summary>
		DataPoint = 256
	}

	/// <summary>
	/// How the labels are arranged.
	/// </summary>
	public enum AutoLabelArrangementMethodEnum
	{
		/// <summary>Each label in turn takes the first free place; one that finds none is left out.</summary>
		Decimation = 0,
		/// <summary>Simulated annealing over the places of the labels in conflict.</summary>
		Annealing = 1
	}
}
