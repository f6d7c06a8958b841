/*
 * Provides design-time rendering for the tree map control. GetDesignTimeHtml builds a complete
 * HTML page that inlines the widget scripts and the jQuery start-up calls, then writes it into an
 * off-screen browser. When that browser reports a finished picture, the handler caches it and
 * invalidates the designer, and OnPaint draws the cached picture. Control properties changed for
 * rendering are restored before the method returns, and sample items added to an empty Items
 * collection are removed. The designer also opens an Items collection editor inside a transacted
 * change and adds its own smart tag action list.
 */
namespace C1.Web.Wijmo.Controls.Design.C1TreeMap
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.IO;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.Design.WebControls;
	using System.Web.UI.WebControls;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using C1.Web.Wijmo.Controls.C1TreeMap;

	using C1.Web.Wijmo.Controls.Design.DorviRoCore;
	using C1.Web.Wijmo.Controls.Design.Localization;
	using C1.Web.Wijmo.Controls.Design.UITypeEditors;

    public class C1TreeMapDesigner : C1HierarchicalDataBoundControlDesigner
    {
		/// <summary>
		/// Off-screen browser; it is created only when Initialize receives a non-null component.
		/// </summary>
		private DorviRoBrowser _browser;
		/// <summary>
		/// Last picture the browser produced; it stays null until the first ImageComplete, so
		/// OnPaint draws nothing before then.
		/// </summary>
		private System.Drawing.Image _image;
		/// <summary>
		/// True only between adding sample items and clearing them inside GetDesignTimeHtml.
		/// </summary>
		protected bool _sampleDataAdded = false;

        public override void Initialize(IComponent component)
        {
            if (component != null)
            {
                base.Initialize(component);
                // Waits for load completion and turns on custom painting, so the designer calls
                // OnPaint, which draws the browser's picture.
                this.SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
                this.SetViewFlags(ViewFlags.CustomPaint, true);

				this._browser = new DorviRoBrowser();
				// The rendered picture comes back through this event, not from DocumentWrite
				// itself.
				this._browser.ImageComplete += new DorviRoBrowser.ImageCompleteEventHandler(_browser_ImageComplete);
				this._browser.ScriptErrorsSuppressed = true;

            }
        }

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this._image != null)
			{
				// Drawn at the top-left corner before base painting runs, so anything the base
				// paints lands on top.
				e.Graphics.DrawImage(this._image, new Point(0, 0));
			}
		
			base.OnPaint(e);
		}

		/// <summary>
		/// The body is empty, so the base handling of data source changes does not run for this
		/// designer.
		/// </summary>
		protected override void OnDataSourceChanged(bool forceUpdateView)
		{
		}

        public override string GetDesignTimeHtml()
        {
            C1TreeMap control = this.Component as C1TreeMap;
			// Mobile mode returns a gray placeholder and skips the browser entirely.
			if (control.WijmoControlMode == WijmoControlMode.Mobile) 
			{
				return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>",
					"Design time is not supported in mobile mode.");
			}
			Unit oldw = control.Width;
			Unit oldh = control.Height;
			// Empty sizes become 800 by 600 so the browser has a canvas; the original units are
			// restored at the end.
			if (control.Width.IsEmpty)
			{
                control.Width = 800;
			}
			if (control.Height.IsEmpty)
			{
                control.Height = 600;
			}

            // Only the unit's number is used, so a width of 50% gives a browser 50 pixels wide.
            this._browser.Width = (int)control.Width.Value;
            this._browser.Height = (int)control.Height.Value;

            bool oldVisible = control.Visible;
            // Forced visible so RenderControl emits markup even for a hidden control.
            control.Visible = true;

            string oldLabelFormatter = control.LabelFormatter;
            // The formatter is emptied only for this render and put back after DocumentWrite.
            if (!string.IsNullOrEmpty(oldLabelFormatter))
            {
                control.LabelFormatter = string.Empty;
            }

			string html = string.Empty;
            StringBuilder builder = new StringBuilder();
            HtmlTextWriter writer = new HtmlTextWriter(new StringWriter(builder));
			control.RenderControl(writer);
			html = builder.ToString();

			// The markup is already in html at this point, so sample items added here reach only
			// the script options built later by GetScriptDescriptors.
			IList items = TypeDescriptor.GetProperties(this.Component)["Items"].GetValue(this.Component) as IList;
			if (items != null && items.Count == 0)
			{
				this.AddSampleData(control);
				this._sampleDataAdded = true;
			}

			StringBuilder doc = new StringBuilder();
			doc.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
			doc.AppendLine("<html  xmlns=\"http://www.w3.org/1999/xhtml\">");
			doc.AppendLine("<head>");
			doc.AppendLine("<meta http-equiv=Content-Type content=\"text/html;charset=utf-8\">");
			doc.AppendLine("<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge,chrome=1\" />");
			doc.AppendLine("</head>");
			doc.AppendLine("<body style=\"margin: 0\">");
			doc.AppendLine(this.GetScriptReferences());
			doc.AppendLine("<script type=\"text/javascript\">");
			doc.AppendLine("$(document).ready(function () {");
			doc.AppendLine(this.GetScriptDescriptors());
			doc.AppendLine("});");
			doc.AppendLine("</script>");
			doc.AppendLine(html);
			doc.AppendLine("</body>");
			doc.AppendLine("</html>");

			string wijmoDoc = doc.ToString();
			// The root designer's document URL is passed along with the page and the control.
			this._browser.DocumentWrite(wijmoDoc, control, this.RootDesigner.DocumentUrl);

			// The samples are cleared right after the page is written, so they never stay in the
			// control's Items.
			if (this._sampleDataAdded)
			{
				items.Clear();
				this._sampleDataAdded = false;
			}

			// restore
			control.Visible = oldVisible;
			if (!string.IsNullOrEmpty(oldLabelFormatter))
			{
				control.LabelFormatter = oldLabelFormatter;
			}
			control.Width = oldw;
			control.Height = oldh;

			// The visible result comes from OnPaint; the base markup is what is handed back to the
			// designer.
			return base.GetDesignTimeHtml();
        }

		private void _browser_ImageComplete(object sender, EventArgs e)
		{
			this._image = this._browser.Image;
			// Invalidate triggers OnPaint, which draws the new picture.
			this.Invalidate();
		}

		private void AddSampleData(C1TreeMap control)
		{
			// Two parents with values 50 and 100, whose children add up to their parent (30+20 and
			// 20+50+30).
			TreeMapItem item = new TreeMapItem("item1", 50);
			TreeMapItem subitem1 = new TreeMapItem("item11", 30);
			TreeMapItem subitem2 = new TreeMapItem("item12", 20);
			item.Items.Add(subitem1);
			item.Items.Add(subitem2);

			TreeMapItem item2 = new TreeMapItem("item2", 100);
			TreeMapItem subitem21 = new TreeMapItem("item21", 20);
			TreeMapItem subitem22 = new TreeMapItem("item22", 50);
			TreeMapItem subitem23 = new TreeMapItem("item23", 30);
			item2.Items.Add(subitem21);
			item2.Items.Add(subitem22);
			item2.Items.Add(subitem23);

			control.Items.Add(item);
			control.Items.Add(item2);
		}

		private string GetScriptReference(WijmoResourceInfo resource)
		{
			StringBuilder builder = new StringBuilder();
			string content = resource.ResourceContent;
			// The resource content is inlined rather than linked, and the charset comes from the
			// resource's encoding web name.
			builder.AppendLine("<script type='text/javascript' charset='" + resource.ResourceEncoding.WebName + "'>");
			builder.AppendLine(content);
			builder.AppendLine("</script>");
			return builder.ToString();
		}

		private string GetScriptReferences()
		{
			StringBuilder builder = new StringBuilder();
			// A component without IWijmoWidgetSupport gets no scripts, and this returns an empty
			// string.
			if (this.Component is IWijmoWidgetSupport)
			{
				foreach (WijmoResourceInfo resource in WijmoResourceManager.GetScriptReferenceForControl(this.Component as IWijmoWidgetSupport))
				{
					builder.AppendLine(this.GetScriptReference(resource));
				}
			}
			return builder.ToString();
		}

		private string GetScriptDescriptors()
		{
			string options = string.Empty;
			// Each descriptor adds one start-up call, and the calls are joined with no separator.
			foreach (WidgetDescriptor descriptor in ((IScriptControl)this.Component).GetScriptDescriptors())
			{
				options += this.GetScriptInternal(descriptor);
			}
			return options;
		}

		private string GetScriptInternal(WidgetDescriptor desc)
		{
			StringBuilder sb = new StringBuilder(); ;
			// Builds $("#ClientID").Type(Options); so the widget named by the descriptor starts on
			// the rendered element.
			sb.Append("$(\"#");
			sb.Append(((C1.Web.Wijmo.Controls.Base.C1TargetHierarchicalDataBoundControlBase)Component).ClientID);
			sb.Append("\").");
			sb.Append(desc.Type);
			sb.Append("(");
			sb.Append(desc.Options);
			sb.Append(");");
			return sb.ToString();
		}

		internal void BuildItems()
		{
			PropertyDescriptor itemsProperty = TypeDescriptor.GetProperties(this.Component)["Items"];
			// The collection edit runs inside a designer transaction labelled with the localized
			// smart tag text, and the Items descriptor is passed as the callback context.
			System.Web.UI.Design.ControlDesigner.InvokeTransactedChange(base.Component, new TransactedChangeCallback(this.EditCollectionCallback),
				itemsProperty, C1Localizer.GetString("C1TreeMap.SmartTag.Items"), itemsProperty);
		}

		internal bool EditCollectionCallback(object context)
		{
			IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			PropertyDescriptor itemsProperty = (PropertyDescriptor)context;
			ListItemsCollectionEditor editor = new ListItemsCollectionEditor(itemsProperty.PropertyType);
			editor.EditValue(
				new TypeDescriptorContext(host, itemsProperty, base.Component),
				new WindowsFormsEditorServiceHelper(this),
				itemsProperty.GetValue(base.Component));
			// Returning true lets the transaction commit whatever the editor changed.
			return true;
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection lists = new DesignerActionListCollection();
				lists.AddRange(base.ActionLists);
				// The tree map actions are appended after the base lists.
				lists.Add(this.CreateChartCoreDesignerActionList());
				return lists;
			}
		}

		internal virtual C1TreeMapDesignerActionList CreateChartCoreDesignerActionList()
		{
			return new C1TreeMapDesignerActionList(this);
		}
    }
}
