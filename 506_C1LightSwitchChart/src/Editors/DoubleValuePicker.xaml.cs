/*
 * Control placed by the DoubleValuePicker editor template; construction only loads its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.LightSwitch.Chart.Editors
{
	public partial class DoubleValuePicker : UserControl
	{
		public DoubleValuePicker()
		{
			this.InitializeComponent();
		}
	}
}
