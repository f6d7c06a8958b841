/*
 * Base contract for every chart kind. It combines styling, palette and brush conversion with the
 * legend, header and footer, selection state, margins and animation settings.
 */
using System.ComponentModel;
using CoreGraphics;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents a base chart regardless of the chart's type.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IChartBase : IStyleProvider, IPalette, IBrushConverter
	{
		IChartLegend Legend { get; }

		string Header { get; set; }

		string Footer { get; set; }

		int SelectedIndex { get; }

		ChartSelectionModeType SelectionMode { get; }

		/// <summary>
		/// OnRendering and OnRendered both receive the engine and the width and height being drawn.
		/// </summary>
		void OnRendering(IRenderEngine engine, double w, double h);

		void OnRendered(IRenderEngine engine, double w, double h);

		_Margin GetMargin();

		C1Animation LoadAnimation { get; set; }

		C1Animation UpdateAnimation { get; set; }

		AnimationMode AnimationMode { get; set; }

        
	}
}
