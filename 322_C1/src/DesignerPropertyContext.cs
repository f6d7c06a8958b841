/*
 * Supplies an ITypeDescriptorContext built from a set instance, property descriptor, designer and
 * service provider, for type converters and editors. Instance falls back to the designer's
 * component when no instance is set, and Container comes from that component's site. Change
 * notifications go through the IComponentChangeService fetched from the supplied provider.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

/// <summary>
///	<para> The <see cref="DesignerPropertyContext"/> class provides a dummy
///    description for use by various type converters, role converters and
///    property editors.</para>
/// </summary>
internal class DesignerPropertyContext : ITypeDescriptorContext, IServiceProvider
{
	#region ** fields

	private object _instance;
	private PropertyDescriptor _property;
	private ComponentDesigner _designer;
	private IServiceProvider _serviceProvider;

	#endregion

	#region ** construction

	public DesignerPropertyContext(object instance, PropertyDescriptor property, ComponentDesigner designer, IServiceProvider serviceProvider)
	{
		_instance = instance;
		_property = property;
		_designer = designer;
		_serviceProvider = serviceProvider;
	}

	#endregion

	#region ** public

	#region ** Object Properties

	public object ContextInstance
	{
		// The getter goes through the interface, so it includes the designer fallback. The setter
		// stores the raw value, so setting null makes the getter return the designer's component.
		get { return ((ITypeDescriptorContext)this).Instance; }
		set { _instance = value; }
	}

	public IServiceProvider Services
	{
		get { return _serviceProvider; }
		set { _serviceProvider = value; }
	}

	public ComponentDesigner Designer
	{
		get { return _designer; }
		set { _designer = value; }
	}

	public PropertyDescriptor CurrentDescriptor
	{
		get { return _property; }
		set { _property = value; }
	}

	#endregion
	#endregion

	#region ** private and internal
	
	#region ** object operation

	object IServiceProvider.GetService(Type serviceType)
	{
		return _serviceProvider.GetService(serviceType);
	}

	#endregion

	#region ** ITypeDescriptor members

	IContainer ITypeDescriptorContext.Container
	{
		// Null without a designer; otherwise read from the site of the designer's component.
		get { return Designer == null ? null : Designer.Component.Site.Container; }
	}

	object ITypeDescriptorContext.Instance
	{
		get { return _instance == null ? (Designer == null ? null : Designer.Component) : _instance; }
	}

	PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
	{
		get { return _property; }
	}

	private IComponentChangeService ChangeService
	{
		get { return ((IServiceProvider)this).GetService(typeof(IComponentChangeService)) as IComponentChangeService; }
	}

	void ITypeDescriptorContext.OnComponentChanged()
	{
		IComponentChangeService changeService = ChangeService;
		if (changeService != null)
		{
			changeService.OnComponentChanged(((ITypeDescriptorContext)this).Instance, ((ITypeDescriptorContext)this).PropertyDescriptor, null, null);
		}
	}

	/// <summary>
	/// Returns false when the change service cancels a checkout, so the caller can drop the edit.
	/// Returns true when there is no change service or the change is allowed. Other checkout
	/// exceptions propagate.
	/// </summary>
	bool ITypeDescriptorContext.OnComponentChanging()
	{
		IComponentChangeService changeService = ChangeService;
		if (changeService != null)
		{
			try
			{
				changeService.OnComponentChanging(((ITypeDescriptorContext)this).Instance, ((ITypeDescriptorContext)this).PropertyDescriptor);
			}
			catch (CheckoutException ex)
			{
				if (ex == CheckoutException.Canceled)
					return false;
				throw ex;
			}
		}
		return true;
	}

	#endregion
	#endregion
}
