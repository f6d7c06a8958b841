/*
 * Fills a drop-down list with the site names of C1ExpressTable components across every designer
 * known to the designer event service. A table in another container is prefixed with the site name
 * of the first sited Form in that container and a dot. A table in the same container as the edited
 * component is listed by its bare name. Names are deduplicated, sorted, then added.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace C1.Data.Express.Designers
{
	public class FullTableNameEditor : C1.Data.Design.BaseEnumEditor
	{
        public FullTableNameEditor()
			: base()
		{
		}

		 public override void FillListBox(System.Windows.Forms.ListBox box, ITypeDescriptorContext context)
		{
			if (!(context.Instance is IComponent))
			{
				return;
			}

			System.ComponentModel.ISite site = ((IComponent)context.Instance).Site;

			if (site == null)
			{
				return;
			}

			System.ComponentModel.Design.IDesignerEventService designerEventService = site.GetService(typeof(System.ComponentModel.Design.IDesignerEventService)) as System.ComponentModel.Design.IDesignerEventService;
			if (designerEventService == null)
			{
				return;
			}

			System.Collections.ArrayList tableNames = new System.Collections.ArrayList();
			foreach (IDesignerHost host in designerEventService.Designers)
			{
				System.ComponentModel.IContainer container = host.Container;
				if (container == null)
				{
					continue;
				}
				// With no sited Form in the container, str stays empty, so a foreign table appears
				// as ".table1"; with Form1 it appears as "Form1.table1".
				string str = "";
				for (int i = 0; i < container.Components.Count; i++)
				{
					System.ComponentModel.IComponent component = container.Components[i];
					if (component is Form && component.Site != null)
					{
						str = component.Site.Name;
						break;
					}
				}
				for (int i = 0; i < container.Components.Count; i++)
				{
					System.ComponentModel.IComponent component = container.Components[i];
					if (component is C1ExpressTable && component.Site != null)
					{
						string value = "";
						// Reference comparison: only the edited component's own container yields
						// unprefixed names.
						if (container != site.Container)
						{
							value = str + ".";
						}
						value = value + component.Site.Name;
						// Identical qualified names from different designers are kept once.
						if (!tableNames.Contains(value))
						{
							tableNames.Add(value);
						}
					}

				}
			}

			tableNames.Sort();
			box.Items.AddRange(tableNames.ToArray());

		}
	}
}
