/*
 * Design-time designer for a ribbon tab that reports the tab's sited groups as associated
 * components, so the designer host handles them with the tab.
 */
using System.Collections;

namespace C1.Win.C1Ribbon.Design
{
	internal class RibbonTabDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		// ** IDesigner
		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList ret = null;
				RibbonTab c = Component as RibbonTab;
				if (c != null)
				{
					foreach (RibbonGroup comp in c.Groups)
					{
						if (comp.Site != null)
						{
							if (ret == null)
								ret = new ArrayList();
							ret.Add(comp);
						}
					}
				}
				// When the component is not a RibbonTab or no group is sited, the base result is
				// returned.
				return ret != null ? ret : base.AssociatedComponents;
			}
		}
		// IDesigner **
	}
}
