/*
 * Design-time designer for a contextual tab group that reports its sited tabs as associated
 * components, so the designer host treats them together with the group.
 */
using System.Collections;

namespace C1.Win.C1Ribbon.Design
{
	internal class RibbonTabGroupDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		// ** IDesigner
		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList ret = null;
				RibbonContextualTabGroup c = Component as RibbonContextualTabGroup;
				if (c != null)
				{
					foreach (RibbonTab comp in c.Tabs)
					{
						if (comp.Site != null)
						{
							if (ret == null)
								ret = new ArrayList();
							ret.Add(comp);
						}
					}
				}
				// When the component is not a RibbonContextualTabGroup or no tab is sited, the
				// base result is returned rather than an empty list.
				return ret != null ? ret : base.AssociatedComponents;
			}
		}
		// IDesigner **
	}
}
