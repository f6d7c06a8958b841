/*
 * Designer for the C1Splitter web control that lets the contents of its two panels be edited in
 * place. GetDesignTimeHtml registers two editable regions, Panel1EditContent and
 * Panel2EditContent, and the get and set region-content overrides map each region name to the
 * ContentTemplate of Panel1 or Panel2, persisting a template to markup on the way out and parsing
 * markup back into a template on the way in. An action list adds Orientation and ShowExpander to
 * the smart tag ahead of the base items.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;


namespace C1.Web.Wijmo.Controls.Design.C1Splitter
{
	public class C1SplitterDesigner : C1ControlDesinger
	{
		public C1.Web.Wijmo.Controls.C1Splitter.C1Splitter C1Splitter 
		{
			get { return this.Component as C1.Web.Wijmo.Controls.C1Splitter.C1Splitter; }
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// Design-time HTML waits for load to complete, and template editing is enabled so the
			// panel regions can be edited.
			this.SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);

			this.SetViewFlags(ViewFlags.TemplateEditing, true);
		}

		public override string GetDesignTimeHtml(DesignerRegionCollection regions)
		{
			if (C1Splitter.WijmoControlMode == Wijmo.Controls.WijmoControlMode.Mobile)
			{
				return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");
			}

			// Region names must match the strings tested in the get and set content methods; the
			// first added is index 0 and the second index 1.
			regions.Add(new EditableDesignerRegion(this, "Panel1EditContent", false));
			regions.Add(new EditableDesignerRegion(this, "Panel2EditContent", false));

			// Every "{0}" and "{1}" token in the base HTML is replaced with the designer region
			// attribute name.
			return base.GetDesignTimeHtml(regions).Replace("{0}", DesignerRegion.DesignerRegionAttributeName)
				.Replace("{1}", DesignerRegion.DesignerRegionAttributeName);
		}

		public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
		{
			// Without an IDesignerHost, or with an unknown region name or a null template, the
			// region content is an empty string.
			IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));
			if (host != null)
			{
				if (region.Name == "Panel1EditContent")
				{
					ITemplate template = this.C1Splitter.Panel1.ContentTemplate;
					if (template != null)
					{
						return ControlPersister.PersistTemplate(
							template,
							host);
					}
				}
				if (region.Name == "Panel2EditContent")
				{
					ITemplate template = this.C1Splitter.Panel2.ContentTemplate;
					if (template != null)
					{
						return ControlPersister.PersistTemplate(
							template,
							host);
					}
				}
			}
			return string.Empty;
		}


		public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
		{
			IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));
			if (host != null)
			{
				if (region.Name == "Panel1EditContent")
				{
					// Null or empty content clears the panel's template rather than parsing an
					// empty one.
					if ((content == null) || (content.Length == 0))
					{
						this.C1Splitter.Panel1.ContentTemplate = null;
					}
					else
					{
						// The markup is parsed with the designer host into a template that
						// replaces the panel's ContentTemplate.
						ITemplate template = ControlParser.ParseTemplate(host, content);

						this.C1Splitter.Panel1.ContentTemplate = template;
					}
				}
				if (region.Name == "Panel2EditContent")
				{
					if ((content == null) || (content.Length == 0))
					{
						this.C1Splitter.Panel2.ContentTemplate = null;
					}
					else
					{
						ITemplate template = ControlParser.ParseTemplate(host, content);

						this.C1Splitter.Panel2.ContentTemplate = template;
					}
				}

			}
		}


		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.AddRange(base.ActionLists);
				actionLists.Add(new C1SplitterDesignerActionList(this));
				return actionLists;
			}
		}

		class C1SplitterDesignerActionList : DesignerActionListBase
		{
			DesignerActionItemCollection items;

			public C1SplitterDesignerActionList(C1SplitterDesigner designer)
				: base(designer)
			{
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				if (items == null)
				{
					items = new DesignerActionItemCollection();
					// The two property items are added first and cached on the first call, so they
					// are listed before the base items.
					items.Add(new DesignerActionPropertyItem("Orientation", Localization.C1Localizer.GetString("C1Splitter.SmartTag.Orientation"), "Appearance", Localization.C1Localizer.GetString("C1Splitter.SmartTag.OrientationDescription")));
					items.Add(new DesignerActionPropertyItem("ShowExpander", Localization.C1Localizer.GetString("C1Splitter.SmartTag.ShowExpander"), "Behavior", Localization.C1Localizer.GetString("C1Splitter.SmartTag.ShowExpanderDescription")));
					this.AddBaseSortedActionItems(items);
				}
				return items;
			}

			public Orientation Orientation
			{
				// Reads and writes go through GetProperty and SetProperty by property name, so the
				// name must match the Orientation property of the splitter.
				get { return (Orientation)this.GetProperty("Orientation"); }
				set { this.SetProperty("Orientation", value); }
			}

			public bool ShowExpander
			{
				get { return (bool)this.GetProperty("ShowExpander"); }
				set { this.SetProperty("ShowExpander", value); }
			}
		}
	}
}
