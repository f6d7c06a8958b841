/*
 * Design-time designer for the C1List control. Initialize adds context-menu verbs (about box,
 * retrieve and clear fields, column designer, save and load layout), gathers host services and
 * subscribes to component changes and load completion. Once the host has finished loading, it
 * places an adorner holding one glyph per split and rebuilds it whenever the data source or data
 * view changes; Dispose removes it and disposes its glyphs. The designer also owns the smart-tag
 * action list collection, which the action lists swap between list-level and column-level panels.
 * Changes made outside the property system are reported through the PropBag property.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing;

using System.Collections.Generic;
using C1.Util.Localization;
using C1.Util.Licensing;
using C1.Win.C1List;

using System.Windows.Forms.Design.Behavior;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// C1List ControlDesigner class.
	/// </summary>
	internal class C1ListDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		Assembly _xasm = null;
		Control _control = null;
		DesignerVerb m_retrieveFields;
		DesignerVerb m_clearFields;
		DesignerVerb m_editColumns;
		DesignerVerb m_saveLayout;
		DesignerVerb m_loadLayout;
		DesignerActionListCollection _actions;

		/// <summary>
		/// Services cached in Initialize and fetched again when loading completes.
		/// </summary>
		IDesignerHost _designerHost = null;
		IComponentChangeService _changeService = null;
		ISelectionService _selectionService = null;

		/// <summary>
		/// Shared with glyphs and action lists, which show, hide and refresh the smart-tag panel
		/// through these.
		/// </summary>
		internal BehaviorService _behaviorSvc = null;
		internal DesignerActionUIService _designerActionUISvc = null;
		internal Adorner _adorner = null;

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			_control = (Control)component;
			_xasm = Assembly.GetAssembly(component.GetType());

      Verbs.Add(new DesignerVerb(C1Localizer.GetString("About VelteNor C1List..."), new EventHandler(DisplayAboutBox)));
			m_retrieveFields = new DesignerVerb(C1Localizer.GetString("Retrieve Fields"), new EventHandler(RetrieveFields));
			m_clearFields = new DesignerVerb(C1Localizer.GetString("Clear Fields"), new EventHandler(ClearFields));
			m_editColumns = new DesignerVerb(C1Localizer.GetString("Design..."), new EventHandler(EditColumns));
			m_saveLayout = new DesignerVerb(C1Localizer.GetString("Save layout..."), new EventHandler(SaveLayout));
			m_loadLayout = new DesignerVerb(C1Localizer.GetString("Load layout..."), new EventHandler(LoadLayout));

			Verbs.Add(m_retrieveFields);
			Verbs.Add(m_clearFields);
			Verbs.Add(m_editColumns);
			Verbs.Add(m_saveLayout);
			Verbs.Add(m_loadLayout);
			SetStatus();

			_designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			// This assumes the host service is present; adorners are built once loading ends,
			// when the splits exist (at once, below, when it already has).
			_designerHost.LoadComplete += new EventHandler(_designerHost_LoadComplete);

			_changeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if(_changeService != null)
				_changeService.ComponentChanged += new ComponentChangedEventHandler(_changeService_ComponentChanged);

			_selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;

			_behaviorSvc = this.GetService(typeof(BehaviorService)) as BehaviorService;
			_designerActionUISvc = (DesignerActionUIService)this.GetService(typeof(DesignerActionUIService));

			// When the host has already finished loading, adorners are built at once instead of
			// waiting for LoadComplete.
			if(!_designerHost.Loading)
				InitializeAdorners();
		}

		/// <summary>
		/// Detaches both handlers so the services stop calling into this designer, then removes the
		/// adorner and disposes each of its glyphs, which InitializeAdorners created as split
		/// glyphs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(_designerHost != null)
					_designerHost.LoadComplete -= new EventHandler(_designerHost_LoadComplete);

				if(_changeService != null)
					_changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);

				if(_adorner != null && _behaviorSvc != null)
				{
					_behaviorSvc.Adorners.Remove(_adorner);

					int count = _adorner.Glyphs.Count;
					for(int i = 0; i < count; i++)
					{
						C1ListGlyphBase glyph = (C1ListGlyphBase)_adorner.Glyphs[i]; 
						glyph.Dispose();
					}

					_adorner.Glyphs.Clear();
				}
			}

			base.Dispose (disposing);
		}


		/// <summary>
		/// Unsubscribes before resubscribing so the change handler is never attached twice,
		/// refreshes the cached services, and builds the adorners now that the splits exist.
		/// </summary>
		private void _designerHost_LoadComplete(object sender, EventArgs e)
		{
			if(_changeService != null)
				_changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);

			_changeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if(_changeService != null)
				_changeService.ComponentChanged += new ComponentChangedEventHandler(_changeService_ComponentChanged);

			_selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;

			_behaviorSvc = this.GetService(typeof(BehaviorService)) as BehaviorService;
			_designerActionUISvc = (DesignerActionUIService)this.GetService(typeof(DesignerActionUIService));

			InitializeAdorners();
		}

		/// <summary>
		/// Only changes to this control matter. A DataSource or DataView change can alter the
		/// splits and columns, so the adorners are rebuilt and the panel is reset to the list-level
		/// action list. Any other change, including one with no member, just refreshes the panel.
		/// </summary>
		private void _changeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if(e.Component == Control)
			{
				if(e.Member != null)
				{
					switch(e.Member.Name)
					{
						case "DataSource":
						case "DataView":
							InitializeAdorners();
							_designerActionUISvc.HideUI(this.Control);
							this.ActionLists.Clear();
							this.ActionLists.Add(new C1ListActionList(this, Control as C1List));
							_designerActionUISvc.Refresh(this.Control);
							break;
						default:
							_designerActionUISvc.Refresh(this.Control);
							break;
					}
				}
				else
				{
					_designerActionUISvc.Refresh(this.Control);
				}
			}
		}

		/// <summary>
		/// Drops any previous adorner and its glyphs, then adds a new adorner with one split glyph
		/// per split; for example, two splits give two glyphs. Each glyph receives the services,
		/// this designer and the adorner.
		/// </summary>
		internal void InitializeAdorners()
		{
			// Return early if behavior service is not available.
			if (_behaviorSvc == null)
				return;

			if(_adorner != null)
			{
				_behaviorSvc.Adorners.Remove(_adorner);
				int count = _adorner.Glyphs.Count;
				for(int i = 0; i < count; i++)
				{
					C1ListGlyphBase glyph = (C1ListGlyphBase)_adorner.Glyphs[i]; 
					glyph.Dispose();
				}

				_adorner.Glyphs.Clear();
			}

			_adorner = new Adorner();
			_behaviorSvc.Adorners.Add(_adorner);

			C1List grid = Control as C1List;
			for(int i = 0; i < grid.Splits.Count; i++)
			{
				_adorner.Glyphs.Add(new C1ListSplitGlyph(grid.Splits[i], _behaviorSvc, _changeService, _selectionService, this, _adorner));
			}
		}

		#region ** DesignerActionList

		/// <summary>
		/// Created on first request holding the list-level panel; the action lists later clear and
		/// refill this same collection.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{ 
			get
			{ 
				if (_actions == null)
				{ 
					_actions = new DesignerActionListCollection(); 
					_actions.Add(new C1ListActionList(this, (C1List)Control));
				}
				return _actions; 
			}
		}

		#endregion

		#region ** GetHitTest
		/// <summary>
		/// Reports a hit when the mouse is over the visible horizontal scrollbar of the split under
		/// it, so the control receives the mouse there at design time. The point argument is not
		/// used. The current mouse position is converted to list coordinates to find the split,
		/// then to the scrollbar's own coordinates for the test.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
			Point p = Control.MousePosition;
			C1List grid = (C1List)Control;
			p = grid.PointToClient(p);

			int i = grid.SplitContaining(p.X, p.Y);
			if(i > -1)
			{
				Split split = grid.Splits[i];
				if(split.m_horzSB.Visible)
				{
					p = grid.PointToScreen(p);
					p = split.m_horzSB.Control.PointToClient(p);
					if(split.m_horzSB.Control.ClientRectangle.Contains(p))
						return true;
				}
			}

			return base.GetHitTest (point);
		}
		#endregion

		#region ** context menu

		/// <summary>
		/// Retrieve Fields needs bound data; Clear Fields is enabled only while the layout is
		/// GridView.
		/// </summary>
		internal void SetStatus()
		{
			C1List c = Control as C1List;
			if(c != null)
			{
				m_retrieveFields.Enabled = c.m_data != null;
				m_clearFields.Enabled = c.m_layout == LayoutEnum.GridView;
			}
		}

		/// <summary>
		/// Verb states are refreshed before the menu opens, and any open smart-tag panel is hidden
		/// first.
		/// </summary>
		protected override void OnContextMenu(int x, int y)
		{
			SetStatus();
			if(_designerActionUISvc != null)
				_designerActionUISvc.HideUI(this.Control);
			base.OnContextMenu(x, y);
		}

		#endregion

		/// <summary>
		/// Writes the list's layout to a chosen file; cancelling the dialog does nothing, and no
		/// change is reported.
		/// </summary>
		private void SaveLayout(Object sender, EventArgs e)
		{
			C1List c = Control as C1List;
			if(c != null)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = C1Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
				dlg.RestoreDirectory = true;
				DialogResult result = dlg.ShowDialog();
				if(result == DialogResult.OK)
				{
					c.SaveLayout(dlg.FileName, false);
				}
			}
		}

		private void LoadLayout(Object sender, EventArgs e)
		{
			C1List c = Control as C1List;
			if(c != null)
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = C1Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
				dlg.RestoreDirectory = true;
        dlg.ValidateNames = true;
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          // Loading a layout alters the list outside its properties, so the change is reported
          // explicitly.
          c.LoadLayout(dlg.FileName);
          OnChanged();
        }
			}
		}

		internal void DisplayAboutBox(Object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(_control);
		}

		internal void RetrieveFields(Object sender, EventArgs e)
		{
			C1List c = Control as C1List;
			if(c != null)
			{
				// After deriving the layout, verb states are re-evaluated and the change is
				// reported.
				c.deriveLayout();
				SetStatus();
				OnChanged();
			}
		}

		internal void ClearFields(Object sender, EventArgs e)
		{
			C1List c = Control as C1List;
			if(c != null)
			{
				c.ClearFields();
				SetStatus();
				OnChanged();
			}
		}

		/// <summary>
		/// Raises Changing then Changed for the PropBag property so the host treats the whole list
		/// as modified; without a change service nothing is reported.
		/// </summary>
		internal void OnChanged()
		{
			if (_changeService != null)
			{
				PropertyDescriptor changing = TypeDescriptor.GetProperties(typeof(C1List))["PropBag"];
				_changeService.OnComponentChanging(Control, changing);
				_changeService.OnComponentChanged(Control, changing, null, null);
			}
		}

		internal void EditColumns()
		{
			EditColumns(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only an OK result from the column designer is reported as a change.
		/// </summary>
		void EditColumns(Object sender, EventArgs e)
		{
			C1List c = Control as C1List;
			if(c != null)
			{
				GridColumnEditorForm2 form = new GridColumnEditorForm2(c);
				DialogResult result = form.ShowDialog();
				if(result == DialogResult.OK)
				{
					OnChanged();
				}
			}
		}
	}
}
