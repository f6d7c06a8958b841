/*
 * Designer for an extender provider that attaches a smart-tag action list to each button control
 * it can extend. Initialize scans the components of the parent control's container, and later
 * additions arrive through the component change service. Each matching button gets a
 * ControlBarActionList that is registered with the DesignerActionService and recorded in
 * _actionLists, keyed by the button. Dispose unhooks the events and removes the lists still
 * recorded. The action list reads and writes the button's ZoomCommands through its property
 * descriptor rather than directly.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.TouchToolKit.Design
{
	#region ControlBarCommandsDesigner
	
	[Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
	class ControlBarCommandsDesigner : BaseDesigner
	{
		/// <summary>
		/// Maps each button component to its ControlBarActionList. The keys are what Dispose
		/// removes from the action service.
		/// </summary>
		Hashtable _actionLists = new Hashtable();

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// Without a parent component there is no container to scan and no change service to
			// hook, so only the base setup applies.
			if (ParentComponent == null)
				return;

			Control c = ParentComponent as Control;
			if (c != null && c.Container != null)
			{
				DesignerActionService das = GetService(typeof(DesignerActionService)) as DesignerActionService;
				if (das != null)
				{
					foreach (IComponent child in c.Container.Components)
					{
						IButtonControl bc = child as IButtonControl;
						// The designed component is cast to IExtenderProvider, and only buttons it
						// accepts get a list.
						if (bc != null && (component as IExtenderProvider).CanExtend(bc))
						{
							ControlBarActionList actionList = new ControlBarActionList(this, bc);
							_actionLists.Add((IComponent)bc, actionList);
							das.Add((IComponent)bc, actionList);
						}
					}
				}
				if (ParentComponent.Site != null)
				{
					IComponentChangeService cs = ParentComponent.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					if (cs != null)
					{
						cs.ComponentAdded += new ComponentEventHandler(parent_ComponentAdded);
						cs.ComponentRemoving += new ComponentEventHandler(parent_ComponentRemoving);
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (ParentComponent != null && ParentComponent.Site != null)
			{
				IComponentChangeService cs = ParentComponent.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				if (cs != null)
				{
					cs.ComponentAdded -= new ComponentEventHandler(parent_ComponentAdded);
					cs.ComponentRemoving -= new ComponentEventHandler(parent_ComponentRemoving);
				}
			}

			DesignerActionService das = GetService(typeof(DesignerActionService)) as DesignerActionService;
			if (das != null)
			{
				foreach (IComponent key in _actionLists.Keys)
					das.Remove(key);
				_actionLists.Clear();
			}
			base.Dispose(disposing);
		}

		private void parent_ComponentAdded(object sender, ComponentEventArgs e)
		{
			// ContainsKey guards Hashtable.Add, which throws on a key already present, such as a
			// button that was already listed during Initialize.
			if (e.Component != null && !_actionLists.ContainsKey(e.Component) && e.Component is IButtonControl && (Component as IExtenderProvider).CanExtend(e.Component))
			{
				DesignerActionService das = GetService(typeof(DesignerActionService)) as DesignerActionService;
				if (das != null)
				{
					ControlBarActionList actionList = new ControlBarActionList(this, e.Component as IButtonControl);
					_actionLists.Add(e.Component, actionList);
					das.Add(e.Component, actionList);
				}
			}
		}

		private void parent_ComponentRemoving(object sender, ComponentEventArgs e)
		{
			if (e.Component != null && _actionLists.ContainsKey(e.Component))
			{
				// Removes the button from the table so that Dispose skips it.
				_actionLists.Remove(e.Component);
			}
		}
	}

	#endregion

	#region ControlBarActionList

	[SmartAssembly.Attributes.DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ControlBarActionList : DesignerActionList
	{
		ControlBarCommandsDesigner _controlBarCommandsDesigner;
		IButtonControl _owner;

		public ControlBarActionList(ControlBarCommandsDesigner controlBarCommandsDesigner, IButtonControl owner)
			: base(controlBarCommandsDesigner.Component)
		{
			_controlBarCommandsDesigner = controlBarCommandsDesigner;
			_owner = owner;
		}

		public ZoomCommands ZoomCommands
		{
			// Reads and writes go through the button's property descriptor, which is looked up by
			// name on each call. GetPropertyByName throws an ArgumentException with a localized
			// message naming the property when it is missing.
			get { return (ZoomCommands)GetPropertyByName("ZoomCommands").GetValue(_owner); }
			set { GetPropertyByName("ZoomCommands").SetValue(_owner, value); }
		}

		private PropertyDescriptor GetPropertyByName(string propName)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(_owner)[propName];
			if (prop == null)
				throw new ArgumentException(Design.SR.GetString(System.Globalization.CultureInfo.CurrentUICulture, "ae:PropertyNotFound", propName));
			return prop;
		}
	}

	#endregion
}
