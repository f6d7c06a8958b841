/*
 * Maintains a designer's custom glyphs and mirrors them into one Adorner registered with the
 * BehaviorService. It routes the adorner's mouse events through the nested Behavior into hover
 * tracking and per-glyph state, and shows drop-down forms and menus while the designer action
 * lists are held aside. GlyphBaseCollection calls back into the manager on every insert, replace
 * or remove, so the adorner is rebuilt from the glyph tree. StatusGlyph subscribes to the
 * manager's events to show the hovered glyph's status text under the control. The constructor must
 * run before glyphs are added, because it creates the adorner that RebuildGlyphs fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.ComponentModel;
using C1.Util.Design.Floaties;
using C1.Util.Win;

namespace C1.Win.FenleVel.Design
{
	#region GlyphManager

	/// <summary>
	/// Owns the glyph tree, the adorner that shows it and whichever drop-down form, menu or popup
	/// floatie is currently open; only one form and one menu are kept at a time.
	/// </summary>
	internal class GlyphManager : IGlyphCollectionOwner, IDisposable
	{
		private FenleVelDesignerBase _designer;
		private GlyphBaseCollection _glyphs;
		private Behavior _behavior;
		private Adorner _adorner;

		/// <summary>
		/// The committed hover glyph, whose chain of parents carries the Active state.
		/// </summary>
		private GlyphBase _glyphUnderMouse;
		/// <summary>
		/// Hover recorded while a drop-down is open or the UI is disabled; the closed handlers
		/// apply it once the drop-down goes away.
		/// </summary>
		private GlyphBase _tempGlyphUnderMouse;

		private ToolFormBase _dropDownForm;
		private ContextMenuStrip _dropDownMenu;
		
		private FloatieBase	_popupFloatie;
		
		private StatusGlyph _statusGlyph;

		private EventHandler _glyphUnderMouseChanged;
		private EventHandler _beforeShowForm;
		private EventHandler _afterHideForm;
		private DesignerToolTip _toolTip;

		/// <summary>
		/// Action lists saved by OnBeforeShowForm and re-added by OnAfterHideForm; null when
		/// nothing is held aside.
		/// </summary>
		private Dictionary<IComponent, DesignerActionListCollection> _tempDesignerActionLists;

		/// <summary>
		/// Returns true, meaning the message is consumed, only when a left press outside the open
		/// form has closed it. The check uses the screen cursor position because a top-level form's
		/// Bounds are in screen coordinates.
		/// </summary>
		public bool HandleMessage(ref System.Windows.Forms.Message m)
		{
			switch(m.Msg)
			{
				// close the dropped down form when user clicked outside of it
				case (int)Win32.Msgs.WM_LBUTTONDOWN:
					if(_dropDownForm != null)
					{							
						Point cursorPt = System.Windows.Forms.Cursor.Position;
						if(!_dropDownForm.Bounds.Contains(cursorPt))
						{
							_dropDownForm.Close();				
							return true;
						}
					}
					break;
			}
			return false;
		}
		
		public GlyphManager(FenleVelDesignerBase designer)
		{
			_designer = designer;
			_glyphs = new GlyphBaseCollection(this);		
			_behavior = new Behavior(this);
			_adorner = new Adorner();		
			_toolTip = new DesignerToolTip(this);	
			_designer.BehaviorService.Adorners.Add(_adorner);	
		}

		#region Events

		/// <summary>
		/// Builds the new flags in TempState on both the old and the new parent chains before
		/// copying them to State. Example: if old glyph A and new glyph B share parent P, the first
		/// pass clears P's Active flag and the second sets it again, so P's State never sees the
		/// cleared value.
		/// </summary>
		void SetGlyphUnderMouse(GlyphBase value)
		{
			if(_glyphUnderMouse!=null)
			{
				_glyphUnderMouse.TempState &= ~GlyphStateEnum.UnderMouse;

				GlyphBase g =_glyphUnderMouse;
				while(g!=null)
				{
					g.TempState &= ~GlyphStateEnum.Active;
					g = g.Parent;
				}				
			}

			if(value!=null)
			{				
				value.TempState |= GlyphStateEnum.UnderMouse;
				
				GlyphBase g = value;
				while(g!=null)
				{
					g.TempState |= GlyphStateEnum.Active;
					g = g.Parent;
				}
			}

			// update managed state after the iteration with _glyphUnderMouse to prevent loop 
			GlyphBase g1 = _glyphUnderMouse;
			while(g1!=null)
			{
				g1.State = g1.TempState;
				g1 = g1.Parent;
			}

			GlyphBase g2 = value;
			while(g2!=null)
			{
				g2.State = g2.TempState;
				g2 = g2.Parent;
			}

			_glyphUnderMouse = value;
			_tempGlyphUnderMouse = value;

			// An empty tooltip is used when nothing is hovered.
			if(_toolTip != null)
				_toolTip.Text = (_glyphUnderMouse == null) ? string.Empty : _glyphUnderMouse.ToolTipText;

			OnGlyphUnderMouseChanged();		
		}

		internal void SetStatusText(string text)
		{
			if(_statusGlyph != null)
				_statusGlyph.Text = text;
		}

		/// <summary>
		/// Applies the hover that was recorded while the menu was open, then restores the action
		/// lists.
		/// </summary>
		void DropDownMenuClosed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			_dropDownMenu = null;
			GlyphUnderMouse = _tempGlyphUnderMouse;
			OnAfterHideForm();
		}

		/// <summary>
		/// Resets the InOwnerDropDown flag that ShowFormAsFloatieDropDown set on the owning
		/// floatie.
		/// </summary>
		void DropDownFormClosed(object sender, FormClosedEventArgs e)
		{
			FloatieBase floatie = _dropDownForm.Owner as FloatieBase;
			if(floatie != null)
				floatie.InOwnerDropDown = false;
			_dropDownForm = null;		
			GlyphUnderMouse = _tempGlyphUnderMouse;
			OnAfterHideForm();
		}
		#endregion

		/// <summary>
		/// Inserting at index 0 reverses the order and puts children ahead of their parent.
		/// Example: top-level [A(a1, a2), B] yields [B, a2, a1, A].
		/// </summary>
		void AddGlyphs(GlyphBaseCollection glyphs, IList dest)
		{
			foreach(GlyphBase g in glyphs)
			{
				dest.Insert(0, g);
				if(g.HasChildren)
					AddGlyphs(g.Children, dest);
			}
		}

		#region Events
		public event EventHandler GlyphUnderMouseChanged
		{
			add { _glyphUnderMouseChanged += value; }
			remove { _glyphUnderMouseChanged -= value; }
		}

		void OnGlyphUnderMouseChanged()
		{
			if(_glyphUnderMouseChanged != null)
				_glyphUnderMouseChanged(this, EventArgs.Empty);
		}

		public event EventHandler BeforeShowForm
		{
			add { _beforeShowForm += value; }
			remove { _beforeShowForm -= value; }
		}      
		/// <summary>
		/// Snapshots every component's action lists into a fresh dictionary, then clears the
		/// service; the snapshot is taken before subscribers are told.
		/// </summary>
		void OnBeforeShowForm()
		{
			// temporarily remove the designer action lists while a form or menu is shown
			if(Control != null && Control.Site != null)
			{			
				DesignerActionService ds = Control.Site.GetService(typeof(DesignerActionService)) as DesignerActionService;
				
				if(ds != null)
				{
					_tempDesignerActionLists = new Dictionary<IComponent, DesignerActionListCollection>();
					
					foreach(IComponent comp in Control.Site.Container.Components)
						_tempDesignerActionLists.Add(comp, ds.GetComponentActions(comp));
					
					ds.Clear();				
				}
			}
			if(_beforeShowForm != null)
				_beforeShowForm(this, EventArgs.Empty);
		}

		public event EventHandler AfterHideForm
		{
			add { _afterHideForm += value; }
			remove { _afterHideForm -= value; }
		}      
		/// <summary>
		/// Re-adds each saved list and nulls the dictionary, so a second call restores nothing.
		/// This is reached through the closed handlers after a form or menu goes away.
		/// </summary>
		void OnAfterHideForm()
		{
			// restore the designer action lists
			if(_tempDesignerActionLists != null)
			{
				DesignerActionService ds = Control.Site.GetService(typeof(DesignerActionService)) as DesignerActionService;
				if(ds != null)
				{
					foreach(IComponent comp in _tempDesignerActionLists.Keys)
						ds.Add(comp, _tempDesignerActionLists[comp]);
				}
				_tempDesignerActionLists = null;
			}


			if(_afterHideForm != null)
				_afterHideForm(this, EventArgs.Empty);
		}
		
		/// <summary>
		/// Posts a message rather than acting at once. Posting only queues it, so it is processed
		/// after the current change notification returns, and nothing is posted before the control
		/// has a window handle.
		/// </summary>
		public virtual void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if(Control != null && Control.IsHandleCreated)
			{
				Win32.PostMessage(Control.Handle, 
					(uint)Win32.Msgs.WM_USER + 0x100, 
					IntPtr.Zero, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Does nothing when the host is not an IDesignerHost or the component's designer is not a
		/// FenleVelDesignerBase.
		/// </summary>
		public static void Handle_C1WM_COMPONENTCHANGED(object srvIDesignerHost, IComponent component)
		{
			IDesignerHost host = srvIDesignerHost as IDesignerHost;
			if(host != null)
			{
				// Resolves the component's designer through the host, then repositions all of that
				// designer's glyphs.
				FenleVelDesignerBase designer = host.GetDesigner(component) as FenleVelDesignerBase;
				if(designer != null && designer.Manager != null)
					designer.Manager.UpdateGlyphsPositions();
			}
		}	
		
		public virtual void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
		}

		public virtual void OnComponentAdded(object sender, ComponentEventArgs e)
		{
		}
	 	#endregion

		/// <summary>
		/// Casts every adorner glyph to GlyphBase, relying on RebuildGlyphs being what fills the
		/// adorner.
		/// </summary>
		public void UpdateGlyphsPositions()
		{
			foreach(Glyph g in Adorner.Glyphs)
				((GlyphBase)g).UpdatePosition();		
		}


		/// <summary>
		/// Runs after every collection change and does nothing after Dispose. The status glyph is
		/// looked up among the top-level glyphs only, and the first one found wins.
		/// </summary>
		public void RebuildGlyphs()
		{
			if(_adorner == null)
				return;
			_adorner.Glyphs.Clear();			
			AddGlyphs(_glyphs, _adorner.Glyphs);
			_statusGlyph = null;
			foreach(object g in _glyphs)
			{
				if(g is StatusGlyph)
				{
					_statusGlyph = (StatusGlyph)g;
					break;
				}
			}
		}


		/// <summary>
		/// Closing the previous menu runs its Closed handler, which nulls the field and restores
		/// action lists, before the new menu is stored. The lists are cleared again before the new
		/// menu appears.
		/// </summary>
		public void ShowMenu(ContextMenuStrip menu, Point position)
		{
			if(_dropDownMenu != null)
				_dropDownMenu.Close(ToolStripDropDownCloseReason.CloseCalled);

			_dropDownMenu = menu;
			_dropDownMenu.Closed += new ToolStripDropDownClosedEventHandler(this.DropDownMenuClosed);
			OnBeforeShowForm();
			_dropDownMenu.Show(position);
		}

		// show form as a modal dialog owned by the control
		public void ShowFormModal(GlyphBase glyph, ToolFormBase form, Point position)
		{
			if(_dropDownForm != null)       
				_dropDownForm.Close(); 
			
			_dropDownForm = form;        
			
			_dropDownForm.Location = position; 
			_dropDownForm.Glyph = glyph;       
		
			OnBeforeShowForm();
			_dropDownForm.ShowDialog(this.Control);
			DropDownFormClosed(_dropDownForm, new FormClosedEventArgs(CloseReason.UserClosing));
		}

		// show form as drop down. Parent's form will not loose focus
		// why we need it? if we set the owner, for this form, then
		// form shows above all desktop windows
		public void ShowForm(GlyphBase glyph, ToolFormBase form, Point position)
		{
			if(_dropDownForm != null)
				_dropDownForm.Close();

			_dropDownForm = form;
			_dropDownForm.FormClosed += new FormClosedEventHandler(DropDownFormClosed);
            
			_dropDownForm.Location = position;
			_dropDownForm.Glyph = glyph;
			
			OnBeforeShowForm();

		    	_dropDownForm.Show();
		}

		/// <summary>
		/// Converts the button bounds from adorner coordinates to a screen point under the button.
		/// Example: adorner origin (100,500), button Left 10, Top 20, Bottom 36 gives (110,536). A
		/// form 200 wide with a right edge at 250 moves to X 50. A form 300 high with a bottom at
		/// 800 flips above the button, to 536-36+20-300 = 220.
		/// </summary>
		public void ShowForm(GlyphBase glyph, ToolFormBase form, Rectangle dropDownButtonBounds)
		{
			Point pos = BehaviorService.AdornerWindowToScreen();
			Screen scr = Screen.FromControl(Control);
			
			pos.X += dropDownButtonBounds.Left;
			pos.Y += dropDownButtonBounds.Bottom;

			// adjest position and check if it is out of entire screen
			if(pos.X + form.Width > scr.WorkingArea.Right)
			{
				Rectangle b = scr.WorkingArea;
				pos.X = b.Right - form.Width;
			}
			if(pos.Y + form.Height > scr.WorkingArea.Bottom)
			{
				pos.Y = pos.Y - dropDownButtonBounds.Bottom + dropDownButtonBounds.Top - form.Height;
			}

			ShowForm(glyph, form, pos);
		}


		/// <summary>
		/// Anchors the form under the floatie item in screen coordinates, or under the whole
		/// floatie when no item is given. Marking the floatie InOwnerDropDown pairs with the reset
		/// in DropDownFormClosed. Any exception is caught and ignored.
		/// </summary>
		public void ShowFormAsFloatieDropDown(GlyphBase glyph, FloatieBase floatie, ToolStripItem floatieItem, ToolFormBase form)
		{
			try
			{
				HideDropDown();

				Point p = floatieItem == null ? new Point(floatie.Bounds.Left, floatie.Bounds.Bottom) :floatie.ToolStrip.PointToScreen(new Point(floatieItem.Bounds.Left, floatieItem.Bounds.Bottom));
 			 
				form.Owner = floatie;
				form.TopMost = true;
				floatie.InOwnerDropDown = true;
 			 	
				ShowForm(glyph, form, p);
				// Set after showing, so the triggering glyph stays highlighted while the form is
				// open.
				GlyphUnderMouse = glyph;
			}	
			catch{}
		}

		/// <summary>
		/// Hides the drop-down form or menu.
		/// </summary>
		public void HideDropDown()
		{
			if(_dropDownForm != null)
				_dropDownForm.Close();
			if(_dropDownMenu != null)
				_dropDownMenu.Close();
		}

		// show popup floatie, prevent showing another floaties
		public void ShowingPopupFloatie(FloatieBase floatie)
		{
			_popupFloatie = floatie;
		}

		public void HiddenPopupFloatie()
		{
			_popupFloatie = null;
		}

		#region Mouse events logic
		
		/// <summary>
		/// While a drop-down is open or the UI is disabled, only the pending hover is remembered.
		/// The method returns false only when the UI is disabled; otherwise it hides a popup
		/// floatie owned by another glyph and makes g the hover glyph.
		/// </summary>
		public virtual bool OnGlyphMouseEnter(GlyphBase g)
		{
			if(DropDownActive || !Designer.EnableUI)
			{
				_tempGlyphUnderMouse = g;
				if(!Designer.EnableUI)
					return false;
			}
			else
			{
				if(_popupFloatie != null && g !=null && _popupFloatie.FloatieOwner != g)
					_popupFloatie.Hide();       

				GlyphUnderMouse = g;
			}
			
			return true;
		}

		public virtual bool OnGlyphMouseLeave(GlyphBase g)
		{
			if(DropDownActive || !Designer.EnableUI)
			{
				_tempGlyphUnderMouse = null;
				if(!Designer.EnableUI)
					return false;
			}
			else
			{				
				// Converts the cursor to adorner coordinates, the space used by glyph hit tests.
				Point adornerPos = BehaviorService.ScreenToAdornerWindow(Cursor.Position);
				// we should check whether we got mouse leave not
				// due to the showing of DesignerActionGlyph
				// the problem is that we do not know the z-order
				// of our glyphs and designerActionGlyphs

				bool hasGlyphUnderMouse = false;

				// Check whether we under system glyphs
				if(!IsPointInSystemGlyph(adornerPos))
				{					
					// check whether we under regular glyph
					// ("regular" means glyphs added by PreciewDesigner, as opposed to "system" glyphs"
					foreach(GlyphBase hg in Adorner.Glyphs)
					{
						// A non-null hit test means the cursor is still over one of the manager's
						// glyphs, so the hover is kept.
						if(hg.GetHitTest(adornerPos) != null)
						{
							hasGlyphUnderMouse = true;
							break;
						}
					}
				}

				if(!hasGlyphUnderMouse)
					GlyphUnderMouse = null;
			}

			return true;
		}

		/// <summary>
		/// Presses reach the glyph even while a drop-down is active; releases are blocked in that
		/// state.
		/// </summary>
		public virtual bool OnGlyphMouseDown(GlyphBase g, MouseButtons button, Point mouseLoc)
		{
			if(_popupFloatie != null)
				_popupFloatie.Hide();

			return g.OnMouseDown(button, mouseLoc);
		}

		public virtual bool OnGlyphMouseUp(GlyphBase g, MouseButtons button)
		{
			return (DropDownActive || !Designer.EnableUI) ? false : g.OnMouseUp(button);
		}

		/// <summary>
		/// Mouse moves are never handled here, so the default processing continues.
		/// </summary>
		public virtual bool OnGlyphMouseMove(GlyphBase g, MouseButtons button, Point mouseLoc)
		{
			return false;
		}
		#endregion

		/// <summary>
		/// The adorner is removed before _designer is nulled, because the BehaviorService property
		/// reads through Designer and would then be null.
		/// </summary>
		public void Dispose()
		{
			if(_toolTip != null)
			{
				_toolTip.Dispose();
				_toolTip = null;
			}

			if(_adorner != null)
			{
				if(BehaviorService != null)
					BehaviorService.Adorners.Remove(_adorner);
				_adorner = null;
			}

			if(_dropDownForm != null)
			{
				_dropDownForm.Close();
				_dropDownForm = null;
			}

			if(_dropDownMenu != null)
			{
				_dropDownMenu.Close();
				_dropDownMenu = null;
			}

			_designer = null;
			_glyphs = null;
			_behavior = null;
			_tempGlyphUnderMouse = null;
			_glyphUnderMouse = null;
		}

		/// <summary>
		/// Looks at other enabled adorners whose first glyph is not a GlyphBase, and within them
		/// only at glyphs whose runtime type name is DesignerActionGlyph. p must be in
		/// adorner-window coordinates.
		/// </summary>
		public bool IsPointInSystemGlyph(Point p)
		{
			// check whether we under system glyphs (smart tags, PropertyGridGlyphs)
			foreach (Adorner a in BehaviorService.Adorners)
			{
				if(a.Enabled && (a != Adorner) && a.Glyphs.Count > 0 && !(a.Glyphs[0] is GlyphBase))
				{
					// also check whether mouse is inside system glyphs
					foreach(Glyph g in a.Glyphs)
					{
						if(g.GetType().Name == "DesignerActionGlyph" && g.GetHitTest(p) != null)
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Searches top-level glyphs only for an exact type match and returns the first, or null.
		/// </summary>
		public GlyphBase FindGlyph(Type glyphType)
		{
			foreach (GlyphBase g in Glyphs)
				if(g.GetType() == glyphType)
					return g;
			return null;
		}

		/// <summary>
		/// Top-level glyphs only; the match is by toolbar reference.
		/// </summary>
		public ToolBarGlyph FindToolBarGlyph(C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar toolBar)
		{
			foreach (GlyphBase g in Glyphs)
				if(g is ToolBarGlyph && ((ToolBarGlyph)g).ToolBar == toolBar)
					return g as ToolBarGlyph;
			return null;
		}

		/// <summary>
		/// Only ToolStripItemGlyph and ToolStripItemGroupGlyph are compared, and only at the top
		/// level.
		/// </summary>
		public GlyphBase FindPreviewActionGlyph(FenleVelActionFlags previewAction)
		{
			foreach (GlyphBase g in Glyphs)
				if(g is ToolStripItemGlyph)
				{
					if(((ToolStripItemGlyph)g).PreviewAction == previewAction)
						return g;
				}
				else if(g is ToolStripItemGroupGlyph)
				{
					if(((ToolStripItemGroupGlyph)g).PreviewAction == previewAction)
						return g;
				}
			return null;
		}

		#region Properties

		/// <summary>
		/// True while a form or menu is open, or while the popup floatie is tracking.
		/// </summary>
		public bool DropDownActive
		{
			get { return _dropDownForm != null || _dropDownMenu != null || (_popupFloatie != null && _popupFloatie.IsTracking);}
		}

		public ToolFormBase DropDownForm
		{
			get { return _dropDownForm; }
		}

		public GlyphManager.Behavior ManagerBehavior
		{
			get { return _behavior; }
		}

		public FenleVelDesignerBase Designer
		{
			get { return _designer; }
		}

		public Control Control
		{
			get { return (Designer != null) ? Designer.Control : null; }
		}
				
		public BehaviorService BehaviorService
		{
			get { return (Designer != null) ? Designer.BehaviorService : null; }
		}

		public GlyphBaseCollection Glyphs
		{
			get { return _glyphs;}
		}
		
		public Adorner Adorner
		{
			get { return _adorner; }
		}

		/// <summary>
		/// Setting the current value again is ignored, so states and events are not refreshed
		/// twice.
		/// </summary>
		internal GlyphBase GlyphUnderMouse
		{
			set
			{
				if(_glyphUnderMouse == value)
					return;
			
				SetGlyphUnderMouse(value);
			}
			get { return _glyphUnderMouse;}
		}
		#endregion

		#region IGlyphCollectionOwner Members

		GlyphManager IGlyphCollectionOwner.Manager
		{
			get { return this; }
		}

		#endregion

		#region Behavior
		/// <summary>
		/// Each override casts the glyph to GlyphBase and forwards it to the manager; the returned
		/// bool tells the BehaviorService whether the event was handled.
		/// </summary>
		public class Behavior : System.Windows.Forms.Design.Behavior.Behavior
		{
			private GlyphManager _manager;
			public Behavior(GlyphManager manager)
			{
				_manager = manager;
			}

			public override bool OnMouseEnter(Glyph g)
			{
				return Manager.OnGlyphMouseEnter((GlyphBase)g);
			}
			
			public override bool OnMouseLeave(Glyph g)
			{
				return Manager.OnGlyphMouseLeave((GlyphBase)g);
			}

			public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
			{
				return Manager.OnGlyphMouseDown((GlyphBase)g, button, mouseLoc);
			}

			public override bool OnMouseUp(Glyph g, MouseButtons button)
			{
				return Manager.OnGlyphMouseUp((GlyphBase)g, button);
			}

			public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
			{
				return Manager.OnGlyphMouseMove((GlyphBase)g, button, mouseLoc);
			}

			public GlyphManager Manager
			{
				get { return _manager; }
			}
		}
		#endregion
	}
	#endregion

	#region GlyphBaseCollection - the collection of GlyphBases.
	/// <summary>
	/// The collection of the GlyphBases.
	/// </summary>
	internal class GlyphBaseCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Owner.Manager resolves to the GlyphManager to rebuild; GlyphManager returns itself.
		/// </summary>
		private IGlyphCollectionOwner _owner;

		public GlyphBaseCollection(IGlyphCollectionOwner owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Every change rebuilds the whole adorner list through the manager, and does nothing when
		/// no manager is reachable.
		/// </summary>
		private void RefreshDesignerGlyps()
		{
			if(Owner != null && Owner.Manager != null)
					Owner.Manager.RebuildGlyphs();
		}
		
		/// <summary>
		/// Owner is set before the rebuild, so the glyph is attached when the adorner is refilled.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{			
			((GlyphBase)value).Owner = this;
			RefreshDesignerGlyps();
			base.OnInsertComplete(index, value);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			((GlyphBase)newValue).Owner = this;
			((GlyphBase)oldValue).Owner = null;

			RefreshDesignerGlyps();
			base.OnSetComplete(index, oldValue, newValue);
		}
				
		protected override void OnRemoveComplete(int index, object value)
		{			
			((GlyphBase)value).Owner = null;		
			RefreshDesignerGlyps();
			base.OnRemoveComplete(index, value);
		}

		/// <summary>
		/// AddedToCollection runs after List.Add, so OnInsertComplete has already set Owner and
		/// rebuilt the adorner.
		/// </summary>
		public int Add(GlyphBase g)
		{
			int res = List.Add(g);
			g.AddedToCollection();
			return res;
		}

		/// <summary>
		/// Compares by reference and returns -1 when the glyph is absent.
		/// </summary>
		public int IndexOf(GlyphBase g)
		{
			for(int i = 0; i < Count; i++)
				if(this[i] == g)
					return i;
			return -1;
		}

		// returns Owner
		public IGlyphCollectionOwner Owner
		{
			get { return _owner; }
		}

		public GlyphBase this[int index]
		{
			get { return (GlyphBase)List[index]; }
			set { List[index] = value; }
		}
	}
	#endregion

	#region Glyphs
	/// <summary>
	/// Status glyph serves as a status bar of PrintPreviewControl
	/// </summary>
	internal class StatusGlyph : GlyphBase
	{
		protected string _text = string.Empty;

		/// <summary>
		/// Subscribes in the constructor, so the manager must exist before the glyph is created.
		/// </summary>
		public StatusGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
			manager.GlyphUnderMouseChanged += new EventHandler(manager_GlyphUnderMouseChanged);
			manager.BeforeShowForm += new EventHandler(manager_BeforeShowForm);
		}

		void manager_BeforeShowForm(object sender, EventArgs e)
		{
			this.Text = string.Empty;
		}

		/// <summary>
		/// Hovering the status glyph itself leaves its text unchanged.
		/// </summary>
		void manager_GlyphUnderMouseChanged(object sender, EventArgs e)
		{
			GlyphBase g = Manager.GlyphUnderMouse;
			if(g != this)
				this.Text = (g == null) ? string.Empty : g.StatusText;
		}

		/// <summary>
		/// The first Invalidate covers the old bounds; after the text changes and the position is
		/// recomputed, the second covers the new ones.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set 
			{ 
				if(_text != value)
				{
					Invalidate();					
					_text = value; 
					UpdatePosition(); 
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns no areas when there is no text. Example: text measuring 100x13 becomes 102x15 at
		/// (2, Height+3), then inflates to (0, Height+1, 106, 19) under the control before
		/// conversion to adorner coordinates.
		/// </summary>
		protected override Rectangle[] GetAreas()
		{
			if(Control == null)
				return null;

			if(String.IsNullOrEmpty(Text))
				return new Rectangle[]{};			
			SizeF sz;
			using(Graphics g = Control.CreateGraphics())
			{
				using(StringFormat fmt = MakeStringFormat())
				{
					sz = g.MeasureString(Text, Font, PointF.Empty, fmt);
				}

			}
			
			// add width for 2 pixels of the borders ellipse, and height for the 2 borders
			sz.Width += 2;
			sz.Height += 2;
			Rectangle r = new Rectangle(2, Control.Height + 3, (int)sz.Width, (int)sz.Height);
			r.Inflate(2, 2);
#pragma warning disable 618
			return new Rectangle[]{ControlToAdornerWindow(r)};
#pragma warning restore 618
		}


		protected override void InternalPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			if(!Visible || !Designer.EnableUI)
				return;

			PaintStatusBar(pe.Graphics);
		}

		void PaintStatusBar(Graphics g)
		{
			// Requires exactly one area; deflating by 2 undoes the Inflate in GetAreas, so drawing
			// uses the measured box.
			if(String.IsNullOrEmpty(Text) || m_Areas == null || m_Areas.Length != 1)
				return;
			Rectangle r = m_Areas[0];
			r.Inflate(-2, -2);

			// Alpha 192 keeps the window-colored fill partly transparent.
			using (SolidBrush b = new SolidBrush(Color.FromArgb(192, SystemColors.Window)))
			{
				GlyphUtil.DrawRoundRectangle(g, b, SystemPens.Highlight, r, 2); 
			}

			using(StringFormat fmt = MakeStringFormat())
			{
				g.DrawString(Text, Font, SystemBrushes.ControlText, r, fmt);
			}
		}

		private static StringFormat MakeStringFormat()
		{
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;
			return fmt;
		}

		static Font Font
		{
			get { return System.Windows.Forms.Control.DefaultFont; }
		}
	}
	#endregion
}
