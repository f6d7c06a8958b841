using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using C1.Web.UI.Controls.C1Window;

using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	#region C1WindowDesigner
	[SupportsPreviewControl(true)]
	public class C1WindowDesigner : ControlDesigner
	{
		#region Fields

		private DesignerActionListCollection _actionList;

		C1Window _control;

		#endregion

		#region IDesigner

		/// <summary>
		/// Tells the designer to render from a preview copy of the control rather than from the
		/// control on the page.
		/// </summary>
		protected override bool UsePreviewControl
		{
			get { return true; }
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			_control = (C1Window)component;

			// The current page is not added during runtime.
			// During design-time, we add it again.
			if (_control.Page == null && this.RootDesigner != null)
			{
				Page p = this.RootDesigner.Component as System.Web.UI.Page;
				if (p != null)
					_control.Page = p;
			}

			// Defers design-time HTML until the designer has finished loading.
			SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
		}

		public override string GetDesignTimeHtml(DesignerRegionCollection regions)
		{
			string str = base.GetDesignTimeHtml(regions);

			//Some weirdness in the base class, we replace our tag names with the real ones
			str = str.Replace("DesignerRegionAttributeName", DesignerRegion.DesignerRegionAttributeName);

			// Adds two editable regions
			regions.Add(new EditableDesignerRegion(this, "Content", false));
			regions.Add(new EditableDesignerRegion(this, "Status", false));

			return str;
		}

		/// <summary>
		/// Returns the content of the editable region as a string.
		/// </summary>
		/// <param name="region">The region to generate HTML for.</param>
		/// <returns>The HTML, as a string.</returns>
		public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
		{
			IDesignerHost host = Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				// Any region name other than Content is treated as Status.
				ITemplate template = (region.Name == "Content") ? _control.ContentTemplate : _control.StatusTemplate;

				if (template != null)
					return ControlPersister.PersistTemplate(template, host);
			}

			// An empty string is returned when there is no host or no template, so the region
			// shows as blank.
			return String.Empty;
		}

		/// <summary>
		/// Parses the region content into the content or status template of the window.
		/// </summary>
		/// <param name="region">The region with that content</param>
		/// <param name="content">The data in string form</param>
		public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
		{
			IDesignerHost host = Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				ITemplate template = ControlParser.ParseTemplate(host, content);

				if (region.Name == "Content")
					_control.ContentTemplate = template;
				else
					_control.StatusTemplate = template;

				// Raising the change events after the template is set marks the component as
				// changed, so the designer persists the new markup.
				OnComponentChanging(_control, new ComponentChangingEventArgs(_control, null));
				OnComponentChanged(_control, new ComponentChangedEventArgs(_control, null, null, null));
			}
		}

		#endregion

		#region ActionLists

		/// <summary>
		/// Built once and cached. The base action lists come first, followed by the window-specific
		/// list.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (this._actionList == null)
				{
					_actionList = new DesignerActionListCollection();
					_actionList.AddRange(base.ActionLists);
					_actionList.Add(new C1WindowActionList(this));
				}

				return _actionList;
			}
		}

		#endregion
	}
	#endregion

	#region ActionList
	class C1WindowActionList : BaseDesignerActionList
	{
		#region Fields

		DesignerActionItemCollection _items;
		C1.Web.UI.Controls.C1Window.C1Window _window;

		#endregion

		#region ** Constructors
		public C1WindowActionList(C1WindowDesigner parent)
			: base(parent)
		{
			_window = this.Component as C1.Web.UI.Controls.C1Window.C1Window;
		}
		#endregion

		#region ** object model

		public bool ShowOnLoad
		{
			get
			{
				return _window.ShowOnLoad;
			}
			set
			{
				// Setting the value through SetProperty, not directly, keeps designer change
				// notification and undo working.
				SetProperty("ShowOnLoad", value);
			}
		}
		#endregion

		#region ** smarttag methods
		/// <summary>
		/// Returns the smart tag items of the window.
		/// </summary>
		/// <returns></returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_items == null)
			{
				_items = new DesignerActionItemCollection();
				// Built once on first request. The ShowOnLoad item comes before the base items.
				_items.Add(new DesignerActionPropertyItem("ShowOnLoad", C1Localizer.GetString("C1Window.SmartTag.ShowOnLoad"), "Properties", C1Localizer.GetString("C1Window.SmartTag.ShowOnLoadDescription")));

				AddBaseSortedActionItems(_items);
			}
			return _items;
		}
		#endregion
	}
	#endregion
}
