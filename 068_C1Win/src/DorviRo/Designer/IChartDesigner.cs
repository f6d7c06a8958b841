using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	// Written from its callers: the chart's designer as the wizard and the designer surface in this assembly reach
	// it (the design assembly's ChartDesigner implements it, 071_C1WinDorviRo).
	internal interface IChartDesigner
	{
		/// <summary>The designer's chart surface (its DesignerUI), or null while it has none.</summary>
		object DesignerUIObject { get; }

		/// <summary>The data source of the given name on the host's component.</summary>
		object GetSelectedDataSource(IComponent component, string DataSourceName);

		/// <summary>Shows a dialog through the host's UI service.</summary>
		DialogResult ShowDialog(object parent, Form frm);

		/// <summary>Shows the given series of the chart group of the given drawing order on the surface.</summary>
		void UpdateDesignerUI(int groupOrder, int seriesIndex);

		/// <summary>A service of the designer's host.</summary>
		object GetServiceInternal(Type serviceType);
	}
}
