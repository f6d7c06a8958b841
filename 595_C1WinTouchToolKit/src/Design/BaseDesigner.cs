/*
 * Design-time support for the touch toolkit components in the Windows Forms designer. BaseDesigner
 * gives a component an About verb and an extra action list. ControlBarCommandsDesigner attaches a
 * smart tag exposing ZoomCommands to each button its extender can extend, and keeps that set
 * current through component-change events until it is disposed. The three zoom designers each
 * offer a cached smart tag whose Edit ZoomPolicies item raises changing, runs the property's type
 * editor through EditorServiceContext, then raises changed. EditorServiceContext acts as both
 * editor service and type descriptor context so a UITypeEditor can run outside the property grid,
 * forwarding other service requests to the component's site.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Localization;
using System.Resources;
using System.Globalization;
using C1.Util;
using System.Reflection;
using C1.Win.TouchToolKit.Resources;

namespace C1.Win.TouchToolKit.Design
{
	using SR = SR<C1.Win.TouchToolKit.Resources.Resource>;

	#region BaseDesigner

	/// <summary>
	/// Base for the toolkit's component designers; it adds an About verb at initialization and one
	/// more action list on each read of ActionLists.
	/// </summary>
	internal class BaseDesigner : ComponentDesigner
	{
		#region ComponentDesigner
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// The localized format string receives the component's runtime type name, so each
			// component type gets its own verb caption.
			string verbAbout = string.Format(SR.GetString("ContextMenu.About.C1"), component.GetType().Name);
			Verbs.Add(new DesignerVerb(verbAbout, new EventHandler(ShowAboutBox)));
		}

		/// <summary>
		/// Calls the component's public parameterless AboutBox method by reflection; if there is
		/// none, GetMethod returns null and the resulting exception is swallowed like any other, so
		/// the verb does nothing.
		/// </summary>
		private void ShowAboutBox(object sender, EventArgs e)
		{
			try
			{
				Component.GetType().GetMethod("AboutBox").Invoke(Component, null);
			}
			catch { }
		}
		#endregion

		#region Smart Tag
		public override DesignerActionListCollection ActionLists
		{
            get
            {
                DesignerActionListCollection col = base.ActionLists;

                // A new DesignerActionList for the component is appended each time this getter
                // runs, on top of whatever the base collection already holds.
                col.Add(new DesignerActionList(Component));

				return col;
			}
		}
		#endregion
	}

	#endregion

	#region ControlBarCommandsDesigner
	/// <summary>
	/// Designer for the extender component: it registers a ControlBarActionList smart tag on every
	/// IButtonControl in the parent's container that the extender can extend. _actionLists maps
	/// each such button to its list, so Dispose can remove them from the action service and an
	/// added control is not registered twice.
	/// </summary>
	internal class ControlBarCommandsDesigner : BaseDesigner
	{
		private Hashtable _actionLists = new Hashtable();

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// With no parent component there is nothing to search, so no buttons are registered
			// and no events are hooked.
			if (ParentComponent == null)
			{
				return;
			}

			Control parent = ParentComponent as Control;
			// The parent must be a Control with a container; otherwise nothing is registered and
			// the change events stay unhooked.
			if (parent != null && parent.Container != null)
			{
				DesignerActionService actionService = GetService(typeof(DesignerActionService)) as DesignerActionService;

				if (actionService != null)
				{
					foreach (IComponent c in parent.Container.Components)
					{
						IButtonControl control = c as IButtonControl;
						// The cast requires the designed component to be an IExtenderProvider; a
						// component that is not one throws here.
						if (control != null && ((IExtenderProvider)component).CanExtend(control))
						{
							ControlBarActionList actionList = new ControlBarActionList(this, control);
							_actionLists.Add(control, actionList);
							actionService.Add((IComponent)control, actionList);
						}
					}
				}

				// Subscribing to ComponentAdded and ComponentRemoving keeps the tracked button set
				// in step with later edits; Dispose undoes both subscriptions.
				if (ParentComponent.Site != null)
				{
					IComponentChangeService changeService = ParentComponent.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					if (changeService != null)
					{
						changeService.ComponentAdded += new ComponentEventHandler(parent_ComponentAdded);
						changeService.ComponentRemoving += new ComponentEventHandler(parent_ComponentRemoving);
					}
				}
			}
		}

		/// <summary>
		/// Unhooks the change events through the parent's site and removes every tracked button's
		/// action list before base disposal; the table is cleared only when the action service is
		/// found.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (ParentComponent != null && ParentComponent.Site != null)
			{
				IComponentChangeService changeService = ParentComponent.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				if (changeService != null)
				{
					// Removing a newly built delegate works because delegates for the same method
					// and target compare equal.
					changeService.ComponentAdded -= new ComponentEventHandler(parent_ComponentAdded);
					changeService.ComponentRemoving -= new ComponentEventHandler(parent_ComponentRemoving);
				}
			}

			DesignerActionService actionService = GetService(typeof(DesignerActionService)) as DesignerActionService;
			if (actionService != null)
			{
				foreach (IComponent c in _actionLists.Keys)
				{
					actionService.Remove(c);
				}
				_actionLists.Clear();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Registers an action list for a newly added button only when it is not yet tracked and
		/// the extender can extend it; with no action service the button stays untracked.
		/// </summary>
		private void parent_ComponentAdded(object sender, ComponentEventArgs e)
		{
			if (e.Component != null &&
				!_actionLists.ContainsKey(e.Component) &&
				e.Component is IButtonControl &&
				((IExtenderProvider)this.Component).CanExtend(e.Component))
			{
				DesignerActionService actionService = GetService(typeof(DesignerActionService)) as DesignerActionService;
				if (actionService != null)
				{
					ControlBarActionList actionList = new ControlBarActionList(this, e.Component as IButtonControl);
					_actionLists.Add(e.Component, actionList);
					actionService.Add(e.Component, actionList);
				}
			}
		}

		/// <summary>
		/// Drops the removed component from the tracking table so Dispose does not try to remove it
		/// from the action service.
		/// </summary>
		private void parent_ComponentRemoving(object sender, ComponentEventArgs e)
		{
			if (e.Component != null && _actionLists.ContainsKey(e.Component))
			{
				_actionLists.Remove(e.Component);
			}
		}
	}


	/// <summary>
	/// Smart-tag list shown on a button that exposes that button's ZoomCommands property; the list
	/// belongs to the extender component, while reads and writes go to _owner.
	/// </summary>
	internal class ControlBarActionList : DesignerActionList
	{
		private ControlBarCommandsDesigner _controlBarCommandsDesigner;
		private IButtonControl _owner;

		public ControlBarActionList(ControlBarCommandsDesigner controlBarCommandsDesigner, IButtonControl owner)
			: base(controlBarCommandsDesigner.Component)
		{
			_controlBarCommandsDesigner = controlBarCommandsDesigner;

			_owner = owner;
		}

		public ZoomCommands ZoomCommands
		{
			// TypeDescriptor includes extender-provided properties, so ZoomCommands is found on
			// the button even though IButtonControl does not declare it.
			get { return (ZoomCommands)GetPropertyByName("ZoomCommands").GetValue(_owner); }
			set { GetPropertyByName("ZoomCommands").SetValue(_owner, value); }
		}

		/// <summary>
		/// Looks the property up on the owner button on every call; a missing name throws
		/// ArgumentException with a localized message rather than returning null.
		/// </summary>
		private PropertyDescriptor GetPropertyByName(string propName)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(_owner)[propName];
			if (prop != null)
			{
				return prop;
			}
			throw new ArgumentException(SR.GetString(CultureInfo.CurrentUICulture, "ae:PropertyNotFound", propName));
		}
	}
	#endregion

	#region EditorServiceContext
	/// <summary>
	/// Serves as the editor service, type descriptor context and service provider handed to a
	/// UITypeEditor, so designers can run a property editor from a verb or smart tag. The context
	/// is the designed component plus propDesc, and change notifications go to an
	/// IComponentChangeService fetched once and cached.
	/// </summary>
	internal class EditorServiceContext : IWindowsFormsEditorService, ITypeDescriptorContext
	{
		private IComponentChangeService changeService = null;
		private ComponentDesigner designer;
		private PropertyDescriptor propDesc;

		internal EditorServiceContext(ComponentDesigner designer)
		{
			this.designer = designer;
		}

		internal EditorServiceContext(ComponentDesigner designer, PropertyDescriptor prop)
		{
			this.designer = designer;
			this.propDesc = prop;
			// When no descriptor is given, the component's default property is used only if its
			// type implements ICollection; otherwise propDesc stays null.
			if (prop == null)
			{
				// find out the default collection
				prop = TypeDescriptor.GetDefaultProperty(designer.Component);
				if (prop != null && typeof(System.Collections.ICollection).IsAssignableFrom(prop.PropertyType))
				{
					this.propDesc = prop;
				}
			}
		}

		internal EditorServiceContext(ComponentDesigner designer, PropertyDescriptor prop, string newVerbText)
			: this(designer, prop)
		{
			// The added verb opens the collection editor for propDesc on the component, so this
			// constructor needs a non-null descriptor or a collection default property.
			designer.Verbs.Add(new DesignerVerb(newVerbText, new EventHandler(this.OnNewVerb)));
		}

		/// <summary>
		/// Runs the property's UITypeEditor with this context as both context and service provider,
		/// and writes the result back only when the returned reference differs from the old one. A
		/// CheckoutException on write is swallowed, yet the edited value is still returned.
		/// </summary>
		public static object EditValue(ComponentDesigner designer, object objectToChange, string propertyName)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(objectToChange)[propertyName];
			EditorServiceContext context = new EditorServiceContext(designer, prop);
			System.Drawing.Design.UITypeEditor editor = prop.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor;
			object value = prop.GetValue(objectToChange);
			object newValue = editor.EditValue(context, context, value);
			// This compares references, so an editor that changes a collection in place and
			// returns the same object skips SetValue.
			if (newValue != value)
			{
				try
				{
					prop.SetValue(objectToChange, newValue);
				}
				catch (CheckoutException)
				{
				}
			}
			return newValue ;
		}

		private void OnNewVerb(object sender, EventArgs e)
		{
			// Opens the editor only when the property currently holds a value and its editor is a
			// CollectionEditor; the edit works on that value in place and the editor's return is
			// discarded.
			object val = propDesc.GetValue(designer.Component);
			if (val != null)
			{
				CollectionEditor editor = TypeDescriptor.GetEditor(val, typeof(System.Drawing.Design.UITypeEditor)) as CollectionEditor;
				if (editor != null)
				{
					editor.EditValue(this, this, val);
				}
			}
		}

		#region ITypeDescriptorContext Members

		/// <summary>
		/// Reports the change to the change service with no old or new value.
		/// </summary>
		void ITypeDescriptorContext.OnComponentChanged()
		{
			ChangeService.OnComponentChanged(designer.Component, propDesc, null, null);
		}

		/// <summary>
		/// Returns false when checkout is canceled, so the editor stops the edit; any other
		/// checkout failure is rethrown.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			try
			{
				ChangeService.OnComponentChanging(designer.Component, propDesc);
			}
			catch (CheckoutException ce)
			{
				if (ce == CheckoutException.Canceled)
				{
					return false;
				}
				throw;
			}
			return true;
		}

		#endregion

		#region IServiceProvider Members

		/// <summary>
		/// Answers requests for the context or editor service with this object and forwards
		/// everything else to the component's site; an unsited component yields null.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(ITypeDescriptorContext) || serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			if (designer.Component.Site != null)
			{
				return designer.Component.Site.GetService(serviceType);
			}
			return null;
		}

		#endregion

		#region IWindowsFormsEditorService Members

		/// <summary>
		/// Both drop-down calls are ignored, so only editors that open a dialog show anything
		/// through this context.
		/// </summary>
		void IWindowsFormsEditorService.CloseDropDown()
		{
			//do nothing
		}

		void IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
		{
			//do nothing
		}

		/// <summary>
		/// Shows the dialog through the host's IUIService when present; otherwise shows it modally,
		/// owned by the component if it is an IWin32Window and unowned when the cast yields null.
		/// </summary>
		System.Windows.Forms.DialogResult IWindowsFormsEditorService.ShowDialog(System.Windows.Forms.Form dialog)
		{
			IUIService srv = (IUIService)((IServiceProvider)this).GetService(typeof(IUIService));

			if (srv != null)
			{
				return srv.ShowDialog(dialog);
			}
			else
			{
				return dialog.ShowDialog(designer.Component as IWin32Window);
			}
		}

		private IComponentChangeService ChangeService
		{
			get
			{
				// Looked up on first use and cached; a null lookup is retried on the next access.
				if (changeService == null)
				{
					changeService = (IComponentChangeService)((IServiceProvider)this).GetService(typeof(IComponentChangeService));
				}
				return changeService;
			}
		}

		#endregion

		#region ITypeDescriptorContext Members

		System.ComponentModel.IContainer System.ComponentModel.ITypeDescriptorContext.Container
		{
			// Null for an unsited component.
			get { return designer.Component.Site == null ? null : designer.Component.Site.Container; }
		}

		object System.ComponentModel.ITypeDescriptorContext.Instance
		{
			get { return designer.Component; }
		}

		PropertyDescriptor System.ComponentModel.ITypeDescriptorContext.PropertyDescriptor
		{
			get { return propDesc; }
		}

		#endregion
	}

	#endregion

	#region GcApplicationZoomDesigner
	/// <summary>
	/// Designer for C1ApplicationZoom: it passes a C1Zoom instance to the host's license service
	/// before normal initialization, and shows a single cached smart-tag list.
	/// </summary>
	internal class GcApplicationZoomDesigner : BaseDesigner
	{
		#region Smart Tag
		private DesignerActionListCollection _actionLists;

		internal class GcApplicationZoomActionList : DesignerActionList
		{
			private GcApplicationZoomDesigner _gcApplicationZoomDesigner;

			public GcApplicationZoomActionList(GcApplicationZoomDesigner gcApplicationZoomDesigner)
				: base(gcApplicationZoomDesigner.Component)
			{
				_gcApplicationZoomDesigner = gcApplicationZoomDesigner;
			}

			/// <summary>
			/// Lists Edit ZoomPolicies, then an About item in the About category that is also shown
			/// as a designer verb.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				// create a collection object to hold the items
				DesignerActionItemCollection items = new DesignerActionItemCollection();

				// Add a button
				items.Add(new DesignerActionMethodItem(this,
					"EditZoomPolicies",
					SR.GetString("SmartTag.Edit ZoomPolicies")));

				string verbAbout = string.Format(SR.GetString("ContextMenu.About.C1"), Component.GetType().Name);
				items.Add(new DesignerActionMethodItem(this,
					"ShowAboutBox",
					verbAbout, "About",
					true));

				return items;
			}

			/// <summary>
			/// Raising changing and changed around the edit tells the designer host that
			/// ZoomPolicies changed, even when the editor alters the collection in place and
			/// SetValue is skipped.
			/// </summary>
			public void EditZoomPolicies()
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(C1ApplicationZoom))["ZoomPolicies"];
				_gcApplicationZoomDesigner.RaiseComponentChanging(prop);
				EditorServiceContext.EditValue(_gcApplicationZoomDesigner, _gcApplicationZoomDesigner.Component, "ZoomPolicies");
				_gcApplicationZoomDesigner.RaiseComponentChanged(prop, null, null);
			}

		    /// <summary>
            /// Displays the About Dialog control for the C1 component.
		    /// </summary>
			public void ShowAboutBox()
			{
				C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
            }
        }
		#endregion

        #region ComponentDesigner

        public override void Initialize(IComponent component)
        {
            // The license step runs before base.Initialize, handing over a new C1Zoom as the
            // component whose addition the license service processes.
            AddLicence(component.Site, new List<IComponent>(new IComponent[] { new C1Zoom() }));
            base.Initialize(component);
        }

		/// <summary>
		/// Kept in static fields, so the reflection lookup is shared by every designer instance; a
		/// failed lookup stays null and is tried again on the next call.
		/// </summary>
		private static MethodInfo _licenseAddMethod;
		private static Type _licenseServiceType;

		/// <summary>
		/// Calls the host license service's non-public OnComponentAdded handler by reflection, once
		/// per component, with a null sender. Returns without effect when the list is empty or when
		/// the service type or method cannot be found.
		/// </summary>
		private static void AddLicence(IServiceProvider serviceProvider, ICollection<IComponent> components)
		{
			object licenseService;
			if (components == null || components.Count == 0)
			{
				return;
			}

			if (_licenseServiceType == null)
			{
				// this needs an ITypeResolutionService, that's why we do it here
				ITypeResolutionService srv = serviceProvider.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
				if (srv != null)
				{
					_licenseServiceType = srv.GetType("Microsoft.VisualStudio.Design.Serialization.LicenseService");
				}
			}
			if (_licenseServiceType == null)
			{
				return;
			}

			if (_licenseAddMethod == null)
			{
				_licenseAddMethod = _licenseServiceType.GetMethod("OnComponentAdded", BindingFlags.Instance | BindingFlags.NonPublic);
			}
			if (_licenseAddMethod == null)
			{
				return;
			}

			licenseService = serviceProvider.GetService(_licenseServiceType);
			foreach (IComponent component in components)
			{
				ComponentEventArgs args = new ComponentEventArgs(component);
				_licenseAddMethod.Invoke(licenseService, new object[] { null, args });
			}
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built once and cached; it replaces the base collection, so BaseDesigner's extra
				// list is not included.
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new GcApplicationZoomActionList(this));
				}

				return _actionLists;
			}
		} 
        #endregion
    }

	#endregion

	#region GcZoomDesigner

	/// <summary>
	/// Designer for C1Zoom with the same cached smart tag as the application zoom designer, but
	/// without the license step.
	/// </summary>
	internal class GcZoomDesigner : BaseDesigner
	{
		#region Smart Tag
		private DesignerActionListCollection _actionLists;

		internal class GcZoomActionList : DesignerActionList
		{
			private GcZoomDesigner _gcZoomDesigner;

			public GcZoomActionList(GcZoomDesigner gcZoomDesigner)
				: base(gcZoomDesigner.Component)
			{
				_gcZoomDesigner = gcZoomDesigner;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				// create a collection object to hold the items
				DesignerActionItemCollection items = new DesignerActionItemCollection();

				// Add a button
				items.Add(new DesignerActionMethodItem(this,
					"EditZoomPolicies",
					SR.GetString("SmartTag.Edit ZoomPolicies")));

				string verbAbout = string.Format(SR.GetString("ContextMenu.About.C1"), Component.GetType().Name);
				items.Add(new DesignerActionMethodItem(this,
					"ShowAboutBox",
					verbAbout, "About",
					true));

				return items;
			}

			public void EditZoomPolicies()
			{
				// The descriptor is taken from C1Zoom to match the designed component type.
				PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(C1Zoom))["ZoomPolicies"];
				_gcZoomDesigner.RaiseComponentChanging(prop);
				EditorServiceContext.EditValue(_gcZoomDesigner, _gcZoomDesigner.Component, "ZoomPolicies");
				_gcZoomDesigner.RaiseComponentChanged(prop, null, null);
			}

			/// <summary>
			/// Displays the About Dialog control for the C1 component.
			/// </summary>
			public void ShowAboutBox()
			{
				C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
			}
		}
		#endregion

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new GcZoomActionList(this));
				}
				
				return _actionLists;
			}
		}
	}

    #endregion

	#region GcZoomPanelDesigner

    /// <summary>
    /// Designer for C1ZoomPanel built on the scrollable-control designer; it adds the About verb,
    /// the ZoomPolicies smart tag and a dashed design-time outline when the panel has no border.
    /// </summary>
    internal class GcZoomPanelDesigner : ScrollableControlDesigner
	{
		#region Smart Tag
		private DesignerActionListCollection _actionLists;

		internal class GcZoomPanelActionList : DesignerActionList
		{
			private GcZoomPanelDesigner _gcZoomPanelDesigner;

			public GcZoomPanelActionList(GcZoomPanelDesigner gcZoomPanelDesigner)
				: base(gcZoomPanelDesigner.Component)
			{
				_gcZoomPanelDesigner = gcZoomPanelDesigner;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				// create a collection object to hold the items
				DesignerActionItemCollection items = new DesignerActionItemCollection();

				// Add a button
				items.Add(new DesignerActionMethodItem(this,
					"EditZoomPolicies",
					SR.GetString("SmartTag.Edit ZoomPolicies")));

				string verbAbout = string.Format(SR.GetString("ContextMenu.About.C1"), Component.GetType().Name);
				items.Add(new DesignerActionMethodItem(this,
					"ShowAboutBox",
					verbAbout, "About",
					true));

				return items;
			}

			public void EditZoomPolicies()
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(C1ZoomPanel))["ZoomPolicies"];
				_gcZoomPanelDesigner.RaiseComponentChanging(prop);
				EditorServiceContext.EditValue(_gcZoomPanelDesigner, _gcZoomPanelDesigner.Component, "ZoomPolicies");
				_gcZoomPanelDesigner.RaiseComponentChanged(prop, null, null);
			}

			/// <summary>
			/// Displays the About Dialog control for the C1 component.
			/// </summary>
			public void ShowAboutBox()
			{
				C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
			}
        }
		#endregion

        public GcZoomPanelDesigner()
            : base()
        {
            // Makes resize handle allocation depend on the panel's AutoSize setting.
            AutoResizeHandles = true;
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

			string verbAbout = string.Format(SR.GetString("ContextMenu.About.C1"), component.GetType().Name);
			Verbs.Add(new DesignerVerb(verbAbout, new EventHandler(ShowAboutBox)));
		}

		/// <summary>
		/// Same reflection call as BaseDesigner.ShowAboutBox; any failure is swallowed.
		/// </summary>
		private void ShowAboutBox(object sender, EventArgs e)
		{
			try
			{
				Component.GetType().GetMethod("AboutBox").Invoke(Component, null);
			}
			catch { }
		}
		protected virtual void DrawBorder(Graphics graphics)
        {
            // The component must be a Panel, as the cast throws otherwise; a hidden panel gets no
            // outline.
            Panel panel = (Panel)this.Component;
            if (panel == null || !panel.Visible)
            {
                return;
            }
            Pen pen = this.BorderPen;
            Rectangle rectangle1 = this.Control.ClientRectangle;
            // DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps the
            // outline inside the client area: a 100 by 50 client gets a 99 by 49 rectangle
            // spanning pixels 0 to 99 and 0 to 49.
            rectangle1.Width--;
            rectangle1.Height--;
            graphics.DrawRectangle(pen, rectangle1);
            // BorderPen builds a new pen on each read, so this method owns it and disposes it.
            pen.Dispose();
        }

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            // The outline is drawn only when the panel has no border of its own, and before the
            // base adornments.
            if (((Panel)base.Component).BorderStyle == BorderStyle.None)
            {
                this.DrawBorder(pe.Graphics);
            }
            base.OnPaintAdornments(pe);
        }

        protected Pen BorderPen
        {
            get
            {
                // Dark backgrounds (brightness under 0.5) get a lighter pen and others a darker
                // one: black, brightness 0, gets a light pen; white, brightness 1, a dark one.
                Pen pen = new Pen((this.Control.BackColor.GetBrightness() < 0.5) ? ControlPaint.Light(this.Control.BackColor) : ControlPaint.Dark(this.Control.BackColor));
                pen.DashStyle = DashStyle.Dash;
                return pen;
            }
        }

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					// Built once from the base lists with the zoom list appended, then cached;
					// unlike the other zoom designers this keeps the base entries.
					_actionLists = base.ActionLists;
					_actionLists.Add(new GcZoomPanelActionList(this));
				}

				return _actionLists;
			}
		}
	}

	#endregion
}
