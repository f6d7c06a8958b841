/*
 * Provides design-time support for a navigation bar panel. PanelVisible is shadowed in the
 * designer the same way: the stored value is kept while the control is forced visible. Each newly
 * created panel gets an ID one higher than the largest ID among the container's panels. A floatie
 * and a smart-tag list offer three creation commands, all delegated to DesignHelpers. A dashed
 * border is drawn around the panel, and internal wrappers expose the protected drag-and-drop
 * handlers. The panel cannot be moved or resized and accepts only a C1NavBar as its parent
 * designer's component.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
	#region Designer

	internal class C1NavBarPanelDesigner : ScrollableControlDesigner, IFloatieHost
	{
		private ISelectionService _selectionService;
		private C1NavBarPanel _panel;
		private DesignerVerbCollection _verbs;
		PopupFloatie _floatie;

		/// <summary>
		/// _panel is set before base.Initialize runs. The real PanelVisible is then stored as the
		/// shadow value before the control is forced visible.
		/// </summary>
		public override void Initialize(IComponent c)
		{
			_panel = c as C1NavBarPanel;
			base.Initialize (c);

			_selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;

			if(_panel != null)
			{
				this.PanelVisible = _panel.PanelVisible;
				_panel.PanelVisible = true;
			}

			InitializeFloatieSupport();
		}

		/// <summary>
		/// The floatie is released whether or not disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_floatie != null)
			{
				_floatie.Dispose();
				_floatie = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Scans every C1NavBarPanel in the site's container, including this one, for the highest
		/// ID. For example, panels with IDs 1 and 3 give this panel ID 4. An unsited panel gets ID
		/// 1.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			C1NavBarPanel comp = this.Component as C1NavBarPanel;
			base.InitializeNewComponent (defaultValues);
			int id = 0;
			if(this.Component.Site != null)
			{
				foreach(object o in this.Component.Site.Container.Components)
				{
					if(o is C1NavBarPanel)
						id = Math.Max(id, ((C1NavBarPanel)o).ID);
				}
			}
			comp.ID = id+1;
		}

		/// <summary>
		/// Returns null while the navigation bar designer's tool window is open. Otherwise it
		/// builds a new collection on every call: the visual style list, the panel list, the base
		/// lists, then the command list.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				C1NavBarDesigner zentaToer = DesignHelper.GetComponentDesigner(_panel.NavBar) as C1NavBarDesigner;
				if(zentaToer != null)
				{
					if(zentaToer.Manager != null && zentaToer.Manager.IsToolWindowOpen)
						return null;
				}

				DesignerActionListCollection dac = new DesignerActionListCollection();

				dac.Add(new VisualStyleActionList(Component));
				dac.Add(new C1NavBarPanelActionList(this));
					
				dac.AddRange(base.ActionLists); 

				dac.Add(new CommandDesignerActionList(Component));
				return dac;
			}
		}

		/// <summary>
		/// Built once, holding the base verbs followed by the About verb.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if(_verbs == null)
				{
					_verbs = new DesignerVerbCollection();
					_verbs.AddRange(base.Verbs);
					_verbs.Add(new CommandAboutVerb(this.Component));
				}
				return _verbs;
			}
		}

		#region Floatie

		/// <summary>
		/// Creates three floatie buttons that add a section header, a horizontal rule and a docked
		/// panel to this panel.
		/// </summary>
		private void InitializeFloatieSupport()
		{
			_floatie = new PopupFloatie(this);

			ToolStripButton tsb = new ToolStripButton();
			tsb.Image = ImageStore.NewNavSectionHdr;
			tsb.Click += new System.EventHandler(this.OnBtnAddSectClick);
			tsb.ToolTipText = DesignStrings.CreateSectionHeaderActionText;
			_floatie.Items.Add(tsb);

			ToolStripButton tsb2 = new ToolStripButton();
			tsb2.Image = ImageStore.NewNavHorzRule;
			tsb2.Click += new System.EventHandler(this.OnBtnAddRuleClick);
			tsb2.ToolTipText = DesignStrings.CreateHorizontalRuleActionText;
			_floatie.Items.Add(tsb2);

			ToolStripButton tsb3 = new ToolStripButton();
			tsb3.Image = ImageStore.NewNavPanel;
			tsb3.Click += new System.EventHandler(this.OnBtnAddPanelClick);
			tsb3.ToolTipText = DesignStrings.CreateDockedPanelActionText;
			_floatie.Items.Add(tsb3);
		}

		private void OnBtnAddSectClick(object sender, System.EventArgs e)
		{
			DesignHelpers.AddSectionHeader(_panel);
		}

		private void OnBtnAddRuleClick(object sender, System.EventArgs e)
		{
			DesignHelpers.AddHorizontalRule(_panel);
		}

		private void OnBtnAddPanelClick(object sender, System.EventArgs e)
		{
			DesignHelpers.AddPanelPage(_panel);
		}

		#endregion

		/// <summary>
		/// The parent designer's own component must be a C1NavBar. A panel nested deeper is
		/// rejected.
		/// </summary>
		public override bool CanBeParentedTo(System.ComponentModel.Design.IDesigner parentDesigner)
		{
			return parentDesigner != null && 
				parentDesigner.Component is C1NavBar;
		}

		/// <summary>
		/// Removes the grid properties and redirects PanelVisible to the designer's shadow
		/// property, so edits do not change the control, which stays visible during design.
		/// </summary>
		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties (props);

			props.Remove("DrawGrid");
			props.Remove("GridSize");
			props.Remove("SnapToGrid");

			props["PanelVisible"] = TypeDescriptor.CreateProperty(GetType(),
				(PropertyDescriptor)props["PanelVisible"], new Attribute[0]);
		}

		#region Private methods

		/// <summary>
		/// Reads as true until a shadow value has been stored.
		/// </summary>
		[DefaultValue(true)]
		public bool PanelVisible
		{
			get 
			{
				return !ShadowProperties.Contains("PanelVisible") || (bool)ShadowProperties["PanelVisible"];
			}
			set 
			{
				ShadowProperties["PanelVisible"] = value;
			}
		}

		/// <summary>
		/// OnSetCursor runs first so that Cursor.Current holds the designer's chosen cursor. The
		/// body glyph is then created with empty bounds.
		/// </summary>
		protected override ControlBodyGlyph GetControlGlyph(GlyphSelectionType selectionType)
		{
			OnSetCursor();
			return new ControlBodyGlyph(Rectangle.Empty, Cursor.Current, (IComponent)Control, (ControlDesigner)this);
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Clears the move and all resize flags from the base rules and keeps the rest.
		/// </summary>
		public override SelectionRules SelectionRules
		{
			get
			{
				return base.SelectionRules & ~(SelectionRules.Moveable | SelectionRules.AllSizeable);
			}
		}
		#endregion

		#region Properties
		public C1NavBarPanel Panel
		{
			get{return _panel;}
		}

		#endregion

		#region Internal methods (via reflection)

		/// <summary>
		/// These internal wrappers let other code in the assembly pass drag-and-drop events to the
		/// protected ControlDesigner handlers.
		/// </summary>
		internal void IntOnDragDrop(System.Windows.Forms.DragEventArgs de)
		{
			OnDragDrop(de);
		}
		
		internal void IntOnDragEnter(System.Windows.Forms.DragEventArgs de)
		{
			OnDragEnter(de);
		}
	
		internal void IntOnDragLeave(System.EventArgs e)
		{
			OnDragLeave(e);
		}

		internal void IntOnDragOver(System.Windows.Forms.DragEventArgs e)
		{
			OnDragOver(e);
		}

		internal void IntOnGiveFeedback(System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			OnGiveFeedback(e);
		}

		/// <summary>
		/// Picks a border color that contrasts with the back color: a dark color (brightness below
		/// 0.5) is lightened and a light one is darkened. The width and height are reduced by one
		/// because DrawRectangle covers width + 1 pixels, which keeps the right and bottom edges
		/// inside the client area.
		/// </summary>
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			if(_panel.Visible)
			{
				Color color = _panel.BackColor;
				if(color.GetBrightness() < 0.5)
					color = ControlPaint.Light(color);
				else
					color = ControlPaint.Dark(color);
				Pen pen = new Pen(color);
				pen.DashStyle = DashStyle.Dash;

				Rectangle rc = _panel.ClientRectangle;
				rc.Width--;
				rc.Height--;

				pe.Graphics.DrawRectangle(pen, rc);
				pen.Dispose();
			}
			base.OnPaintAdornments (pe);
		}
		#endregion
		#region IFloatieHost Members

		Control IFloatieHost.Control
		{
			get 
			{
				return _panel;
			}
		}

		/// <summary>
		/// Returns false when the navigation bar has no designer or its UI is disabled. Otherwise
		/// it returns true if the panel is selected, or if the navigation bar is selected and its
		/// SelectedPanel is this panel.
		/// </summary>
		bool IFloatieHost.ControlSelected
		{
			get 
			{
				// don't show floatie if no UI
				C1NavBarDesigner navBarDesigner = C1NavBarDesigner.GetNavBarDesigner(_panel.NavBar);
				if(navBarDesigner == null || !navBarDesigner._enableUI)
					return false;
				
				object objSelected = null;
				if(this._selectionService!=null)
					objSelected = this._selectionService.PrimarySelection;
				if(objSelected == this._panel)
					return true;
				if(objSelected == null)
					return false;
				if(objSelected != _panel.NavBar)
					return false;

				return ((C1NavBar)_panel.NavBar).SelectedPanel == _panel;
			}
		}

		Form IFloatieHost.OwnerForm
		{
			get 
			{
				return _panel.FindForm();
			}
		}

		IDesignerEventService IFloatieHost.DesignerEventService
		{
			get
			{
				return  this.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			}
		}

		bool IFloatieHost.InsideOwner
		{
			get 
			{
				return _panel.ClientRectangle.Contains(_panel.PointToClient(Control.MousePosition));
			}
		}

		/// <summary>
		/// Sets the floatie above the panel by the style's header height, 72 pixels from the right
		/// edge. For a panel 200 wide with a 24-pixel header, this gives client point (128, -24),
		/// which is then converted to screen coordinates.
		/// </summary>
		Point IFloatieHost.Position
		{
			get 
			{
				Point pt = _panel.ClientRectangle.Location;
				pt.Y -= _panel.NavBar.Style.Panel.Header.Height;
				int ret = _panel.Width - 72;
				pt.X += ret;
		
				return _panel.PointToScreen(pt);
			}
		}

		double IFloatieHost.Opacity
		{
			get {return 1;}
		}

		void IFloatieHost.OnFloatieShowing()
		{
		}

		void IFloatieHost.OnFloatieHidden()
		{
		}

		#endregion
		/// <summary>
		/// Returns null when the panel is not sited, has no designer host, or the host is still
		/// loading.
		/// </summary>
		internal static C1NavBarPanelDesigner GetNavBarPanelDesigner(C1NavBarPanel panel)
		{
			if(panel == null || panel.Site == null)
				return null;
			
			IDesignerHost host = panel.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host == null || host.Loading)
				return null;

			return host.GetDesigner(panel) as C1NavBarPanelDesigner;
		}
	}
	#endregion

	#region ActionList

	/// <summary>
	/// AutoShow is turned off, so the smart-tag panel does not open by itself when a panel is
	/// added.
	/// </summary>
	internal class C1NavBarPanelActionList : System.ComponentModel.Design.DesignerActionList
	{
		C1NavBarPanelDesigner _parent;
		internal C1NavBarPanelActionList(C1NavBarPanelDesigner parent) : base(parent.Component)
		{
			_parent = parent;
			AutoShow = false;
		}

		/// <summary>
		/// Each item passes true for the last constructor argument, which also makes it appear as a
		/// designer verb.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection	dac = new DesignerActionItemCollection();

			dac.Add(new DesignerActionMethodItem(this, "CreateSectionHeader", 
				DesignStrings.CreateSectionHeaderActionText,
				true));
			dac.Add(new DesignerActionMethodItem(this, "CreateHorizontalRule", 
				DesignStrings.CreateHorizontalRuleActionText,
				true));
			dac.Add(new DesignerActionMethodItem(this, "CreateDockedPanel", 
				DesignStrings.CreateDockedPanelActionText,
				true));
			return dac;
		}

		public void CreateDockedPanel()
		{
			DesignHelpers.AddPanelPage(_parent.Panel);
		}

		public void CreateSectionHeader()
		{
			DesignHelpers.AddSectionHeader(_parent.Panel);
		}

		public void CreateHorizontalRule()
		{
			DesignHelpers.AddHorizontalRule(_parent.Panel);
		}
	}
	#endregion
}
