// FlowPanel: stands in no part; written here from its callers (the toolbar's scroll panel and the menu's group panel
// lay their items out in one, the accordion and header controls set their children's flow classes through its static helpers).
// An element whose children flow in one direction, set by the CSS classes it renders.
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI
{
	/// <summary>
	/// An element whose children flow horizontally or vertically.
	/// </summary>
	public class FlowPanel : UIElement
	{
		public FlowPanel(HtmlTextWriterTag tag) : base(tag)
		{
		}

		/// <summary>The direction the children flow in.</summary>
		public Orientation Orientation
		{
			get { object o = ViewState["Orientation"]; return o == null ? Orientation.Horizontal : (Orientation)o; }
			set { ViewState["Orientation"] = value; }
		}

		/// <summary>Whether the children flow to the right side of the panel.</summary>
		public bool FlowRight
		{
			get { object o = ViewState["FlowRight"]; return o != null && (bool)o; }
			set { ViewState["FlowRight"] = value; }
		}

		/// <summary>The classes that make children flow in a direction, to the right side when flowRight.</summary>
		internal static string GetFlowCssClass(Orientation orientation, bool flowRight)
		{
			return (orientation == Orientation.Vertical ? "C1FlowVertical" : "C1FlowHorizontal") + (flowRight ? " C1FlowRight" : "");
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			string cssClass = CssClass;
			CssClass = (GetFlowCssClass(Orientation, FlowRight) + " " + cssClass).Trim();
			base.AddAttributesToRender(writer);
			CssClass = cssClass;
		}

		/// <summary>
		/// Adds the flow class to the control and its web control children, and returns their classes as they were.
		/// </summary>
		public static Dictionary<WebControl, string> SetFlowPanelOrientation(WebControl control, Orientation orientation, bool flowRight)
		{
			var saved = new Dictionary<WebControl, string>();
			string flow = GetFlowCssClass(orientation, flowRight);
			saved[control] = control.CssClass;
			control.CssClass = (control.CssClass + " " + flow).Trim();
			foreach (Control child in control.Controls)
			{
				WebControl web = child as WebControl;
				if (web != null && !saved.ContainsKey(web))
				{
					saved[web] = web.CssClass;
					web.CssClass = (web.CssClass + " " + flow + "Item").Trim();
				}
			}
			return saved;
		}

		/// <summary>Puts back the classes that SetFlowPanelOrientation saved.</summary>
		public static void RestoreOriginalCssClasses(Dictionary<WebControl, string> saved)
		{
			foreach (KeyValuePair<WebControl, string> pair in saved)
			{
				pair.Key.CssClass = pair.Value;
			}
		}
	}
}
