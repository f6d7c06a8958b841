/*
 * Designer for the zoom panel as a scrollable container control. It adds an about verb that calls
 * the panel's AboutBox by reflection. When the panel has no border, it draws a dashed outline at
 * design time so its bounds stay visible. It also appends a smart-tag list with ZoomPolicies
 * editing and about items to the base lists. The painting code casts Component to Panel, so it
 * relies on a Panel-derived component.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

namespace C1.Win.TouchToolKit.Design
{
	#region GcZoomPanelDesigner

	[Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
	class GcZoomPanelDesigner : ScrollableControlDesigner
	{
		public GcZoomPanelDesigner()
		{
			AutoResizeHandles = true;
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			string aboutVerbText = string.Format(Design.SR.GetString("ContextMenu.About.C1"), component.GetType().Name);
			Verbs.Add(new DesignerVerb(aboutVerbText, ShowAboutBox));
		}

		void ShowAboutBox(object sender, EventArgs e)
		{
			try
			{
				Component.GetType().GetMethod("AboutBox").Invoke(Component, null);
			}
			catch { }
		}

		protected virtual void DrawBorder(Graphics graphics)
		{
			Panel c = (Panel)this.Component;
			if (c != null && c.Visible)
			{
				Pen pen = BorderPen;
				Rectangle r = Control.ClientRectangle;
				// DrawRectangle covers Width + 1 pixels, so a 100 by 50 client area becomes
				// 0,0,99,49 and the right and bottom edges land inside the control.
				r.Width--;
				r.Height--;
				graphics.DrawRectangle(pen, r);
				pen.Dispose();
			}
		}
		
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			if (((Panel)this.Component).BorderStyle == BorderStyle.None)
				DrawBorder(pe.Graphics);
			base.OnPaintAdornments(pe);
		}

		protected Pen BorderPen
		{
			get
			{
				// Picks a contrasting colour: a dark background (brightness below 0.5, such as
				// black at 0) gets a lighter line, and a light one gets a darker line. Each get
				// returns a new Pen that the caller must dispose, as DrawBorder does.
				return new Pen(Control.BackColor.GetBrightness() < 0.5 ?
					ControlPaint.Light(Control.BackColor) :
					ControlPaint.Dark(Control.BackColor))
				{
					DashStyle = DashStyle.Dash
				};
			}
		}

		private DesignerActionListCollection _actionLists;

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The base lists are fetched once and the panel list is added to them; caching
				// keeps later calls from adding it again.
				if (_actionLists == null)
				{
					_actionLists = base.ActionLists;
					_actionLists.Add(new GcZoomPanelActionList(this));
				}
				return _actionLists;
			}
		}

		#region ActionListItem

		[SmartAssembly.Attributes.DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal class GcZoomPanelActionList : DesignerActionList
		{
			GcZoomPanelDesigner _gcZoomPanelDesigner;

			public GcZoomPanelActionList(GcZoomPanelDesigner gcZoomPanelDesigner)
				: base(gcZoomPanelDesigner.Component)
			{
				_gcZoomPanelDesigner = gcZoomPanelDesigner;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection actionItems = new DesignerActionItemCollection();
				actionItems.Add(new DesignerActionMethodItem(this, "EditZoomPolicies", Design.SR.GetString("SmartTag.Edit ZoomPolicies")));
				string aboutVerbText = string.Format(Design.SR.GetString("ContextMenu.About.C1"), Component.GetType().Name);
				actionItems.Add(new DesignerActionMethodItem(this, "ShowAboutBox", aboutVerbText, "About", true));
				return actionItems;
			}

			public void EditZoomPolicies()
			{
				this._gcZoomPanelDesigner.RaiseComponentChanging(TypeDescriptor.GetProperties(typeof(C1ZoomPanel))["ZoomPolicies"]);
				EditorServiceContext.EditValue(this._gcZoomPanelDesigner, this._gcZoomPanelDesigner.Component, "ZoomPolicies");
				this._gcZoomPanelDesigner.RaiseComponentChanged(TypeDescriptor.GetProperties(typeof(C1ZoomPanel))["ZoomPolicies"], null, null);
			}

			public void ShowAboutBox()
			{
				C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Component);
			}
		}
		#endregion
	}
	#endregion
}
