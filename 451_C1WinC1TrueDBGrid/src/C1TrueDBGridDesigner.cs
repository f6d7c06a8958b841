/*
 * Adds design-time support for the grid: context verbs for retrieving, adding and clearing fields,
 * opening the column editor, saving and loading layouts and showing an about box, plus a lazily
 * built smart-tag action list and an adorner that carries a grid glyph. Verbs that change the grid
 * call OnChanged, which raises a change on the PropBag property so the designer serializes the new
 * state. That same notification comes back through _changeService_ComponentChanged as a PropBag
 * change, which scans the columns for expressions and may add the expression editor reference to
 * the active project. A small SortedList extension returns its distinct values as a set.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using C1.Win.C1TrueDBGrid.Designer;
using C1.Win.C1TrueDBGrid.Localization;
using EnvDTE;
using VSLangProj;
using C1.Win.ExpressionEditor;
using C1.Reflection;



namespace C1.Win.C1TrueDBGrid
{
	class TDBGridDesigner : ControlDesigner
	{
		/// <summary>
		/// Assembly that defines the designed component's runtime type, captured in Initialize.
		/// </summary>
		private Assembly _xasm;
		/// <summary>
		/// The verbs are kept as fields so OnContextMenu can set their Enabled state before the
		/// menu opens.
		/// </summary>
		DesignerVerb m_retrieveFields;
		DesignerVerb m_clearFields;
		DesignerVerb m_editColumns;
        DesignerVerb m_saveLayout;
        DesignerVerb m_loadLayout;
		DesignerVerb _addAbsent;
		/// <summary>
		/// Created on first read of ActionLists; the DataSource and DataView cases clear it and add
		/// a fresh action list.
		/// </summary>
		private DesignerActionListCollection _actions; 
		private IDesignerHost _designerHost;
		private IComponentChangeService _changeService;
		private ISelectionService _selectionService;
		/// <summary>
		/// Filled in Initialize and again on LoadComplete; it is null when the host offers no
		/// behavior service, and then no adorner is created.
		/// </summary>
		internal System.Windows.Forms.Design.Behavior.BehaviorService _behaviorSvc;
		internal DesignerActionUIService _designerActionUISvc;
		internal System.Windows.Forms.Design.Behavior.Adorner _adorner;
		private Designer.TDBGridGlyph _glyph;

		/// <summary>
		/// Base initialization runs first so Component and GetService are usable. Adorners are
		/// built last because the glyph takes the behavior, change and selection services fetched
		/// just before.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			_xasm = Assembly.GetAssembly(component.GetType());

			m_retrieveFields = new DesignerVerb(DesignStrings.RetrieveFields, new EventHandler(RetrieveFields));	
			_addAbsent = new DesignerVerb(DesignStrings.AddAbsentFields, new EventHandler(addAbsentFields));	
			m_clearFields = new DesignerVerb(DesignStrings.ClearFields, new EventHandler(ClearFields));	
			m_editColumns = new DesignerVerb(DesignStrings.Design, new EventHandler(EditColumns));
            m_saveLayout = new DesignerVerb(DesignStrings.SaveLayout, new EventHandler(SaveLayout));
            m_loadLayout = new DesignerVerb(DesignStrings.LoadLayout, new EventHandler(LoadLayout));			
			Verbs.Add(_addAbsent);
			Verbs.Add(m_retrieveFields);
			Verbs.Add(m_clearFields);
			Verbs.Add(m_editColumns);
            Verbs.Add(m_saveLayout);
            Verbs.Add(m_loadLayout);
			Verbs.Add(new DesignerVerb(DesignStrings.AboutTrueDBGrid, new EventHandler(DisplayAboutBox)));
			C1TrueDBGrid g = Component as C1TrueDBGrid;
			if (g != null)
				g.ComputeViewSize();

			_designerHost = GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as IDesignerHost;
			// Services are fetched again on LoadComplete, once the host has finished loading.
			_designerHost.LoadComplete += new EventHandler(_designerHost_LoadComplete);

			// Be sure we can get to ComponentChanged event
			this._changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (this._changeService != null)
				this._changeService.ComponentChanged += new ComponentChangedEventHandler(_changeService_ComponentChanged);

			// Detect component selections
			this._selectionService = GetService(typeof(ISelectionService)) as ISelectionService;

			// Create and populate our adorners for glyphs (design-time resizing)
			this._behaviorSvc = GetService(typeof(System.Windows.Forms.Design.Behavior.BehaviorService)) as System.Windows.Forms.Design.Behavior.BehaviorService;

			this._designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;

			InitializeAdorners();
		}

		/// <summary>
		/// Removal works with new delegate instances because delegates compare equal by target and
		/// method, so the handlers attached earlier are the ones removed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_designerHost != null)
					_designerHost.LoadComplete -= new EventHandler(_designerHost_LoadComplete);
				if (this._changeService != null)
					this._changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);
				if (this._adorner != null && this._behaviorSvc != null)
				{
					// The adorner is removed from the behavior service before its glyphs are
					// cleared, so the glyph is no longer drawn or hit-tested.
					this._behaviorSvc.Adorners.Remove(this._adorner);
					this._adorner.Glyphs.Clear();
				}
			}
			base.Dispose(disposing);
		}

		private void _designerHost_LoadComplete(object sender, EventArgs e)
		{
			// The handler is unhooked before the service is fetched again, so it is never attached
			// twice to the same service.
			if (this._changeService != null)
				this._changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);

			// Be sure we can get to ComponentChanged event
			this._changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (this._changeService != null)
				this._changeService.ComponentChanged += new ComponentChangedEventHandler(_changeService_ComponentChanged);

			// Detect component selections
			this._selectionService = GetService(typeof(ISelectionService)) as ISelectionService;

			// Create and populate our adorners for glyphs (design-time resizing)
			this._behaviorSvc = GetService(typeof(System.Windows.Forms.Design.Behavior.BehaviorService)) as System.Windows.Forms.Design.Behavior.BehaviorService;

			this._designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// This event gets fired when a property of the grid is changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _changeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// Only changes to this grid are handled; other components on the design surface are
			// ignored.
			if (e.Component == this.Control)
			{
				if (e.Member != null)
				{
					switch (e.Member.Name)
					{
						// A new data source changes which fields are available, so the panel is
						// hidden, the action list is rebuilt for the grid and the UI is refreshed.
						case "DataSource":
						case "DataView":
							this._designerActionUISvc.HideUI((IComponent)this.Control);
							ActionLists.Clear();
							ActionLists.Add(new Designer.C1TrueDBGridActionList(this, Control as C1TrueDBGrid));
							this._designerActionUISvc.Refresh((IComponent)this.Control);
							break;
						// OnChanged raises this member, so every verb edit, every OK from the
						// column editor and every layout load leads to an expression scan.
						case "PropBag":
							CheckExpressions(e.Component as C1TrueDBGrid);
							if (this._designerActionUISvc != null)
								this._designerActionUISvc.Refresh((IComponent)this.Control);
							break;
						default:
							if (this._designerActionUISvc != null)
								this._designerActionUISvc.Refresh((IComponent)this.Control);
							break;
					}
				}
				else
				{
					// refresh glyphs
					this._designerActionUISvc.Refresh((IComponent)this.Control);
				}
			}
		}

		/// <summary>
		/// When the behavior service is missing, _adorner and _glyph stay null, and Dispose then
		/// skips adorner removal.
		/// </summary>
		private void InitializeAdorners()
		{
			if (this._behaviorSvc != null)
			{  // We have the service, lets populate
				this._adorner = new System.Windows.Forms.Design.Behavior.Adorner();
				// Add the adorner so design time can access
				this._behaviorSvc.Adorners.Add(this._adorner);
				
				// Create Glyphs for all Controls
				this._glyph = new Designer.TDBGridGlyph(this._behaviorSvc, _changeService, this._selectionService, this, this._adorner);

				// Add the glyphs
				this._adorner.Glyphs.Add(this._glyph);

			}
		}

		/// <summary>
		/// Retrieve Fields is enabled only while the grid holds a data object, and Clear Fields
		/// only while the layout is Modified. The smart-tag panel is hidden so it does not overlap
		/// the menu.
		/// </summary>
		protected override void OnContextMenu(int x, int y)
		{			
			// initialize menu item state
			C1TrueDBGrid c = Control as C1TrueDBGrid;
			if (c != null)
			{
				m_retrieveFields.Enabled = c.m_data != null;
				m_clearFields.Enabled = c.m_layout == LayoutEnum.Modified;
			}
			if (_designerActionUISvc != null)
				_designerActionUISvc.HideUI((IComponent)this.Control);
			base.OnContextMenu(x,y);
		}

		#region Design time support
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The cast to C1TrueDBGrid throws if the designed control is a different type.
				if ( _actions == null )
				{
				_actions = new DesignerActionListCollection();
				_actions.Add( new C1TrueDBGridActionList(this, (C1TrueDBGrid)this.Control));  
				}
				return _actions; 
			}
		}

		private void DisplayAboutBox(object sender, EventArgs e)
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox( Component );
		}

		private void RetrieveFields(object sender, EventArgs e)
		{
			C1TrueDBGrid c = Control as C1TrueDBGrid;
			if (c != null)
			{
				// Rebuilds the columns from the data source, then reports a change so the new
				// columns are serialized.
				c.deriveLayout();
				OnChanged();
			}
		}

		private void ClearFields(object sender, EventArgs e)
		{
			C1TrueDBGrid c = Control as C1TrueDBGrid;
			if (c != null)
			{
				c.clearFields();
				OnChanged();
			}
		}

		private void addAbsentFields(object sender, EventArgs e)
		{
			C1TrueDBGrid c = Control as C1TrueDBGrid;
			if (c != null)
			{
				c.addAbsentFields();
				OnChanged();
			}
		}

		// .. fake changes to prevent designer from deleting redundant design-time properties
		internal void OnChanged()
		{
			if (_changeService != null)
			{
				// The changing/changed pair with null old and new values marks the grid dirty so
				// the designer writes it out again, without any real property value being set.
				PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(C1TrueDBGrid))["PropBag"];
				_changeService.OnComponentChanging(Control, prop);
				_changeService.OnComponentChanged(Control, prop, null, null);
			}
		}

		/// <summary>
		/// Overload that opens the column editor without sender or event arguments.
		/// </summary>
		internal void EditColumns()
		{
			EditColumns(this, EventArgs.Empty);
		}
		private void EditColumns(object sender, EventArgs e)
		{
			C1TrueDBGrid c = Control as C1TrueDBGrid;
			if (c != null)
			{
				// The grid is reported as changed only when the editor closes with OK.
				GridColumnEditorForm2 form = GridColumnEditorForm2.GetEditorForm(c);
				DialogResult res = form.ShowDialog();
				form.StartPosition = FormStartPosition.Manual;
				if (res == DialogResult.OK)
				{
					OnChanged();
				}
			}
		}

        private void SaveLayout(object sender, EventArgs e)
        {
            C1TrueDBGrid c = Control as C1TrueDBGrid;
            if (c != null)
            {
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = DesignStrings.LayoutFiles;
				dlg.RestoreDirectory = true;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// Saving only writes a file, so the grid is not reported as changed.
					c.SaveLayout(dlg.FileName, false);
				}
            }
        }

        private void LoadLayout(object sender, EventArgs e)
        {
            C1TrueDBGrid c = Control as C1TrueDBGrid;
            if (c != null)
            {
	            OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = DesignStrings.LayoutFiles;
				dlg.RestoreDirectory = true;
				dlg.ValidateNames = true;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// A loaded layout replaces the grid's current design, so OnChanged follows and
					// the result is serialized.
					c.LoadLayout(dlg.FileName);
					OnChanged();
				}
            }
        }

		protected override bool GetHitTest(Point point){

			// Works from the current screen mouse position, converted to grid client coordinates,
			// and not from the point argument.
			Point p = Control.MousePosition; 			
			C1TrueDBGrid g = Control as C1TrueDBGrid;
			p = g.PointToClient(p);
			int vsplit = g.SplitContaining(p.X, p.Y);
			// SplitContaining yields -1 when the point lies in no split.
			if (vsplit > -1) {
				Split split = g.Splits[vsplit];
				if (split.m_horzSB.Visible) {
					p = g.PointToScreen(p);
					p = split.m_horzSB.Control.PointToClient(p);
					// Returning true sends the mouse to the grid, so its horizontal scrollbar can
					// be dragged on the design surface.
					if (split.m_horzSB.Control.ClientRectangle.Contains(p)) {
						return true;// -- to allow HorizontalScrollBar to be hit by the mouse
					}
				}
			}
			return base.GetHitTest (point);
		}

		/// <summary>
		/// Iterator the references and add expression editor reference if it does not exists.
		/// </summary>
		private void AddExpressionEditorReference()
		{
			// Any exception is swallowed, so a failed attempt leaves the project unchanged and
			// does not disturb the designer.
			try
			{
				// get services
				DTE dte = (EnvDTE.DTE)this.GetService(typeof(DTE));
				if (dte == null || dte.ActiveDocument == null || dte.ActiveDocument.ProjectItem == null)
					return;
				
				// get project and references
				Project project = dte.ActiveDocument.ProjectItem.ContainingProject;
				if (project == null)
					return;
				var vsProject = project.Object as VSProject;
				if (vsProject == null)
					return;
				// A match returns at once, so repeated PropBag changes do not add the reference
				// twice.
				foreach (Reference reference in vsProject.References)
				{
					// return if reference is already added
					if (reference.Name == "C1.Win.ExpressionEditor.4.5.2")
						return;
				}

				// add reference
				Type type = null;
				// The editor type is loaded by name; if it cannot be loaded, the method returns
				// and no reference is added.
				AssemblyLoader loader = new AssemblyLoader("C1.Win.ExpressionEditor.4.5.2");
				if (loader != null)
				{
					if (loader.LoadType("C1.Win.ExpressionEditor.C1ExpressionEditor"))
						type = loader.Types["C1.Win.ExpressionEditor.C1ExpressionEditor"];
					else
						return;

				}
				if (type == null)
					return;
				Assembly xasm = Assembly.GetAssembly(type);
				if (xasm != null)
				{
					// CodeBase is a URI, so LocalPath turns it into the file path that
					// References.Add expects.
					var uri = new Uri(xasm.CodeBase).LocalPath;
					vsProject.References.Add(uri);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Iterative through the columns to see if we need to add expression editor reference
		/// </summary>
		/// <param name="grid"></param>
		private void CheckExpressions(C1TrueDBGrid grid)
		{
			// The first column with a non-empty Expression, or the first display column that
			// allows expression editing, triggers one reference attempt and ends the scan.
			if (grid == null)
				return;
			foreach (C1DataColumn col in grid.Columns)
			{
				if (!string.IsNullOrEmpty(col.Expression))
				{
					AddExpressionEditorReference();
					return;
				}
			}

			foreach (Split split in grid.Splits)
			{
				foreach (C1DisplayColumn displayCol in split.DisplayColumns)
				{
					if (displayCol.AllowExpressionEditing)
					{
						AddExpressionEditorReference();
						return;
					}
				}
			}
		}
		#endregion
	}


	/// <summary>
	/// Extension methods for SortedList.
	/// </summary>
	internal static class SortedListEx
	{
		/// <summary>
		/// Returns collection of unique values for a SortedList.
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="list"></param>
		/// <returns></returns>
		internal static HashSet<TValue> GetUniqueValues<TKey, TValue>(this SortedList<TKey, TValue> list)
		{
			if (list != null)
			{
				// OfType drops null values, Distinct removes repeats and a null comparer means the
				// default comparer; for values a, b, a the result is {a, b}. A null list yields
				// null, not an empty set.
				return new HashSet<TValue>(list.Values.OfType<TValue>().Distinct<TValue>(), null);
			}
			return null;
		}
	}

}
