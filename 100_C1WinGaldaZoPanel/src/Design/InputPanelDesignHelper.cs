/*
 * Gathers the design-time services that a GaldaZoPanel designer needs, and holds the per-panel
 * editing state that designer code reads and writes: the tracked input components, the selected
 * component and index, the layout-suspended and snapping flags, and three lists of hit-test zones.
 * A helper can only be built through Create, which returns null unless the panel is sited and all
 * eight services resolve, so callers must check for null. Each zone pairs a component with a
 * rectangle, and a lookup returns the first zone that contains a point, so list order decides
 * which component wins where zones overlap. Other helpers raise change notifications, repaint a
 * component's area in the adorner window, and query the Visual Studio automation model through
 * reflection to see whether a debug session is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.GaldaZoPanel.Design
{
	internal class InputPanelDesignHelper
	{
		private C1.Win.GaldaZoPanel.GaldaZoPanel panel;

		private C1.Win.GaldaZoPanel.Design.GaldaZoPanelDesigner designer;

		private System.ComponentModel.Design.IDesignerHost designerHost;

		private System.ComponentModel.Design.IComponentChangeService componentChangeService;

		private System.ComponentModel.Design.ISelectionService selectionService;

		private System.ComponentModel.Design.IMenuCommandService menuCommandService;

		private System.Windows.Forms.Design.Behavior.BehaviorService behaviorService;

		private System.ComponentModel.Design.Serialization.IDesignerSerializationService serializationService;

		private System.ComponentModel.Design.IEventBindingService eventBindingService;

		private System.ComponentModel.Design.DesignerActionUIService designerActionUIService;

		/// <summary>
		/// Only SetSelectedComponent assigns this, and it stays null until that is called.
		/// </summary>
		private InputComponent selectedComponent;

		/// <summary>
		/// Starts empty; the helper never adds to it, so callers fill it through the list returned
		/// by GetComponents.
		/// </summary>
		private List<InputComponent> components;

		private bool layoutSuspended;

		private bool snapping;

		/// <summary>
		/// The three zone lists start empty and are only appended to here, through AddZone;
		/// clearing them is left to whoever holds the lists.
		/// </summary>
		private List<InputPanelDesignHelper.ComponentZone> primaryZones;

		private List<InputPanelDesignHelper.ComponentZone> secondaryZones;

		private List<InputPanelDesignHelper.ComponentZone> tertiaryZones;

		/// <summary>
		/// Defaults to 0 until SetSelectedIndex is called; nothing here checks it against the size
		/// of any list.
		/// </summary>
		private int selectedIndex;


		internal C1.Win.GaldaZoPanel.GaldaZoPanel GetPanel()
		{
			return this.panel;
		}

		internal C1.Win.GaldaZoPanel.Design.GaldaZoPanelDesigner GetPanelDesigner()
		{
			return this.designer;
		}

		internal System.ComponentModel.Design.IDesignerHost GetDesignerHost()
		{
			return this.designerHost;
		}

		internal System.ComponentModel.Design.IComponentChangeService GetComponentChangeService()
		{
			return this.componentChangeService;
		}

		internal System.ComponentModel.Design.ISelectionService GetSelectionService()
		{
			return this.selectionService;
		}

		internal System.ComponentModel.Design.IMenuCommandService GetMenuCommandService()
		{
			return this.menuCommandService;
		}

		internal System.Windows.Forms.Design.Behavior.BehaviorService GetBehaviorService()
		{
			return this.behaviorService;
		}

		internal System.ComponentModel.Design.Serialization.IDesignerSerializationService GetSerializationService()
		{
			return this.serializationService;
		}

		internal System.ComponentModel.Design.IEventBindingService GetEventBindingService()
		{
			return this.eventBindingService;
		}

		internal System.ComponentModel.Design.DesignerActionUIService GetDesignerActionUIService()
		{
			return this.designerActionUIService;
		}

		internal InputComponent GetSelectedComponent()
		{
			return this.selectedComponent;
		}

		internal void SetSelectedComponent(InputComponent component)
		{
			this.selectedComponent = component;
		}

		internal List<InputComponent> GetComponents()
		{
			return this.components;
		}

		internal bool GetLayoutSuspended()
		{
			return this.layoutSuspended;
		}

		internal void SetLayoutSuspended(bool value)
		{
			this.layoutSuspended = value;
		}

		internal bool IsSnapping()
		{
			return this.snapping;
		}

		internal void SetSnapping(bool value)
		{
			this.snapping = value;
		}

		internal Point GetPanelAdornerLocation()
		{
			// Gives the panel's origin in adorner-window coordinates, which is the offset needed
			// to move panel-relative rectangles onto the adorner surface.
			return this.behaviorService.ControlToAdornerWindow(this.panel);
		}

		internal List<InputPanelDesignHelper.ComponentZone> GetPrimaryZones()
		{
			return this.primaryZones;
		}

		internal List<InputPanelDesignHelper.ComponentZone> GetSecondaryZones()
		{
			return this.secondaryZones;
		}

		internal List<InputPanelDesignHelper.ComponentZone> GetTertiaryZones()
		{
			return this.tertiaryZones;
		}

		internal int GetSelectedIndex()
		{
			return this.selectedIndex;
		}

		internal void SetSelectedIndex(int value)
		{
			this.selectedIndex = value;
		}

		/// <summary>
		/// Private, so Create is the only entry point. An absent service casts to null without
		/// error, and Create then rejects the helper.
		/// </summary>
		private InputPanelDesignHelper(System.ComponentModel.ISite site)
		{
			this.designerHost = (System.ComponentModel.Design.IDesignerHost)site.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
			this.componentChangeService = (System.ComponentModel.Design.IComponentChangeService)site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
			this.selectionService = (System.ComponentModel.Design.ISelectionService)site.GetService(typeof(System.ComponentModel.Design.ISelectionService));
			this.menuCommandService = (System.ComponentModel.Design.IMenuCommandService)site.GetService(typeof(System.ComponentModel.Design.IMenuCommandService));
			this.behaviorService = (System.Windows.Forms.Design.Behavior.BehaviorService)site.GetService(typeof(System.Windows.Forms.Design.Behavior.BehaviorService));
			this.serializationService = (System.ComponentModel.Design.Serialization.IDesignerSerializationService)site.GetService(typeof(System.ComponentModel.Design.Serialization.IDesignerSerializationService));
			this.eventBindingService = (System.ComponentModel.Design.IEventBindingService)site.GetService(typeof(System.ComponentModel.Design.IEventBindingService));
			this.designerActionUIService = (System.ComponentModel.Design.DesignerActionUIService)site.GetService(typeof(System.ComponentModel.Design.DesignerActionUIService));
			this.components = new List<InputComponent>();
			this.primaryZones = new List<InputPanelDesignHelper.ComponentZone>();
			this.secondaryZones = new List<InputPanelDesignHelper.ComponentZone>();
			this.tertiaryZones = new List<InputPanelDesignHelper.ComponentZone>();
		}

		/// <summary>
		/// The panel and designer are assigned only after every service check passes, so a returned
		/// helper never has a null panel, designer or service.
		/// </summary>
		internal static InputPanelDesignHelper Create(GaldaZoPanel panel, GaldaZoPanelDesigner designer)
		{
			System.ComponentModel.ISite site = panel.Site;
			if (site != null)
			{
				InputPanelDesignHelper helper = new InputPanelDesignHelper(site);
				// A single missing service makes the whole helper unavailable, not partly usable.
				if (helper.GetMenuCommandService() != null && helper.GetDesignerHost() != null && helper.GetComponentChangeService() != null && helper.GetSelectionService() != null && helper.GetBehaviorService() != null && helper.GetSerializationService() != null && helper.GetEventBindingService() != null && helper.GetDesignerActionUIService() != null)
				{
					helper.panel = panel;
					helper.designer = designer;
					return helper;
				}
			}
			return null;
		}

		/// <summary>
		/// No duplicate check, so one component can own several zones, even in the same list.
		/// </summary>
		internal void AddZone(List<InputPanelDesignHelper.ComponentZone> zones, InputComponent component, Rectangle bounds)
		{
			zones.Add(new InputPanelDesignHelper.ComponentZone(component, bounds));
		}

		/// <summary>
		/// Rectangle.Contains includes the left and top edges but not the right and bottom ones: a
		/// zone at (10,10) sized 20x20 contains (10,10) and (29,29) but not (30,30). An empty list
		/// gives false.
		/// </summary>
		internal bool HitTestZones(List<InputPanelDesignHelper.ComponentZone> zones, Point point)
		{
			bool result = false;
			for (int i = 0; i < zones.Count; i++)
			{
				if (zones[i].ContainsPoint(point))
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// On a miss the caller's variable is left as it was, which is why it is passed by ref. On
		/// overlapping zones the earliest-added zone supplies the component.
		/// </summary>
		internal bool TryGetZoneComponent(List<InputPanelDesignHelper.ComponentZone> zones, Point point, ref InputComponent component)
		{
			bool result = false;
			for (int i = 0; i < zones.Count; i++)
			{
				if (zones[i].ContainsPoint(point))
				{
					result = true;
					component = zones[i].GetComponent();
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// An InvalidOperationException from the change service is shown through the designer and
		/// turned into false, so the caller can drop the edit. Other exception types propagate. A
		/// true result should be followed by NotifyComponentChanged for the same component and
		/// property.
		/// </summary>
		internal bool TryNotifyComponentChanging(System.ComponentModel.Component component, System.ComponentModel.PropertyDescriptor property)
		{
			try
			{
				this.componentChangeService.OnComponentChanging(component, property);
			}
			catch (System.InvalidOperationException exception)
			{
				this.designer.DisplayExceptionMessage(exception);
				return false;
			}
			return true;
		}

		internal void NotifyComponentChanged(System.ComponentModel.Component component, System.ComponentModel.PropertyDescriptor property)
		{
			// Old and new values are passed as null, so listeners learn which property changed but
			// not its values.
			this.componentChangeService.OnComponentChanged(component, property, null, null);
		}

		internal void InvalidateComponent(InputComponent component)
		{
			Rectangle bounds = this.panel.GetBounds(component.XInputElement);
			Point point = this.behaviorService.ControlToAdornerWindow(this.panel);
			bounds.Offset(point.X, point.Y);
			// Worked example: if the panel sits at adorner point (100,50) and the element bounds
			// are (10,20,40,15), the offset gives (110,70,40,15). If Zoom(2) returned 2, the
			// margin would be 5 and the invalidated rectangle would be (105,65,50,25).
			int margin = 3 + this.panel.Zoom(2);
			// Inflate grows every side by margin, so the width and height each increase by 2 * margin.
			bounds.Inflate(margin, margin);
			this.behaviorService.Invalidate(bounds);
		}

		/// <summary>
		/// The object cast forces a reference comparison, bypassing any equality operator defined
		/// on InputComponent. A null argument matches only a null entry in the list.
		/// </summary>
		internal bool ContainsComponent(InputComponent component)
		{
			bool result = false;
			for (int i = 0; i < this.components.Count; i++)
			{
				if ((object)this.components[i] == component)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns false as soon as any tracked item's parent is not a GaldaZoPanel, even if the
		/// given component is in the list. Otherwise it scans the whole list, and returns false for
		/// an empty list.
		/// </summary>
		internal bool IsChildOfPanel(InputComponent component)
		{
			bool result = false;
			for (int i = 0; i < this.components.Count; i++)
			{
				InputComponent inputComponent = this.components[i];
				if (!(inputComponent.Parent is GaldaZoPanel))
				{
					return false;
				}
				if ((object)inputComponent == component)
				{
					result = true;
				}
			}
			return result;
		}

		internal bool IsDebugModeActive()
		{
			return InputPanelDesignHelper.IsDebugModeActive(this.designerHost);
		}

		/// <summary>
		/// Each early return yields false, so a host without a type resolution service, without
		/// EnvDTE, or without a project item for the designed file reports that no debug session is
		/// running.
		/// </summary>
		internal static bool IsDebugModeActive(System.ComponentModel.Design.IDesignerHost host)
		{
			System.ComponentModel.Design.ITypeResolutionService typeResolutionService = host.GetService(typeof(System.ComponentModel.Design.ITypeResolutionService)) as System.ComponentModel.Design.ITypeResolutionService;
			if (typeResolutionService == null)
			{
				return false;
			}
			AssemblyName assemblyName = new AssemblyName();
			assemblyName.Name = "EnvDTE";
			// The false argument asks for null instead of an exception when the assembly cannot be
			// resolved.
			System.Reflection.Assembly assembly = typeResolutionService.GetAssembly(assemblyName, false);
			if (assembly == null)
			{
				return false;
			}
			// The lookups are case-sensitive and return null rather than throwing. All five types
			// are needed for the reflection chain below.
			Type projectItemType = assembly.GetType("EnvDTE.ProjectItem", false, false);
			Type projectType = assembly.GetType("EnvDTE.Project", false, false);
			Type dteType = assembly.GetType("EnvDTE._DTE", false, false);
			Type debuggerType = assembly.GetType("EnvDTE.Debugger", false, false);
			Type debugModeType = assembly.GetType("EnvDTE.dbgDebugMode", false, false);
			if (projectItemType == null || projectType == null || dteType == null || debuggerType == null || debugModeType == null)
			{
				return false;
			}
			object service = host.GetService(projectItemType);
			if (service == null)
			{
				return false;
			}
			// Walks project item, containing project, automation root, debugger and current mode
			// by invoking the property getters. Failures inside these calls are not caught here.
			object project = projectItemType.GetMethod("get_ContainingProject").Invoke(service, null);
			object dte = projectType.GetMethod("get_DTE").Invoke(project, null);
			object debugger = dteType.GetMethod("get_Debugger").Invoke(dte, null);
			object value = debuggerType.GetMethod("get_CurrentMode").Invoke(debugger, null);
			// Returns true for any mode name other than "dbgDesignMode". That includes a null
			// name, which Enum.GetName returns for a value with no named constant.
			return !(Enum.GetName(debugModeType, value) == "dbgDesignMode");
		}

		/// <summary>
		/// Pairs a component with a rectangle, and neither changes after construction. The
		/// rectangle is in whatever coordinate space the caller chose, so points passed to
		/// ContainsPoint must use that same space.
		/// </summary>
		internal class ComponentZone
		{
			private InputComponent component;

			private Rectangle bounds;


			internal InputComponent GetComponent()
			{
				return this.component;
			}

			internal Rectangle GetBounds()
			{
				return this.bounds;
			}

			internal ComponentZone(InputComponent component, Rectangle bounds)
			{
				this.component = component;
				this.bounds = bounds;
			}

			internal bool ContainsPoint(Point point)
			{
				return this.bounds.Contains(point);
			}
		}
	}
}
