/*
 * Code-behind for a XAML picker; construction loads its markup layout and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.LightSwitch.Chart.Editors
{
	public partial class PalettePicker : UserControl
	{
		public PalettePicker()
		{
			this.InitializeComponent();
		}
	}
}
