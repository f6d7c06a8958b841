/*
 * Code-behind for a markup-defined picker; the constructor builds its layout via
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.Chart.Editors
{
	public partial class ChartTypeForSeriesPicker : UserControl
	{
		public ChartTypeForSeriesPicker()
		{
			this.InitializeComponent();
		}
	}
}
