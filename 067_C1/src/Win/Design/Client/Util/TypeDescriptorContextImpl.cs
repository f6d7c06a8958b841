/*
 * Carries the context that a type converter or editor needs about the property being edited: the
 * object, its PropertyDescriptor, the owning component designer and a service provider. The
 * ITypeDescriptorContext members are implemented explicitly. When no instance is given, they
 * resolve the instance and the container through the designer. They route change notifications
 * through the IComponentChangeService found via the stored service provider.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.Design.Client.Util
{
  internal class TypeDescriptorContextImpl : ITypeDescriptorContext, IServiceProvider
  {
    #region Member variables

    private IServiceProvider _serviceProvider;
    private object _instance;
    private ComponentDesigner _designer;
    private PropertyDescriptor _propertyDescriptor;

    #endregion Member variables

    #region Constructors and Destructors

    public TypeDescriptorContextImpl(object instance, PropertyDescriptor propertyDescriptor, ComponentDesigner designer, IServiceProvider serviceProvider)
    {
      _instance = instance;
      _propertyDescriptor = propertyDescriptor;
      _designer = designer;
      _serviceProvider = serviceProvider;
    }

    #endregion Constructors and Destructors

    #region Public Properties

    /// <summary>
    /// The getter reads through the interface so that the designer fallback applies, while the
    /// setter writes only the field. Setting null therefore makes the getter return the designer's
    /// component again.
    /// </summary>
    public object Instance
    {
      get { return ((ITypeDescriptorContext)this).Instance; }
      set { _instance = value; }
    }

    public IServiceProvider ServiceProvider
    {
      get { return _serviceProvider; }
      set { _serviceProvider = value; }
    }

    public ComponentDesigner Designer
    {
      get { return _designer; }
      set { _designer = value; }
    }

    public PropertyDescriptor PropertyDescriptor
    {
      get { return _propertyDescriptor; }
      set { _propertyDescriptor = value; }
    }

    #endregion Public Properties

    #region IServiceProvider Members

    /// <summary>
    /// Passes every request to the stored provider, and this is also how ComponentChangeService is
    /// found.
    /// </summary>
    object IServiceProvider.GetService(Type serviceType)
    {
      return _serviceProvider.GetService(serviceType);
    }

    #endregion IServiceProvider Members

    #region ITypeDescriptorContext Members

    /// <summary>
    /// Null when no designer is set; otherwise, the container of the site of the designer's
    /// component.
    /// </summary>
    IContainer ITypeDescriptorContext.Container
    {
      get
      {
        if (_designer != null)
        {
          return _designer.Component.Site.Container;
        }
        return null;
      }
    }

    /// <summary>
    /// An explicitly given instance wins; otherwise the designer's component is used, and with
    /// neither the result is null.
    /// </summary>
    object ITypeDescriptorContext.Instance
    {
      get
      {
        if (_instance != null)
        {
          return _instance;
        }
        else if (_designer != null)
        {
          return _designer.Component;
        }
        return null;
      }
    }

    PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
    {
      get { return _propertyDescriptor; }
    }

    private IComponentChangeService ComponentChangeService
    {
      get { return ((IServiceProvider)this).GetService(typeof(IComponentChangeService)) as IComponentChangeService; }
    }

    /// <summary>
    /// Reports the change without old or new values, and does nothing when no change service is
    /// available.
    /// </summary>
    void ITypeDescriptorContext.OnComponentChanged()
    {
      var svc = ComponentChangeService;

      if (svc != null)
        svc.OnComponentChanged(((ITypeDescriptorContext)this).Instance, ((ITypeDescriptorContext)this).PropertyDescriptor, null, null);
    }

    /// <summary>
    /// Returns false only when the change service cancels the checkout, which lets the caller
    /// abandon the edit. Any other checkout failure is rethrown, and without a change service the
    /// change is allowed.
    /// </summary>
    bool ITypeDescriptorContext.OnComponentChanging()
    {
      var svc = ComponentChangeService;

      if (svc != null)
      {
        try
        {
          svc.OnComponentChanging(((ITypeDescriptorContext)this).Instance, ((ITypeDescriptorContext)this).PropertyDescriptor);
        }
        catch (CheckoutException ex)
        {
          if (ex == CheckoutException.Canceled)
          {
            return false;
          }
          throw ex;
        }
      }
      return true;
    }

    #endregion ITypeDescriptorContext Members
  }
}
