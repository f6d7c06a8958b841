/*
 * Design-time support for BrateTraBase grids in the Windows Forms designer. Initialize adds the
 * About, Styles and Designer verbs, subscribes to column resize and drag events, then reads host
 * services and installs an adorner with a glyph. Edits are bracketed by OnChanging and OnChanged,
 * which route notifications through the site's IComponentChangeService; the action lists in this
 * namespace call the same pair before setting properties. The ActionLists collection is shared,
 * and the grid and column task lists clear and refill it to switch to each other.
 */
namespace C1.Win.BrateTra.Design
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Xml.Serialization;
	using System.Collections.Generic;

	using C1.Util.Licensing;
	using C1.Util.Localization;
	using C1.Designer;
	using System.Windows.Forms.Design.Behavior;

	#region GridDesigner

	internal class GridDesigner : ControlDesigner
	{
		#region Fields

		/// <summary>
		/// Read once in InitializeServices and null if the host does not offer it; GetHitTest uses
		/// it inside a try block, and the glyph receives it.
		/// </summary>
		internal IComponentChangeService _changeService;
		internal ISelectionService _selectionService;

		internal BehaviorService _behaviorSvc;
		/// <summary>
		/// Used by the grid and column action lists to hide the smart-tag panel, swap the lists and
		/// show the panel again.
		/// </summary>
		internal DesignerActionUIService _designerActionUISvc;

		GridAdornerGlyph _glyph;

		/// <summary>
		/// Added to the behavior service in InitializeAdorners and removed in Dispose; stays null
		/// when no behavior service was found.
		/// </summary>
		internal Adorner _adorner;

		#endregion

		#region Designer actions

		DesignerActionListCollection _actions;
		/// <summary>
		/// Built lazily on first request with the grid-level list; GridTasks and ColumnTasks later
		/// clear and refill this same collection object, so it returns whichever list was added
		/// last.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new GridDesignerActionList(this,
						(ISelectionService)this.GetService(typeof(ISelectionService))));
				}

				return _actions;
			}
		}

		#endregion

		#region Initialization / termination

		/// <summary>
		/// base.Initialize runs first so Control and GetService work; services are then read before
		/// InitializeAdorners, because the adorner needs the behavior service.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// add verbs...
			Verbs.Add(new DesignerVerb(Localizer.GetString("About BrateTra..."), new EventHandler(ShowAboutBox)));
			Verbs.Add(new DesignerVerb(Localizer.GetString("Styles..."), new EventHandler(EditStyles)));
			Verbs.Add(new DesignerVerb(Localizer.GetString("Designer..."), new EventHandler(EditColumns)));

			// hook events
			BrateTraBase G = Control as BrateTraBase;
			if (G != null)
			{
				// Resizing or dragging a column with the mouse changes the grid directly, so these
				// handlers report it through OnChanged to mark the form modified.
				G.AfterResizeColumn += new RowColEventHandler(_flex_AfterResizeColumn);
				G.AfterDragColumn += new DragRowColEventHandler(_flex_AfterDragColumn);
			}

			// initialize services and adorners (for designer actions)
			InitializeServices();
			InitializeAdorners();
		}

		private void ShowAboutBox(object sender, EventArgs e)
		{
			LicGlobal.ShowAboutBox(Control);
		}

		/// <summary>
		/// Raises a changing notification before opening the style dialog and the matching changed
		/// notification only when the dialog returns OK; a cancelled dialog sends no changed
		/// notification.
		/// </summary>
		internal void EditStyles(object sender, EventArgs e)
		{
			// get grid
			BrateTraBase G = Control as BrateTraBase;
			if (G == null)
				return;

			// tell visual studio we're editing the control
			IComponentChangeService cc = (IComponentChangeService)
				G.Site.GetService(typeof(IComponentChangeService));
			if (cc != null)
				cc.OnComponentChanging(G, null);

			// edit styles
			using (GridStyleEditorForm frm = new GridStyleEditorForm(G.Styles))
				if (frm.ShowDialog() == DialogResult.OK)
					if (cc != null)
						cc.OnComponentChanged(G, null, null, null);
		}
		internal void EditColumns(object sender, EventArgs e)
		{
			// get grid
			BrateTraBase G = Control as BrateTraBase;
			if (G == null)
				return;

			// tell visual studio we're editing the control
			IComponentChangeService cc = (IComponentChangeService)
				G.Site.GetService(typeof(IComponentChangeService));
			if (cc != null)
				cc.OnComponentChanging(G, null);

			// edit columns
			using (GridColumnEditorForm frm = new GridColumnEditorForm(G))
			{
				if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					if (cc != null)
					{
						cc.OnComponentChanged(G, null, null, null);
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// unhook events
			BrateTraBase G = Control as BrateTraBase;
			if (G != null)
			{
				// Removing a newly created delegate works because delegate equality compares
				// target and method, so this undoes the subscriptions made in Initialize.
				G.AfterResizeColumn -= new RowColEventHandler(_flex_AfterResizeColumn);
				G.AfterDragColumn -= new DragRowColEventHandler(_flex_AfterDragColumn);
			}

			// If a behavior service exists, InitializeAdorners has already created and added the
			// adorner.
			if (_behaviorSvc != null && _behaviorSvc.Adorners != null)
			{
				_behaviorSvc.Adorners.Remove(_adorner);
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets the services used by this designer
		/// </summary>
		private void InitializeServices()
		{
			_changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_selectionService = GetService(typeof(ISelectionService)) as ISelectionService;

			//BehaviorService

			_behaviorSvc = GetService(typeof(BehaviorService)) as BehaviorService;

			_designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// Initialize the adorner (keeps the glyph for the action lists)
		/// </summary>
		private void InitializeAdorners()
		{
			if (_behaviorSvc != null)
			{
				_adorner = new Adorner();
				_behaviorSvc.Adorners.Add(_adorner);

				_glyph = new GridAdornerGlyph(_behaviorSvc, _changeService, _selectionService, this, _adorner);
				_adorner.Glyphs.Add(_glyph);
			}
		}

		#endregion

		#region Event handlers

		// notify designer on changes to the columns
		private void _flex_AfterResizeColumn(object sender, RowColEventArgs e)
		{
			OnChanged();
		}
		private void _flex_AfterDragColumn(object sender, DragRowColEventArgs e)
		{
			OnChanged();
		}
		/// <summary>
		/// Returns true only when the grid is sited, the site offers a change service and
		/// OnComponentChanging completes; an exception is shown in a message box and yields false,
		/// and the action lists then skip their edit.
		/// </summary>
		internal bool OnChanging()
		{
			BrateTraBase flex = Control as BrateTraBase;
			if (flex != null && flex.Site != null)
			{
				IComponentChangeService cc = (IComponentChangeService)
					flex.Site.GetService(typeof(IComponentChangeService));
				if (cc != null)
				{
					try
					{
						cc.OnComponentChanging(flex, null);
						return true;
					}
					catch (Exception x)
					{
						System.Windows.Forms.MessageBox.Show(x.Message, @"Microsoft Visual Studio");
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Sends both changing and changed with a null member, reporting the whole grid as
		/// modified; errors are shown rather than thrown, so callers carry on.
		/// </summary>
		internal void OnChanged()
		{
			BrateTraBase flex = Control as BrateTraBase;
			if (flex != null && flex.Site != null)
			{
				IComponentChangeService cc = (IComponentChangeService)
					flex.Site.GetService(typeof(IComponentChangeService));
				if (cc != null)
				{
					try
					{
						cc.OnComponentChanging(flex, null);
						cc.OnComponentChanged(flex, null, null, null);
					}
					catch (Exception x)
					{
						System.Windows.Forms.MessageBox.Show(x.Message, @"Microsoft Visual Studio");
					}
				}
			}
		}

		#endregion

		#region GetHitTest override

		/// <summary>
		/// Allow resizing, reordering and freezing columns when selected.
		/// </summary>
		/// <remarks>
		/// The standard designer doesn't allow resizing columns in designtime.
		/// We don't want to change that, just allow the user to modify the
		/// column widths once they have been manually selected.
		/// </remarks>
		protected override bool GetHitTest(Point pt)
		{
			// allow column resizing/moving when grid is selected
			if (_selectionService != null && _selectionService.GetComponentSelected(Control))
			{
				// Reached only while the grid itself is selected, and returning true hands the
				// mouse to the grid. Header, resize and freeze hits first raise a changing
				// notification; if that throws, control falls through to base.GetHitTest.
				switch (HitTestGrid(pt))
				{
					case HitTestTypeEnum.ColumnHeader:
					case HitTestTypeEnum.ColumnResize:
					case HitTestTypeEnum.ColumnFreeze:
						try
						{
							_changeService.OnComponentChanging(Control, null);
							return true;
						}
						catch
						{
						}
						break;
					// A point outside every cell region may still be on a scroll bar, which also
					// needs the mouse.
					case HitTestTypeEnum.None:
						if (HitTestScrollBars(pt))
						{
							return true;
						}
						break;
				}
			}

			// do the usual thing for all other cases
			return base.GetHitTest(pt);
		}
		// gets the hit test type for a point
		private HitTestTypeEnum HitTestGrid(Point pt)
		{
			BrateTraBase flex = Control as BrateTraBase;
			if (flex != null)
			{
				// GetHitTest supplies screen coordinates, so the point is converted before the
				// grid's own hit test; a control that is not a grid reports None.
				pt = flex.PointToClient(pt);
				return flex.HitTest(pt).Type;
			}
			return HitTestTypeEnum.None;
		}
		// We need this for scrollbar resizing.
		private bool HitTestScrollBars(Point pt)
		{
			BrateTraBase flex = Control as BrateTraBase;
			if (flex != null)
			{
				ScrollBars sb = flex.ScrollBars;
				if (sb != System.Windows.Forms.ScrollBars.None)
				{         
					Rectangle r = flex.ScrollableRectangle;
					pt = flex.PointToClient(pt);
					// True for points below the scrollable rectangle and not past its right edge.
					// Example: with Bottom 200 and Right 300, (150, 210) hits and (310, 210) does
					// not.
					return pt.Y > r.Bottom && pt.X <= r.Right;
				}
			}
			return false;
		}

		#endregion
	}

	#endregion
}
