/*
 * Provides the designer's component tray for a view set. It shows a hint label until components
 * are dropped, keeps the tray in step with the designer by listening for component add and remove
 * events, and registers a delete command with the menu command service. Each service is looked up
 * on demand through the stored service provider, and a lookup yields null when that provider has
 * no IContainer. Event subscriptions and menu commands set up in the constructor are undone in
 * Dispose, which relies on the same services still being reachable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.C1DataExtender.Design
{
	/// <summary>
	/// Tray for ViewSet component
	/// </summary>
	public class ViewSetDesignerComponentTray : ComponentTray
	{
		#region Declarations

		private readonly IDesigner _mainDesigner;
		private readonly IServiceProvider _serviceProvider;
		private readonly ContextMenu _cmCompItem;
		private readonly Label _hintLabel;
		/// <summary>
		/// Commands registered with the menu command service in the constructor; Dispose removes
		/// exactly these instances, so any command added here must stay in this list.
		/// </summary>
		private List<MenuCommand> _cmDisposable = new List<MenuCommand>();
		#endregion

		#region Ctor

		public ViewSetDesignerComponentTray(IDesigner mainDesigner, IServiceProvider serviceProvider)
			: base(mainDesigner, serviceProvider)
		{
			_mainDesigner = mainDesigner;
			_serviceProvider = serviceProvider;
			// Context menu with a single Delete item, reachable through ComponentContextMenu.
			_cmCompItem = new ContextMenu();
			MenuItem delMenu = new MenuItem("Delete");
			_cmCompItem.MenuItems.Add(delMenu);

			_hintLabel = new Label();
			_hintLabel.Location = new Point(20, 20);
			_hintLabel.Text = "You can drop DataSet that you suppose to use as a data source from the Toolbox here. You can also drop a component of any other type.";
			_hintLabel.Dock = DockStyle.Top;
			_hintLabel.TextAlign = ContentAlignment.TopCenter;
			Controls.Add(_hintLabel);

			this.AutoArrange = true;

			// Must come after _serviceProvider is assigned, since the service properties read it;
			// otherwise no handlers would be attached.
			InitEventHandlers();

			IMenuCommandService mcs = this.MenuCommandService;
			// Skipped when no menu command service is found, in which case Dispose also finds
			// nothing to remove.
			if (mcs != null)
			{
				_cmDisposable.Add(new TrayCommands.DeleteComponentCommand(serviceProvider, this));
				foreach (MenuCommand mc in _cmDisposable)
				{
					mcs.AddCommand(mc);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches the same handlers InitEventHandlers attached, so the services stop
				// calling into a disposed tray.
				LeaveEventHandlers();

				IMenuCommandService mcs = this.MenuCommandService;
				if (mcs != null)
				{
					foreach (MenuCommand mc in _cmDisposable)
					{
						mcs.RemoveCommand(mc);
					}
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Event Handlers
		private void InitEventHandlers()
		{
			if (ComponentChangeService != null)
			{
				ComponentChangeService.ComponentAdded += new ComponentEventHandler(componentChangeService_ComponentAdded);
				ComponentChangeService.ComponentRemoved += new ComponentEventHandler(componentChangeService_ComponentRemoved);
			}

			if (SelectionService != null)
			{
				SelectionService.SelectionChanged += new EventHandler(selectionService_SelectionChanged);
			}
		}

		private void LeaveEventHandlers()
		{
			if (ComponentChangeService != null)
			{
				// A fresh delegate still unsubscribes because delegate equality compares the
				// target object and method.
				ComponentChangeService.ComponentAdded -= new ComponentEventHandler(componentChangeService_ComponentAdded);
				ComponentChangeService.ComponentRemoved -= new ComponentEventHandler(componentChangeService_ComponentRemoved);
			}

			if (SelectionService != null)
			{
				SelectionService.SelectionChanged -= new EventHandler(selectionService_SelectionChanged);
			}
		}

		private void componentChangeService_ComponentAdded(object sender, ComponentEventArgs e)
		{
			if (e.Component != null)
			{
				AddComponent(e.Component);
			}
		}

		private void componentChangeService_ComponentRemoved(object sender, ComponentEventArgs e)
		{
			if (e.Component != null)
			{
				RemoveComponent(e.Component);
			}
		}

		private void selectionService_SelectionChanged(object sender, EventArgs e)
		{
			UpdateLocations();
		}
		#endregion

		public IDesigner Designer
		{
			get { return _mainDesigner; }
		}
		public IServiceProvider ServiceProvider
		{
			get { return _serviceProvider; }
		}
		/// <summary>
		/// Each call queries the provider anew; a null provider or a missing IContainer service
		/// makes this and the other service properties return null.
		/// </summary>
		protected IContainer DesignContainer
		{
			get
			{
				if (ServiceProvider != null)
					return (IContainer)ServiceProvider.GetService(typeof(IContainer));
				return null;
			}
		}

		protected IDesignerHost Host
		{
			get
			{
				if (DesignContainer != null)
					return (IDesignerHost)ServiceProvider.GetService(typeof(IDesignerHost));
				return null;
			}
		}

		protected IComponentChangeService ComponentChangeService
		{
			get
			{
				if (DesignContainer != null)
					return (IComponentChangeService)ServiceProvider.GetService(typeof(IComponentChangeService));
				return null;
			}
		}

		protected ISelectionService SelectionService
		{
			get
			{
				if (DesignContainer != null)
					return (ISelectionService)ServiceProvider.GetService(typeof(ISelectionService));
				return null;
			}
		}

		protected IMenuCommandService MenuCommandService
		{
			get
			{
				if (DesignContainer != null)
					return (IMenuCommandService)ServiceProvider.GetService(typeof(IMenuCommandService));
				return null;
			}
		}

		private ContextMenu ComponentContextMenu
		{
			get { return _cmCompItem; }
		}

		protected void AddContainerControls()
		{
			IContainer cont = DesignContainer;
			if (cont != null)
			{
				foreach (IComponent comp in cont.Components)
				{
					// The IsTrayComponent check avoids adding a component that already has a tray
					// entry.
					if (!IsTrayComponent(comp))
					{
						AddComponent(comp);
					}
				}
			}
		}

		/// <summary>
		/// The root component being designed is never shown as an icon in its own tray.
		/// </summary>
		protected override bool CanDisplayComponent(IComponent component)
		{
			if (Host != null)
			{
				if (Host.RootComponent == component)
					return false;
			}
			return base.CanDisplayComponent(component);
		}

		/// <summary>
		/// Any toolbox item may be dropped, matching the hint that components of any type are
		/// accepted.
		/// </summary>
		protected override bool CanCreateComponentFromTool(System.Drawing.Design.ToolboxItem tool)
		{
			return true;
		}

		public override void AddComponent(IComponent component)
		{
			base.AddComponent(component);
			// Runs after the base call so the new tray control is already in Controls when the
			// hint visibility is recomputed; RemoveComponent follows the same order.
			this._OnComponentsChanged();
			UpdateLocations();
		}

		public override void RemoveComponent(IComponent component)
		{
			base.RemoveComponent(component);
			this._OnComponentsChanged();
		}

		#region SetupLocations Methods
		// Note: positioning is done by the Host.
		private void UpdateLocations()
		{
		}

		/// <summary>
		/// Called when components are added to or removed from the tray.
		/// Currently, shows or hides the hint label when there is no component added to the tray.
		/// </summary>
		private void _OnComponentsChanged()
		{
			//Hint label
			_hintLabel.Visible = Controls.Count == 1;
		}
		#endregion

	}
}
