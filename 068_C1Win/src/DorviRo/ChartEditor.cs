using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using C1.Win.DorviRo.Designer;

namespace C1.Win.DorviRo
{
	class ChartEditor : ComponentEditor  
	{
		public override bool EditComponent(ITypeDescriptorContext context, object component)
		{
			
			// Anything that is not a DorviRo falls through and returns false, so the designer
			// treats it as unchanged.
			DorviRo chart = component as DorviRo;
			if (chart != null)
			{

				// The settings are saved before the wizard opens so it gets the chart's prior
				// state.
				object[] oldprops = DesignerPropertyStore.SaveProperties(chart, new C1.Win.DorviRo.Designer.PropertyCallback(chart.OnPropertyCallback));

				ChartWizard2Form dlg =  new ChartWizard2Form(chart, oldprops, false);
				// Only OK counts as a confirmed change; any other dialog result returns false.
				return (dlg.ShowDialog() == DialogResult.OK);        
			}

			return false;
		}

	}

}
