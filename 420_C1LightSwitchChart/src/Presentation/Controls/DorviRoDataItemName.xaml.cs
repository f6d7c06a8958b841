/*
 * Code-behind for a user control that only builds its XAML-defined content.
 */
using System.Windows.Controls;

namespace C1.LightSwitch.Chart.Presentation.Controls
{
	public partial class DorviRoDataItemName : UserControl
	{
		public DorviRoDataItemName()
		{
			InitializeComponent();
		}
	}
}
