using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Resources;
using System.IO;
using System.Web.UI.Design;
using C1.Web.Wijmo.Controls.Base;

#if MODULE
using Widgets;
#else
using System.ComponentModel.Design;
using C1.Web.Wijmo;
using C1.Web.Wijmo.Controls;

using C1.Web.Wijmo.Controls.Design.Localization;
#endif

namespace C1.Web.Wijmo.Controls.Design.DorviRoCore
{
	public class DorviRoCoreDesigner : C1DataBoundControlDesigner
	{
		public DorviRoCoreDesigner()
			: base()
		{
		}

		#region Constructors and initializers

		public override void Initialize(IComponent component)
		{
			if (component != null)
			{
				base.Initialize(component);
				this.SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
				this.SetViewFlags(ViewFlags.CustomPaint, true);

				_browser = new DorviRoBrowser();
				this._browser.ImageComplete += new DorviRoBrowser.ImageCompleteEventHandler(_browser_ImageComplete);
				this._browser.ScriptErrorsSuppressed = true;
			}
		}
#endregion constructors and initializers

		void _browser_ImageComplete(object sender, EventArgs e)
		{
			this._image = this._browser.Image;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this._image != null)
			{
				e.Graphics.DrawImage(this._image, new Point(0, 0));
			}
			base.OnPaint(e);
		}

		private DorviRoBrowser _browser;
		private Image _image;

		protected override void OnDataSourceChanged(bool forceUpdateView)
		{
			// The base class is not used here since it draws a grid
		}

		protected bool _sampleDataAdded = false;

		public override string GetDesignTimeHtml()
		{
			if ((Component as C1TargetDataBoundControlBase).WijmoControlMode == WijmoControlMode.Mobile)
				return String.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");

			C1TargetDataBoundControlBase _control = (Component as C1TargetDataBoundControlBase);

			if (_control.Width.IsEmpty)
			{
				_browser.Width = 600;
			}
			else
			{
				_browser.Width = (int)_control.Width.Value;
			}

			if (_control.Height.IsEmpty)
			{
				_browser.Height = 400;
			}
			else
			{
				_browser.Height = (int)_control.Height.Value;
			}

			bool visEnabled = _control.Visible;
			_control.Visible = true;

			string raphaelContent = "";
			StringBuilder sb = new StringBuilder();
			HtmlTextWriter w = new HtmlTextWriter(new StringWriter(sb));
			_control.RenderControl(w);
			raphaelContent = sb.ToString();

			IList seriesList = TypeDescriptor.GetProperties(Component)["SeriesList"].GetValue(Component) as IList;
			if (seriesList != null && seriesList.Count == 0)
			{
				AddSampleData();
				_sampleDataAdded = true;
			}

			StringBuilder s = AddVitrualFunctionScript();
			StringBuilder sb2 = new StringBuilder();

			sb2.AppendLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
			sb2.AppendLine(@"<html  xmlns=""http://www.w3.org/1999/xhtml"">");
			sb2.AppendLine(@"<body style=""margin: 0"">");

			sb2.AppendLine(GetScriptReferences());

			sb2.AppendLine(@"<script type=""text/javascript"">");
			sb2.AppendLine(s.ToString());
			sb2.AppendLine(@"$(document).ready(function () {");
			sb2.AppendLine(this.GetScriptDescriptors());
			sb2.AppendLine("new Raphael(-100, -100, 1, 1).circle().hide();");
			sb2.AppendLine(@"});");
			sb2.AppendLine(@"</script>");
			sb2.AppendLine(raphaelContent);
			sb2.AppendLine(@"</body>");
			sb2.AppendLine(@"</html>");
			string docText = sb2.ToString();
			docText = docText.Replace("\"animation\": {\r\r}", "\"animation\": { \"duration\": 0 }");
			this._browser.DocumentWrite(docText, _control, this.RootDesigner.DocumentUrl);

			if (_sampleDataAdded)
			{
				seriesList.Clear();
				_sampleDataAdded = false;
			}

			_control.Visible = visEnabled;
			return base.GetDesignTimeHtml();
		}

