/*
 * Provides design-time support for the split container. A smart-tag action list edits container
 * properties through property descriptors. An invisible adorner glyph and its behavior let the
 * user drag splitters directly on the design surface. Panels are added inside designer
 * transactions or edited through the panel collection editor. The glyph's hit test stores the
 * splitter under the mouse in the designer's Splitter property, and the behavior forwards mouse
 * events to it while SplitterMoving is true. Cut and Copy menu commands are removed while one of
 * this container's panels is selected and restored otherwise, and the designer serves as its own
 * service provider, type descriptor context and editor service for the collection editor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Reflection;
using C1.Framework;
using C1.Win.C1SplitContainer.Localization;
using Strings = C1.Win.C1SplitContainer.Localization.Strings;
using C1.Win.C1SuperTooltip;
using SmartAssembly.Attributes;

namespace C1.Win.C1SplitContainer.Design
{
	/// <summary>
	/// Designer class for C1SplitContainer
	/// </summary>
	public class SplitContainerDesigner : System.Windows.Forms.Design.ParentControlDesigner, ISplitContainerDesigner, System.IServiceProvider, ITypeDescriptorContext, System.Windows.Forms.Design.IWindowsFormsEditorService
	{
		#region Nested Class SplitContainerActionList

		/// <summary>
		/// Smart-tag panel for the container. Each method or property item names a public member of
		/// this class as a string, so those members must stay public and keep their names.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscateType]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal class SplitContainerActionList : DesignerActionList
		{
			private SplitContainerDesigner _designer;
			private C1SplitContainer _sc;

			internal SplitContainerActionList(SplitContainerDesigner designer) : base(designer._sc)
			{
				_designer = designer;
				_sc = designer._sc;
			}

			/// <summary>
			/// The items are rebuilt each time the panel opens. The docking entry follows the
			/// current Dock value: None offers docking, Fill offers undocking, and any other value,
			/// such as Top, offers neither.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();

				// The final true also exposes these method items as designer verbs in the context
				// menu.
				items.Add(new DesignerActionMethodItem(this, "AddPanel", Strings.Actions.AddPanel, "Panels", true));
				items.Add(new DesignerActionMethodItem(this, "EditPanels", Strings.Actions.EditPanels, "Panels", true));

				items.Add(new DesignerActionPropertyItem(
						"VisualStyle", 
						Strings.Actions.VisualStyle,
						"Style"));

				items.Add(new DesignerActionPropertyItem(
						"SplitterWidth", 
						Strings.Actions.SplitterWidth,
						"Splitter"));

				items.Add(new DesignerActionPropertyItem(
						"SplitterColor", 
						Strings.Actions.SplitterColor,
						"Splitter"));

				items.Add(new DesignerActionPropertyItem(
						"FixedLineColor", 
						Strings.Actions.FixedLineColor,
						"Misc"));

				items.Add(new DesignerActionPropertyItem(
						"HeaderHeight", 
						Strings.Actions.HeaderHeight,
						"Misc"));

				items.Add(new DesignerActionPropertyItem(
						"LineBelowHeader", 
						Strings.Actions.LineBelowHeader,
						"Misc"));

				items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", Strings.Actions.About, "Info", true));

				if (_sc.Dock == DockStyle.None)
				{
					items.Add(new DesignerActionMethodItem(this, "DockInParent", Strings.Actions.DockInParentContainer, "Docking"));
				}
				else if (_sc.Dock == DockStyle.Fill)
				{
					items.Add(new DesignerActionMethodItem(this, "UndockInParent", Strings.Actions.UndockInParentContainer, "Docking"));
				}

				return items;
			}

			public void AddPanel()
			{
				_designer.AddPanel();
			}

			public void EditPanels()
			{
				_designer.EditPanels();
			}

			public int HeaderHeight
			{
				get
				{
					return _sc.HeaderHeight;
				}
				set
				{
					// The value is set through the property descriptor rather than the control
					// property so the change raises component change notifications, which makes it
					// undoable and marks the document as modified.
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_sc)["HeaderHeight"];
					if (pd != null)
					{
						pd.SetValue(_sc, value);
					}
				}
			}

			public bool LineBelowHeader
			{
				get
				{
					return _sc.LineBelowHeader;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_sc)["LineBelowHeader"];
					if (pd != null)
					{
						pd.SetValue(_sc, value);
					}
				}
			}

			public Color FixedLineColor
			{
				get
				{
					return _sc.FixedLineColor;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_sc)["FixedLineColor"];
					if (pd != null)
					{
						pd.SetValue(_sc, value);
					}
				}
			}

			public Color SplitterColor
			{
				get
				{
					return _sc.SplitterColor;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_sc)["SplitterColor"];
					if (pd != null)
					{
						pd.SetValue(_sc, value);
					}
				}
			}

			public int SplitterWidth
			{
				get
				{
					return _sc.SplitterWidth;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_sc)["SplitterWidth"];
					if (pd != null)
					{
						pd.SetValue(_sc, value);
					}
				}
			}

			public VisualStyle VisualStyle
			{
				get
				{
					return _sc.VisualStyle;
				}
				set
				{
					_designer.HideUI();
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_sc)["VisualStyle"];
					if (pd != null)
					{
						pd.SetValue(_sc, value);
					}
				}
			}

			public void ShowAboutBox()
			{
				_designer.ShowAboutBox();
			}

			public void DockInParent()
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_sc)["Dock"];
				if (pd != null)
				{
					pd.SetValue(_sc, DockStyle.Fill);
				}
			}

			public void UndockInParent()
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_sc)["Dock"];
				if (pd != null)
				{
					pd.SetValue(_sc, DockStyle.None);
				}
			}
		}
		#endregion

		#region Nested class SCSizingGlyph

		/// <summary>
		/// Invisible glyph, since Paint draws nothing. It only answers hit tests by returning a
		/// resize cursor over a splitter, so the behavior service sends the following mouse events
		/// to ScSizingBehavior.
		/// </summary>
		internal class ScSizingGlyph : Glyph
		{
			private SplitContainerDesigner _designer;
			private C1SplitContainer _sc;

			public ScSizingGlyph(SplitContainerDesigner designer)
				: base(new ScSizingBehavior(designer))
			{
				_designer = designer;
				_sc = designer._sc;
			}

			public override Cursor GetHitTest(Point p)
			{
				// During a drag, the resize cursor is returned without a new hit test, so the drag
				// continues even when the mouse leaves the thin splitter.
				if (_designer.Splitter != null && _designer.SplitterMoving)
				{
					return (_designer.Splitter is XSplitterH) ? Cursors.SizeNS : Cursors.SizeWE;
				}

				// Cleared on every hit test outside a drag, so a splitter from an earlier position
				// is never reused by the next mouse down.
				_designer.Splitter = null;
				ISelectionService ss = _designer._ss;

				if (_designer.BelongsToPS(p))
				{
					// p is in adorner-window coordinates and is shifted into container client
					// coordinates. For example, a container at (100,50) in the adorner window and
					// p at (130,60) give (30,10).
					Point offset = _designer.ControlToAdornerOffset;
					p.Offset(-offset.X, -offset.Y);
					Element elm = _sc.HitTest(p);

					if (ss != null && elm != null)
					{
						if (elm is XSplitterH || elm is XSplitterV)
						{
							// Splitter dragging is offered only when no component other than the
							// container is selected. If a panel or another control is also
							// selected, null is returned and the designer handles the mouse as
							// usual.
							foreach (object o in ss.GetSelectedComponents())
							{
								if ((IComponent)o != _sc)
								{
									return null;
								}
							}
							_designer.Splitter = (XSplitter)elm;
							return (elm is XSplitterH) ? Cursors.SizeNS : Cursors.SizeWE;
						}
					}
				}

				return null;
			}

			public override void Paint(PaintEventArgs pe)
			{
			}
		}

		#endregion

		#region Nested class ScSizingBehavior

		/// <summary>
		/// Forwards mouse events to the splitter chosen by the glyph. After each event,
		/// SplitterMoving takes the splitter's ResizeMode, so the drag state ends whenever the
		/// splitter reports it is no longer resizing.
		/// </summary>
		internal class ScSizingBehavior : Behavior
		{
			private SplitContainerDesigner _designer;
			private C1SplitContainer _sc;

			public ScSizingBehavior(SplitContainerDesigner designer)
			{
				_designer = designer;
				_sc = designer._sc;
			}

			public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
			{
				XSplitter splitter = _designer.Splitter;
				if (splitter != null)
				{
					// mouseLoc is in adorner coordinates, so the screen position from
					// Control.MousePosition is converted to container client coordinates instead.
					// The event is built with one click and a wheel delta of 0.
					Point point = _sc.PointToClient(Control.MousePosition);
					splitter.OnMouseDown(new MouseEventArgs(button, 1, point.X, point.Y, 0));
					_designer.SplitterMoving = splitter.ResizeMode;
				}
				return base.OnMouseDown(g, button, mouseLoc);
			}

			public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
			{
				XSplitter splitter = _designer.Splitter;
				if (splitter != null && _designer.SplitterMoving)
				{
					Point point = _sc.PointToClient(Control.MousePosition);
					splitter.OnMouseMove(new MouseEventArgs(button, 1, point.X, point.Y, 0));
					_designer.SplitterMoving = splitter.ResizeMode;
				}
				return base.OnMouseMove(g, button, mouseLoc);
			}

			public override bool OnMouseUp(Glyph g, MouseButtons button)
			{
				XSplitter splitter = _designer.Splitter;
				if (splitter != null && _designer.SplitterMoving)
				{
					Point point = _sc.PointToClient(Control.MousePosition);
					splitter.OnMouseUp(new MouseEventArgs(button, 1, point.X, point.Y, 0));
					_designer.SplitterMoving = splitter.ResizeMode;
				}
				return base.OnMouseUp(g, button);
			}
		}
		#endregion

		#region Member variables

		private C1SplitContainer _sc;
		/// <summary>
		/// Holds the Panels property descriptor once AddPanel or EditPanels has run. It is exposed
		/// as the context's PropertyDescriptor and passed to change notifications.
		/// </summary>
		private PropertyDescriptor _pd;
		private IDesignerHost _dh;
		private ISelectionService _ss;
		private IMenuCommandService _ms;
		private Adorner _adorner;
		private XSplitter _splitter;
		private bool _splitterMoving;
		private bool _initialized;
		/// <summary>
		/// These three fields are static, so all designer instances share one saved pair of
		/// Cut/Copy commands and one revoked flag.
		/// </summary>
		private static MenuCommand _copyCommand;
		private static MenuCommand _cutCommand;
		private static bool _stdCommandsRevoked;

		#endregion

		#region Initialization

		/// <summary>
		/// The component is cast before base initialization. Inherited read-only instances return
		/// early, so they get no adorner, services or event hooks, and Initialized stays false for
		/// them.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			_sc = (C1SplitContainer)component;
			base.Initialize(component);

			if (this.InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
				return;

			// Get service(s)
            ISite site = _sc.Site;
			if (site != null)
			{
				_adorner = new Adorner();
				BehaviorService.Adorners.Add(_adorner);
				_adorner.Glyphs.Add(new ScSizingGlyph(this));

				_dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
				if (_dh != null)
				{
					_ss = (ISelectionService)_dh.GetService(typeof(ISelectionService));
					_ms = (IMenuCommandService)_dh.GetService(typeof(IMenuCommandService));
					// Initialized becomes true only once document loading has finished. While the
					// host is loading, the flag waits for LoadComplete.
					if (!_dh.Loading)
					{
						_initialized = true;
					}
					else
					{
						_dh.LoadComplete += new EventHandler(DesignerHost_LoadComplete);
					}
				}
				// The selection handler is hooked only when both services exist, because it reads
				// selected components and adds or removes menu commands.
				if (_ss != null && _ms != null)
				{
					_ss.SelectionChanged += new EventHandler(SelectionService_SelectionChanged);
				}
			}
		}

		private void DesignerHost_LoadComplete(object sender, EventArgs e)
		{
			if (_dh != null)
				_dh.LoadComplete -= new EventHandler(DesignerHost_LoadComplete);
			_initialized = true;
		}

		/// <summary>
		/// Cut and Copy are restored before _ms is cleared, because restoring needs the menu
		/// command service.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_ss != null)
				{
					_ss.SelectionChanged -= new EventHandler(SelectionService_SelectionChanged);
					_ss = null;
				}
				RestoreStdCommands();
				if (_adorner != null)
				{
					BehaviorService.Adorners.Remove(_adorner);
					_adorner = null;
				}
				_dh = null;
				_ms = null;
				_pd = null;
			}
			base.Dispose (disposing);
		}

		#endregion

		/// <summary>
		/// A new sited container gets the VS2010 style and one panel numbered 1. The panel is
		/// created through the designer host so it is sited and serialized with the form.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
            ISite site = _sc.Site;
            if (site != null)
            {
                ScPreset.ApplyVisualStyle(_sc, VisualStyle.VS2010);

                IDesignerHost designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                C1SplitterPanel panel = (C1SplitterPanel)designerHost.CreateComponent(typeof(C1SplitterPanel));
                panel.Text = string.Format(Strings.DesignStrings.PanelName, 1);
				_sc.Panels.Add(panel);
            }
            base.InitializeNewComponent(defaultValues);
		}

		/// <summary>
		/// Only sited panels are listed, so host operations such as copy and delete carry them
		/// along with the container.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList components = new ArrayList();

				foreach (C1SplitterPanel controlledPanel in _sc.Panels)
				{
					if (controlledPanel.Site != null)
					{
						components.Add(controlledPanel);
					}
				}
				return components;            
			}
		}

		/// <summary>
		/// point is in screen coordinates. Over a panel header, the control receives the mouse
		/// unless that header's panel is already selected, in which case false lets the designer
		/// handle it.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
			if (_sc != null)
			{
				Point position = _sc.PointToClient(point);
				Element elem = _sc.HitTest(position);

				if (elem is XPanelHeader && _ss != null)
				{
					C1SplitterPanel panel = ((XPanelHeader)elem).Panel;
					foreach (object comp in _ss.GetSelectedComponents())
					{
						if ((IComponent)comp == panel)
						{
							return false;
						}
					}
					return true;
				}
			}
			return base.GetHitTest(point);
		}

		public override bool CanParent(ControlDesigner controlDesigner)
		{
			return (controlDesigner is SplitterPanelDesigner);
		}

		public override bool CanParent(Control control)
		{
			return (control is C1SplitterPanel);
		}

		/// <summary>
		/// The container's own list comes first, followed by any lists from the base designer.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = new DesignerActionListCollection();

				// use this to customize the smart tag panel:
				actionLists.Add(new SplitContainerActionList(this));

				actionLists.AddRange(base.ActionLists);

				return actionLists;
			}
		}

		/// <summary>
		/// The whole addition runs in one designer transaction, so it can be undone as a single
		/// step. A canceled checkout returns quietly, and any other checkout failure is rethrown.
		/// </summary>
		internal void AddPanel()
		{
			HideUI();

			_pd = TypeDescriptor.GetProperties(_sc)["Panels"];
			IDesignerHost dh = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			if (_pd != null && dh != null)
			{
				DesignerTransaction t = null;
				try
				{
					t = dh.CreateTransaction(C1.Win.C1SplitContainer.Localization.Strings.DesignStrings.AddNewPanel);
				}
				catch (CheckoutException cex)
				{
					if (cex != CheckoutException.Canceled) throw cex;
					return;
				}
				try
				{
					ITypeDescriptorContext itdc = (ITypeDescriptorContext)this;
					// If the change is refused or no change service exists, nothing is created and
					// the finally block cancels the transaction.
					if (itdc.OnComponentChanging())
					{
						C1SplitterPanel panel = (C1SplitterPanel)dh.CreateComponent(typeof(C1SplitterPanel));
						IComponentInitializer ici = dh.GetDesigner(panel) as IComponentInitializer;
						if (ici != null) ici.InitializeNewComponent(null);

						// The number is the current panel count plus one. For example, with three
						// panels the new one is formatted with 4. The panel is added to both
						// Controls and Panels.
						panel.Text = string.Format(Strings.DesignStrings.PanelName, _sc.Panels.Count + 1);
						_sc.Controls.Add(panel);
						_sc.Panels.Add(panel);
						itdc.OnComponentChanged();
						t.Commit();
						// Clearing t after the commit keeps the finally block from canceling it.
						// Any exception before this point leaves t set and rolls the transaction
						// back.
						t = null;
					}
				}
				finally
				{
					if (t != null)
					{
						t.Cancel();
					}
				}
			}
		}

		/// <summary>
		/// The designer passes itself as both the context and the service provider. Its GetService
		/// returns itself for the editor service, so the editor's dialog is shown through
		/// ShowDialog below.
		/// </summary>
		internal void EditPanels()
		{
			HideUI();

			_pd = TypeDescriptor.GetProperties(_sc)["Panels"];
			if (_pd != null)
			{
				PanelCollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as PanelCollectionEditor;
				editor.EditValue(this, this, _sc.Panels);
			}
		}

		internal void ShowAboutBox()
		{
			HideUI();
			_sc.ShowAboutBox();
		}

		private void HideUI()
		{
            ISite site = _sc.Site;
            if (site != null)
            {
                DesignerActionUIService actionUIService = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
                if (actionUIService != null)
                {
                    actionUIService.HideUI(_sc);
                }
            }
		}

		/// <summary>
		/// Only the first selected panel is examined. If it belongs to another container, the
		/// method returns without touching the commands, leaving them to that container's designer.
		/// </summary>
		private void SelectionService_SelectionChanged(object sender, EventArgs e)
		{
			bool panelSelected = false;
			foreach (object comp in _ss.GetSelectedComponents())
			{
				C1SplitterPanel panel = comp as C1SplitterPanel;
				if (panel != null)
				{
					if (panel.SplitContainer != _sc) return;		// not our splitterpanel, do nothing
					panelSelected = true;
					break;
				}
			}
			if (panelSelected)
			{
				// prevent Cut/Copy for panels
				RevokeStdCommands();
			}
			else
			{
				RestoreStdCommands();
			}
		}

		private void RevokeStdCommands()
		{
			// Both commands must be found before either is removed. Otherwise nothing changes and
			// the flag stays false, so a later selection tries again.
			if (!_stdCommandsRevoked && _ms != null)
			{
				_cutCommand = _ms.FindCommand(StandardCommands.Cut);
				_copyCommand = _ms.FindCommand(StandardCommands.Copy);
				if (_cutCommand != null && _copyCommand != null)
				{
					_ms.RemoveCommand(_cutCommand);
					_ms.RemoveCommand(_copyCommand);
					_stdCommandsRevoked = true;
				}
			}
		}

		private void RestoreStdCommands()
		{
			// Each command is added back only if no command with that ID is registered now, which
			// avoids duplicate registration.
			if (_stdCommandsRevoked && _ms != null)
			{
				_stdCommandsRevoked = false;
				if (_ms.FindCommand(StandardCommands.Cut) == null)
				{
					_ms.AddCommand(_cutCommand);
				}
				_cutCommand = null;
				if (_ms.FindCommand(StandardCommands.Copy) == null)
				{
					_ms.AddCommand(_copyCommand);
				}
				_copyCommand = null;
			}
		}

		internal Point ControlToAdornerOffset
		{
			get
			{
				return BehaviorService.ControlToAdornerWindow(_sc);
			}
		}

		internal XSplitter Splitter
		{
			get
			{
				return _splitter;
			}
			set
			{
				_splitter = value;
			}
		}

		internal bool SplitterMoving
		{
			get
			{
				return _splitterMoving;
			}
			set
			{
				_splitterMoving = value;
			}
		}

		/// <summary>
		/// Walks from the container up through its parents. It fails if any level is hidden or if a
		/// sibling above it in z-order covers p. The topmost control, which has no parent, is not
		/// itself checked.
		/// </summary>
		internal bool BelongsToPS(Point p)
		{
			// Check if p belongs to the parent container directly and check for controls above this container
			for (Control ctrl = _sc; ctrl.Parent != null; ctrl = ctrl.Parent)
			{
				if (!ctrl.Visible || HasControlsOver(ctrl, p))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Controls before ctrl in the parent's collection lie above it in z-order, so the scan
		/// stops at ctrl. Bounds are moved to adorner-window coordinates and widened by 2 pixels on
		/// each side; for example, 10x10 at (0,0) becomes (-2,-2) with size 14x14.
		/// </summary>
		private bool HasControlsOver(Control ctrl, Point p)
		{
			bool controlIsOver = false;
			foreach (Control ctrlAbove in ctrl.Parent.Controls)
			{
				if (ctrlAbove == ctrl)
				{
					break;
				}
				if (ctrlAbove.Visible)
				{
					Point bnd = BehaviorService.ControlToAdornerWindow(ctrlAbove);
					Rectangle aboveBounds = ctrlAbove.Bounds;
					aboveBounds.X = bnd.X;
					aboveBounds.Y = bnd.Y;
					aboveBounds.Inflate(2, 2);
					if (aboveBounds.Contains(p))
					{
						controlIsOver = true;
						break;
					}
				}
			}
			return controlIsOver;
		}

		#region ISplitContainerDesigner interface

		bool ISplitContainerDesigner.Initialized
		{
			get
			{
				return _initialized;
			}
		}

		#endregion

		#region IServiceProvider

		/// <summary>
		/// Returns itself for the editor service and otherwise delegates to the container's site,
		/// giving null when the container is not sited.
		/// </summary>
		object System.IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
			{
				return this;
			}
            ISite site = _sc.Site;
			if (site != null)
			{
				return site.GetService(serviceType);
			}
			return null;
		}

		#endregion

		#region ITypeDescriptorContext

		IContainer ITypeDescriptorContext.Container
		{
			get 
			{
				ISite site = _sc.Site;
				if (site == null)
				{
					return null;
				}
				return site.Container;
			}
		}
				
		object ITypeDescriptorContext.Instance
		{
			get { return _sc; }
		}

		System.ComponentModel.PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _pd; }
		}

		/// <summary>
		/// Returns true only when a change service exists and accepts the change. An
		/// InvalidOperationException from it is shown to the user, and false is returned.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			bool retVal = false;
			if (service != null)
			{
				try
				{
					service.OnComponentChanging(_sc, _pd);
					retVal = true;
				}
				catch (InvalidOperationException ioex)
				{
					DisplayError(ioex);
				}
			}
			return retVal;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (service != null)
			{
				// The old and new values are passed as null, so listeners learn only that the
				// component and property changed.
				service.OnComponentChanged(_sc, _pd, null, null);
			}
		}

		#endregion

		#region IWindowsFormsEditorService

		/// <summary>
		/// Drop-down requests are ignored. Only ShowDialog shows any UI through this service.
		/// </summary>
		void System.Windows.Forms.Design.IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		void System.Windows.Forms.Design.IWindowsFormsEditorService.CloseDropDown()
		{
		}

		DialogResult System.Windows.Forms.Design.IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			// The dialog is shown modally without an owner window.
			return dialog.ShowDialog();
		}

		#endregion
	}
}
