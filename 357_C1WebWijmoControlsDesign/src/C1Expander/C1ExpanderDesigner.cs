using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using C1.Web.Wijmo.Controls;
using C1.Web.Wijmo.Controls.C1Expander;

namespace C1.Web.Wijmo.Controls.Design.C1Expander
{
	/// <summary>
	/// Provides a design-time user interface (UI) for the <see cref="C1Expander"/> control. 
	/// </summary>
	[System.Web.UI.Design.SupportsPreviewControl(false)]
	public class C1ExpanderDesigner : C1.Web.Wijmo.Controls.Design.C1ControlDesinger
	{
		#region fields

		private DesignerActionListCollection _actions;

		#endregion end of fields.

		#region ctor.

		/// <summary>
		/// The ctor.
		/// </summary>
		public C1ExpanderDesigner()
			: base()
		{
		}

		#endregion ctor.

		#region properties.

		private C1.Web.Wijmo.Controls.C1Expander.C1Expander HeaderedContentControl
		{
			get
			{
				return (C1.Web.Wijmo.Controls.C1Expander.C1Expander)Component;
			}
		}

		/// <summary>
		/// Get the values indicates whether render the control or not.
		/// </summary>
		protected override bool UsePreviewControl
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Determines whether the control can be resized in the designer. if so, the controls gets horizontal and vertical resize handles.
		/// </summary>
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Provides data display methods for smart tags.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The collection is built once and cached; base actions come first, so the
				// expander options appear after them.
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.AddRange(base.ActionLists);
					_actions.Add(new ExpanderActionList(this));
				}
				return _actions;
			}
		}

		#endregion end of properties.

		#region method.

		/// <summary>
		/// Initializes the designer instance
		/// </summary>
		/// <param name="component">The component to associate with the designer.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// The designer waits for the page load to complete before asking for design-time HTML,
			// so that the child panels can exist by then.
			this.SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
		}

		/// <summary>
		/// Gets the markup text that represents the visual appearance of the control while in design mode.   
		/// </summary>
		/// <param name="regions">The array of regions of the control.</param>
		/// <returns>The markup string.</returns>
		public override string GetDesignTimeHtml(DesignerRegionCollection regions)
		{
			// Mobile mode is checked before regions are validated, so a null collection gives a
			// placeholder instead of an exception in that mode.
			if (this.HeaderedContentControl.WijmoControlMode == WijmoControlMode.Mobile)
			{
				return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");
			}
			if (regions == null)
			{
				throw new ArgumentNullException("regions");
			}

			// The view control is preferred when there is one; the component itself is used
			// otherwise.
			C1.Web.Wijmo.Controls.C1Expander.C1Expander panel = this.ViewControl as C1.Web.Wijmo.Controls.C1Expander.C1Expander;
			if (panel == null)
			{
				panel = HeaderedContentControl;
			}

			// The panels may not exist yet before child controls are created; a placeholder is
			// returned so the editor does not fail.
			if (panel.ContentPanel == null || panel.HeaderPanel == null)
			{
				return "<span>Child controls not created...</span>";
			}

			// Add the attribute to the panel. This attribute will  used when getting
			// the control ID to be used for the ViewControl.
			panel.ContentPanel.ContentElementAttributes.Add(
				DesignerRegion.DesignerRegionAttributeName, "0");

			// The region attribute values must equal each region's index in the collection: "0"
			// for content and "1" for header, because content is added to regions first. Changing
			// the order of the Add calls below without swapping these values would link each area
			// to the wrong region.
			panel.HeaderPanel.ContentElementAttributes.Add(
				DesignerRegion.DesignerRegionAttributeName, "1");

			// Add the region
			EditableDesignerRegion designerRegion = new EditableDesignerRegion(this,
				string.Format(CultureInfo.InvariantCulture, "c{0}", panel.ID));
			regions.Add(designerRegion);

			designerRegion = new EditableDesignerRegion(this,
				string.Format(CultureInfo.InvariantCulture, "h{0}", panel.ID));
			regions.Add(designerRegion);

			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			HtmlTextWriter tw = new HtmlTextWriter(sw);
			// The panel is made visible only while it renders, so a control set to Visible=false
			// still shows in the designer. Its saved value is then restored so the setting kept in
			// markup does not change.
			bool previousVisibility = panel.Visible;
			panel.Visible = true;
			panel.RenderControl(tw);
			panel.Visible = previousVisibility;
			string designTimeHtml = sb.ToString();

			// The attributes are removed after rendering so they do not stay on the control's
			// panels; without this, the next call to Add would meet an existing key.
			panel.HeaderPanel.ContentElementAttributes.Remove(
				DesignerRegion.DesignerRegionAttributeName);

			panel.ContentPanel.ContentElementAttributes.Remove(
				DesignerRegion.DesignerRegionAttributeName);

			return designTimeHtml;
		}

		/// <summary>
		/// Gets the markup text represents the current page design-time user interface (UI) of the container's inner content.   
		/// </summary>
		/// <param name="region">The editable section of design-time markup.</param>
		/// <returns>The markup string</returns>
		public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
		{
			if (region == null)
			{
				throw new ArgumentNullException("region");
			}
			// Only the first character of the region name is checked: GetDesignTimeHtml names the
			// content region "c" plus the control ID and the header region "h" plus the control
			// ID, so anything not starting with 'c' is treated as the header. An empty name would
			// throw here.
			bool isContent = region.Name[0] == 'c';
			return this.GetPanelContent(isContent);
		}

		/// <summary>
		/// Gets the markup text represents the current page design-time user interface (UI) of the container's inner content.   
		/// </summary>
		/// <param name="region">The editable section of design-time markup.</param>
		/// <param name="content">The markup string</param>
		public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
		{
			if (region == null)
			{
				throw new ArgumentNullException("region");
			}
			// This must match the prefixes given in GetDesignTimeHtml; 'c' maps to the "Content"
			// template property and every other name maps to "Header".
			bool isContent = region.Name[0] == 'c';
			C1.Web.Wijmo.Controls.C1Expander.C1Expander panel = HeaderedContentControl;
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			PersistTemplateContent(panel, host, content, isContent ? "Content" : "Header");
		}

		private static void PersistTemplateContent(C1.Web.Wijmo.Controls.C1Expander.C1Expander panel, IDesignerHost host, string content, string propertyName)
		{
			// The edited markup is parsed into a template against the designer host, so server
			// controls in it resolve as they do on the page.
			ITemplate template = ControlParser.ParseTemplate(host, content);
			PersistTemplate(panel, host, template, propertyName);
		}

		private static void PersistTemplate(C1.Web.Wijmo.Controls.C1Expander.C1Expander panel, IDesignerHost host, ITemplate template, string propertyName)
		{
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(panel)[propertyName];
			// Setting the template inside a designer transaction makes the edit one undoable step
			// and notifies the host of the change.
			using (DesignerTransaction dt = host.CreateTransaction(Localization.C1Localizer.GetString("C1HeadContentControl.SetEditableDesignerRegionContent")))
			{
				descriptor.SetValue(panel, template);
				dt.Commit();
			}
		}

		/// <summary>
		/// Raises the region-specific Click event into a designer.
		/// </summary>
		/// <param name="e">Provides data for a region event.</param>
		protected override void OnClick(DesignerRegionMouseEventArgs e)
		{
			base.OnClick(e);
		}

		private string GetPanelContent(bool isContent)
		{
			C1.Web.Wijmo.Controls.C1Expander.C1Expander panel = this.HeaderedContentControl;
			if (panel != null)
			{
				if (isContent && panel.Content != null)
				{
					return this.GetTemplateContent(panel.Content, "_content");
				}
				else if (!isContent && panel.Header != null)
				{
					return this.GetTemplateContent(panel.Header, "_header");
				}
			}
			// Returns an empty string when there is no template, which shows an empty editable
			// area.
			return "";
		}

		private string GetTemplateContent(ITemplate template, string id)
		{
			// A naming container is used as a temporary parent so the template's controls get IDs
			// that do not clash with the page; the id tells the header and content instances
			// apart.
			DesignerPanel designerPanel = new DesignerPanel();
			designerPanel.ID = id;
			template.InstantiateIn(designerPanel);
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			StringBuilder sb = new StringBuilder(1024);
			// Each instantiated control is turned back into markup; literal text comes through as
			// controls too, so the order of the template is kept.
			foreach (Control control in designerPanel.Controls)
			{
				sb.Append(ControlPersister.PersistControl(control, host));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Gets the markup text that displayed when error occurred.
		/// </summary>
		/// <param name="e">The exception.</param>
		/// <returns>The markup text that displayed when error occurred.</returns>
		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml(Localization.C1Localizer.GetString("Base.Exception.ErrorDesignTimeHtml"));
		}
		#endregion

		internal class DesignerPanel : Panel, INamingContainer
		{
			public DesignerPanel()
			{
			}
		}
	}

	internal class ExpanderActionList : DesignerActionListBase
	{
		#region ** fields

		internal C1ExpanderDesigner _owner;
		private C1.Web.Wijmo.Controls.C1Expander.C1Expander _panel;

		private DesignerActionItemCollection _actions;

		#endregion

		#region ** constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderActionList"/> class.
		/// </summary>
		/// <param name="owner"><see cref="C1ExpanderDesigner"/> reference.</param>
		public ExpanderActionList(C1ExpanderDesigner owner)
			: base(owner)
		{
			_owner = owner;
			this._panel = this.Component as C1.Web.Wijmo.Controls.C1Expander.C1Expander;
		}

		#endregion

		#region ** smart tag properties

		/// <summary>
		/// Gets or sets value indicates the control's width.
		/// </summary>
		public Unit Width
		{
			get
			{
				return _panel.Width;
			}
			set
			{
				// Setting the value through the property descriptor, and not directly, lets the
				// designer see the change, so it is saved to markup and can be undone.
				TypeDescriptor.GetProperties(_panel)["Width"].SetValue(_panel, value);
			}
		}

		/// <summary>
		/// Gets or sets value indicates the control's height.
		/// </summary>
		public Unit Height
		{
			get
			{
				return _panel.Height;
			}
			set
			{
				TypeDescriptor.GetProperties(_panel)["Height"].SetValue(_panel, value);
			}
		}

		/// <summary>
		/// Gets or sets value indicates whether the content is expanded or not.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return _panel.Expanded;
			}
			set
			{
				TypeDescriptor.GetProperties(_panel)["Expanded"].SetValue(_panel, value);
			}
		}

		/// <summary>
		/// Gets or sets value indicates direction that content will expand.
		/// </summary>
		public ExpandDirection ExpandDirection
		{
			get
			{
				return _panel.ExpandDirection;
			}
			set
			{
				TypeDescriptor.GetProperties(_panel)["ExpandDirection"].SetValue(_panel, value);
			}
		}
		#endregion

		#region ** method override

		/// <summary>
		/// Returns the collection of <see cref="System.ComponentModel.Design.DesignerActionItem"/> objects contained in the list.
		/// </summary>
		/// <returns>The collection of <see cref="System.ComponentModel.Design.DesignerActionItem"/> objects contained in the list.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The items are built once and cached; Expanded and ExpandDirection come before the
			// base items under the "Options" category.
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();
				_actions.Add(new DesignerActionPropertyItem("Expanded", Localization.C1Localizer.GetString("C1Expander.SmartTag.Expanded", "Expanded"), "Options"));
				_actions.Add(new DesignerActionPropertyItem("ExpandDirection", Localization.C1Localizer.GetString("C1Expander.SmartTag.ExpandDirection", "Expand direction"), "Options"));
				AddBaseSortedActionItems(_actions);
			}
			return _actions;
		}
		#endregion
	}
}