		protected virtual StringBuilder AddVitrualFunctionScript()
		{
			StringBuilder s = new StringBuilder();
			if (Component.GetType().GetProperty("Hint") != null)
			{
				object prop = Component.GetType().GetProperty("Hint").GetValue(Component, null);
				if (prop != null)
				{
					C1.Web.Wijmo.Controls.DorviRo.ChartHint hint = prop as C1.Web.Wijmo.Controls.DorviRo.ChartHint;
					if (hint != null)
					{
						if (!String.IsNullOrEmpty(hint.Content.Function))
						{
							s.AppendLine(" function " + hint.Content.Function + @" () {};");
						}
						if (!String.IsNullOrEmpty(hint.Title.Function))
						{
							s.AppendLine(" function " + hint.Title.Function + @" () {};");
						}
					}
				}
			}
			return s;
		}

		protected virtual void AddSampleData()
		{

		}

		private string GetScriptReference(WijmoResourceInfo resource)
		{
			StringBuilder sb2 = new StringBuilder();
			sb2.AppendLine("<script type='text/javascript'>");
			sb2.AppendLine(resource.ResourceContent);
			sb2.AppendLine("</script>");
			return sb2.ToString();
		}

		private string GetScriptReferences()
		{
			StringBuilder sb2 = new StringBuilder();
			if (this.Component is IWijmoWidgetSupport)
			{
				foreach (WijmoResourceInfo resource in WijmoResourceManager.GetScriptReferenceForControl(this.Component as IWijmoWidgetSupport))
				{
					sb2.AppendLine(GetScriptReference(resource));
				}
			}
			return sb2.ToString();
		}

		private string GetScriptDescriptors()
		{
			string scriptBody = "";
			foreach (WidgetDescriptor desc in (this.Component as IScriptControl).GetScriptDescriptors())
			{
				scriptBody += GetScriptInternal(desc);
			}
			return scriptBody;
		}

		private string GetScriptInternal(WidgetDescriptor desc)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("$(\"#");
			sb.Append((Component as C1TargetDataBoundControlBase).ClientID);
			sb.Append("\").");
			sb.Append(desc.Type);
			sb.Append('(');
			sb.Append(desc.Options);
			sb.Append(");");
			return sb.ToString();
		}

		internal virtual void BuildSeriesStyles()
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["SeriesStyles"];
			InvokeTransactedChange(Component,
				new TransactedChangeCallback(EditCollectionCallback),
				prop, C1Localizer.GetString("DorviRoCore.SmartTag.SeriesStyles"), prop);
		}

		internal virtual void BuildSeriesHoverStyles()
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["SeriesHoverStyles"];
			InvokeTransactedChange(Component,
				new TransactedChangeCallback(EditCollectionCallback),
				prop, C1Localizer.GetString("DorviRoCore.SmartTag.SeriesHoverStyles"), prop);
		}

		internal void BuildSeriesList()
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["SeriesList"];
			InvokeTransactedChange(Component,
				new TransactedChangeCallback(EditCollectionCallback),
				prop, C1Localizer.GetString("DorviRoCore.SmartTag.SeriesList"), prop);
		}

		internal void BuildAnnotations()
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["Annotations"];
			InvokeTransactedChange(Component,
				new TransactedChangeCallback(EditAnnotationCollectionCallback),
				prop, C1Localizer.GetString("DorviRoCore.SmartTag.Annotations"), prop);
		}

		internal bool EditAnnotationCollectionCallback(object context)
		{
			IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));

			PropertyDescriptor prop = (PropertyDescriptor)context;
			CollectionEditor uiCollection = new C1.Web.Wijmo.Controls.DorviRo.AnnotationCollectionEditor(prop.PropertyType);
			uiCollection.EditValue(new TypeDescriptorContext(designerHost, prop, Component),
															new WindowsFormsEditorServiceHelper(this),
																prop.GetValue(Component));
			return true;
		}

		internal bool EditCollectionCallback(object context)
		{
			IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));

			PropertyDescriptor prop = (PropertyDescriptor)context;
			CollectionEditor uiCollection = new System.Web.UI.Design.WebControls.ListItemsCollectionEditor(prop.PropertyType);
			uiCollection.EditValue(new TypeDescriptorContext(designerHost, prop, Component),
															new WindowsFormsEditorServiceHelper(this),
																prop.GetValue(Component));
			return true;
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection coll = new DesignerActionListCollection();
				coll.AddRange(base.ActionLists);
				coll.Add(CreateChartCoreDesignerActionList());
				return coll;
			}
		}

#region desginer smart tag

		#region smart tag actionlist
		//http://msdn.microsoft.com/en-us/library/huyks5wz.aspx
		internal virtual DorviRoCoreDesignerActionList CreateChartCoreDesignerActionList()
		{
			return new DorviRoCoreDesignerActionList(this);
		}
		#endregion
#endregion

	}
}
