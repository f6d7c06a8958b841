/*
 * Design-time behaviour for C1DockingTab. The control's real AutoHiding and SelectedIndex are kept
 * in shadow properties, while the live control is forced to stay shown and on its first page so it
 * can be edited. Pages are added inside one designer transaction that raises Controls change
 * notifications and then selects the new page. The designer watches component change events to
 * notice when the tab is dropped into a CalviNixDock, and then applies dock-style defaults.
 * OnComponentChanging must record the old parent before OnComponentChanged tests it. Initialize
 * must run first, because every other member uses the host, change and selection services it
 * fetches.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal class C1DockingTabDesigner : ParentControlDesigner
	{
		public C1DockingTabDesigner() : base()
		{
		}

		#region Public Properties

		/// <summary>
		/// Stores the AutoHiding value the user set, separate from the live control, which
		/// Initialize forces to false. It reads as false when nothing is stored.
		/// PreFilterProperties points the Properties window at this property instead of the
		/// control's.
		/// </summary>
		public bool AutoHiding
		{
			get
			{
				return ShadowProperties.Contains ("AutoHiding") && (bool) ShadowProperties["AutoHiding"];
			}
			set
			{
				ShadowProperties["AutoHiding"] = value;
			}
		}

		/// <summary>
		/// Stores the SelectedIndex the user set, while the live control is kept on page 0. It
		/// reads as -1 when nothing is stored, which matches DefaultValue, so the Properties window
		/// treats an unset value as the default.
		/// </summary>
		[DefaultValue (-1)]
		public int SelectedIndex
		{
			get
			{
				if (ShadowProperties.Contains ("SelectedIndex"))
					return (int) ShadowProperties["SelectedIndex"];
				return -1;
			}
			set
			{
				ShadowProperties["SelectedIndex"] = value;
			}
		}

		#endregion

		#region Public Methods
		
		/// <summary>
		/// Runs only for a tab newly created in the designer, not one loaded from code. Setting
		/// _new lets OnParentChangedCore show the floating-tab notice once. The new tab then starts
		/// with one page.
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			base.OnSetComponentDefaults ();

			_new = true;
			// Add a page
			OnVerbAddPage (null, EventArgs.Empty);

		}
		
		/// <summary>
		/// Only C1DockingTabPage may be dropped into the tab. Any other control is refused, so the
		/// tab's children are always pages.
		/// </summary>
		public override bool CanParent(Control control)
		{
			return control is C1DockingTabPage;
		}

		#endregion

		#region Public Verbs

		public override DesignerVerbCollection Verbs 
		{
			get 
			{
				// The verb list is built on first request and then reused for the designer's
				// lifetime.
				if ( _verbs == null )
				{
					_verbs = new DesignerVerbCollection();

					_verbs.Add (new DesignerVerb (UiStrings.AddPageText, new EventHandler (OnVerbAddPage)));
					_verbs.Add (new DesignerVerb (UiStrings.AboutText, new EventHandler (OnVerbAbout)));
				}

				return _verbs;
			}
		}
		
		#endregion

		#region Protected Properties

		/// <summary>
		/// Hides the grid settings, which are meaningless on a tab. It also swaps the AutoHiding
		/// and SelectedIndex descriptors for ones bound to this designer, so edits go to the shadow
		/// values and not to the live control.
		/// </summary>
		protected override void PreFilterProperties (IDictionary props)
		{
			base.PreFilterProperties (props);

			// Remove properties
			props.Remove ("DrawGrid");
			props.Remove ("GridSize");
			props.Remove ("SnapToGrid");
			
			// Change Descriptor			
			props["AutoHiding"] = TypeDescriptor.CreateProperty (GetType (), (PropertyDescriptor) props["AutoHiding"]);
			props["SelectedIndex"] = TypeDescriptor.CreateProperty (GetType (), (PropertyDescriptor) props["SelectedIndex"]);
		}

		/// <summary>
		/// Always false so no grid is drawn. The setter ignores any value.
		/// </summary>
		protected override bool DrawGrid
		{
			get
			{
				return false;
			}
			set{}
		}

		#endregion
		
		#region Component Events

		private void OnComponentChanging (object sender, ComponentChangingEventArgs e)
		{
			// Before a dock's Controls change, record whether the tab was outside any
			// CalviNixDock. OnComponentChanged uses this to detect that it has just been docked.
			if (!_designerHost.Loading && e.Component is CalviNixDock && e.Member != null && e.Member.Name == "Controls")
				_parentChanging = _dockingTab != null && ! (_dockingTab.Parent is CalviNixDock);

			// forward the controls changed chnaging event
			if (e.Component == Component && e.Member != null && e.Member.Name == "TabPages")
			{
				// The Controls descriptor of C1DockingTab is reported, so services that track
				// child controls see a TabPages edit as a Controls edit.
				PropertyDescriptor prop = TypeDescriptor.GetProperties (typeof (C1DockingTab)) ["Controls"];
				RaiseComponentChanging (prop);

			}
		}

		private void OnComponentChanged (object sender, ComponentChangedEventArgs e)
		{
			// Defaults are applied only when the changing phase saw the tab outside any dock and
			// the tab's parent is now this very dock. Example: the tab floats on a form and is
			// dropped into a dock, so _parentChanging is true and Parent == e.Component. The flag
			// is reset after every dock Controls change so a later, unrelated change cannot
			// trigger the defaults.
			if (!_designerHost.Loading && e.Component is CalviNixDock && e.Member != null && e.Member.Name == "Controls")
			{
				if (_parentChanging && _dockingTab != null && _dockingTab.Parent == e.Component)
					SetDockDefaults ();
				
				_parentChanging = false;
			}
			
			// forward the controls changed event
			if (e.Component == Component && e.Member != null && e.Member.Name == "TabPages")
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties (typeof (C1DockingTab)) ["Controls"];
				RaiseComponentChanged (prop, null, null);
			}
		}

		#endregion		
		
		#region Override Methods

		/// <summary>
		/// Fetches the services that the event handlers, verbs and WndProc use, and subscribes to
		/// change events. Dispose removes these subscriptions.
		/// </summary>
		public override void Initialize(IComponent component) 
		{
			base.Initialize (component);

			_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_selectionService = GetService (typeof(ISelectionService)) as ISelectionService;
			
			if (component != null) 
				_dockingTab = component as C1DockingTab;

			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler (OnComponentChanged);
				_componentChangeService.ComponentChanging += new ComponentChangingEventHandler (OnComponentChanging);
			}

			// Turns off drag-and-drop onto the tab surface in the designer.
			EnableDragDrop(false);

			// Each real value is copied into its shadow property before the live control is
			// overwritten; reversing the order would lose the user's setting. AutoHiding false
			// keeps the tab shown while designing, and SelectedIndex 0 shows the first page.
			AutoHiding = ((C1DockingTab) component).AutoHiding;
			((C1DockingTab) component).AutoHiding = false;
			
			SelectedIndex = ((C1DockingTab)component).SelectedIndex;
			((C1DockingTab)component).SelectedIndex = 0;

		}

		protected override void Dispose(bool disposing) 
		{	
			// Removing with a new delegate instance works because delegates compare equal by
			// target and method.
			if (disposing && _componentChangeService != null)
			{
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler (OnComponentChanged);
				_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler (OnComponentChanging);
				_componentChangeService = null;
			}
			
			base.Dispose (disposing);
		}

		/// <summary>
		/// Gives a tab that has just been docked dock-style settings: caption, closable, movable
		/// and auto-hide tabs along the bottom, fitted to their text, on one line, with no border.
		/// Each value is set through its property descriptor so it is applied as a property change
		/// rather than a direct field write.
		/// </summary>
		private void SetDockDefaults ()
		{
			TypeDescriptor.GetProperties (_dockingTab)["ShowCaption"].SetValue (_dockingTab, true);
			TypeDescriptor.GetProperties (_dockingTab)["CanCloseTabs"].SetValue (_dockingTab, true);
			TypeDescriptor.GetProperties (_dockingTab)["CanMoveTabs"].SetValue (_dockingTab, true);
			TypeDescriptor.GetProperties (_dockingTab)["CanAutoHide"].SetValue (_dockingTab, true);
			TypeDescriptor.GetProperties (_dockingTab)["Alignment"].SetValue (_dockingTab, TabAlignment.Bottom);
			TypeDescriptor.GetProperties (_dockingTab)["TabSizeMode"].SetValue (_dockingTab, TabSizeModeEnum.Fit);
			TypeDescriptor.GetProperties (_dockingTab)["MultiLine"].SetValue (_dockingTab, false);
			TypeDescriptor.GetProperties (_dockingTab)["BorderStyle"].SetValue (_dockingTab, BorderStyle.None);
		}
		#endregion

		#region Override WndProc

		protected override void WndProc(ref Message m) 
		{
			const int WM_CONTEXTMENU = 0x7B;
			
			// Before the menu opens, the tab becomes the selection unless a page is already
			// primary, so the menu acts on the tab or that page.
			if (m.Msg == WM_CONTEXTMENU) 
			{
				// select control
				if (! (_selectionService.PrimarySelection is C1DockingTabPage))
					_selectionService.SetSelectedComponents (new object [] {_dockingTab}, SelectionTypes.Replace);

				Point p = ShortcutMessageFilter.PointFromLParam (m.LParam);
				int x = p.X, y = p.Y;

				// Win32 sends (-1, -1) for a keyboard-opened context menu; in that case the cursor
				// position is used.
				if (x == -1 && y == -1) 
				{
					p = Cursor.Position;
					x = p.X;
					y = p.Y;
				}
				base.OnContextMenu (x, y);
			} 
			else 
			{
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Called with the index of the tab clicked. A valid index is applied between change
		/// notifications so the designer records the edit, and then that page is selected. Any
		/// other index, such as -1 or Count, selects the tab itself. For example, with 3 pages, idx
		/// 3 selects the tab.
		/// </summary>
		internal void OnBarMouseDownLeft (int idx)
		{
			if (idx >= 0 && idx < _dockingTab.TabPages.Count)
			{
				try
				{
					_componentChangeService.OnComponentChanging (_dockingTab, null);
					_dockingTab.SelectedIndex = idx;
					_componentChangeService.OnComponentChanged (_dockingTab, null, null, null);

					_selectionService.SetSelectedComponents (new object[] {_dockingTab.SelectedTab}, SelectionTypes.Replace);
				}
				catch
				{
				}
			}
			else// Select parent
			{
				_selectionService.SetSelectedComponents (new object[] {_dockingTab}, SelectionTypes.Replace);
			}
		}
		#endregion
		
		/// <summary>
		/// Returning true for every point sends design-time mouse input to the control, so clicks
		/// on tabs reach it instead of starting a designer drag.
		/// </summary>
		protected override bool GetHitTest(Point p)
		{
			return true;
		}
		
		#region Verbs
		/// <summary>
		/// The whole add runs in one transaction so a single undo removes it. If
		/// RaiseComponentChanging throws, the message is shown and the method returns. Leaving the
		/// using block without Commit cancels the transaction.
		/// </summary>
		internal void OnVerbAddPage (object sender, EventArgs e)
		{
			// Add a transaction
			using (DesignerTransaction tr = _designerHost.CreateTransaction(UiStrings.SmartDesignerStrings.AddPageCommandText))
			{
				// Sets changing for adding Items
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties (Component);
				PropertyDescriptor prop = props ["Controls"];
				try
				{
					RaiseComponentChanging (prop);
				} 
				catch (Exception ex)
				{
					MessageBox.Show (ex.Message);
					return;
				}

				// Create item and add
				C1DockingTabPage page = _designerHost.CreateComponent(typeof(C1DockingTabPage)) as C1DockingTabPage;

				// The page gets its default text before it joins TabPages.
				page.SetDefaultText ();

				int idx = _dockingTab.TabPages.Add (page);
				
				RaiseComponentChanged (prop, null, null);

				// Set selected
				props ["SelectedIndex"].SetValue (Component, idx);
				// Relies on the page at idx in TabPages also being at idx in Controls.
				_selectionService.SetSelectedComponents (new object [] {_dockingTab.Controls[idx]}, SelectionTypes.Replace);

				// Commit transaction
				tr.Commit();
			}
		}

		private void OnVerbAbout (object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox (Component);
		}

		/// <summary>
		/// Returns null when the tab is unsited, has no host, or the host is still loading, so
		/// callers get a designer only for a live design session.
		/// </summary>
		internal static C1DockingTabDesigner GetDockingTabDesigner (C1DockingTab dockingTab)
		{
			// check for null
			if (dockingTab == null || dockingTab.Site == null)
				return null;

			// retrieves the Designer host
			IDesignerHost host = dockingTab.Site.GetService (typeof (IDesignerHost)) as IDesignerHost;

			if (host == null || host.Loading)
				return null;
			
			return host.GetDesigner (dockingTab) as C1DockingTabDesigner;
		}

		internal void OnParentChangedCore ()
		{
			C1DockingTab dt = Component as C1DockingTab;
			// Only a tab created in this session, outside a CalviNixDock and not while loading,
			// gets the notice. ShouldShow decides by the setting under RegistryPath. _new is
			// cleared whether or not the dialog appeared.
			if (! _designerHost.Loading && ! (dt.Parent is CalviNixDock) && _new)
			{
				using (DontShowAgainDialog dlg = new DontShowAgainDialog ())
				{
					dlg.RegistryPath = "Software\\VelteNor\\CalviNix\\C1DockingTabDockAlert";
					dlg.Message = UiStrings.DockingFloatingNote;
					if (dlg.ShouldShow())
						dlg.ShowDialog();
					_new = false;
				}
			}
		}
		#endregion

		/// <summary>
		/// Set in Initialize and used by the event handlers, verbs and WndProc.
		/// </summary>
		private IDesignerHost _designerHost = null;
		private IComponentChangeService _componentChangeService = null;
		private DesignerVerbCollection _verbs = null;
		private ISelectionService _selectionService = null;
		private C1DockingTab _dockingTab = null;
		/// <summary>
		/// Set by OnSetComponentDefaults and cleared by OnParentChangedCore, so the notice is
		/// offered at most once per new tab.
		/// </summary>
		private bool _new = false;
		/// <summary>
		/// Carries state from OnComponentChanging to OnComponentChanged; true means the tab was
		/// outside a dock just before a dock's Controls changed.
		/// </summary>
		private bool _parentChanging = false;
	} // end class
}
