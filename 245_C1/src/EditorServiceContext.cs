/*
 * Lets a designer run a property's UITypeEditor outside the property grid. It acts as editor
 * service, service provider and type-descriptor context for one designer and one property,
 * forwarding other service requests to the component's site. ShowItemsEditor drives it, and the
 * designers also use its ChangeService and DesignerHost.
 */
using System;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;

internal class EditorServiceContext : IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext
{
    private readonly ComponentDesigner _designer;        
    private IComponentChangeService _componentChangeService;
    private readonly PropertyDescriptor _propertyDescriptor;
    private IDesignerHost _designerHost;
            
    internal EditorServiceContext(ComponentDesigner designer, IComponentChangeService componentChangeSvc, PropertyDescriptor propDesc)
    {
        _designer = designer;
        _componentChangeService = componentChangeSvc;
        _propertyDescriptor = propDesc;
    }

    #region IWindowsFormsEditorService Members

    /// <summary>
    /// Only dialog-based editors such as a CollectionEditor get a visible UI through this context.
    /// </summary>
    void IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
    {
        // dummy. not implemented intentionally                
    }

    void IWindowsFormsEditorService.CloseDropDown()
    {
        // dummy. not implemented intentionally
    }

    DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
    {            
        // Prefers the host's IUIService for showing the dialog. Otherwise the component is used as
        // owner when it implements IWin32Window, and with no owner when it does not.
        IUIService uiSvc = (IUIService)((IServiceProvider)this).GetService(typeof(IUIService));
        if (uiSvc != null)
            return uiSvc.ShowDialog(dialog);

        return dialog.ShowDialog(this._designer.Component as IWin32Window);
    }
    #endregion

    #region IServiceProvider Members

    object IServiceProvider.GetService(Type serviceType)
    {
        // Requests for its own two interfaces return this object; any other service comes from the
        // component's site, or null when the component is unsited.
        if (serviceType == typeof(ITypeDescriptorContext) || serviceType == typeof(IWindowsFormsEditorService))
        {
            return this;
        }

        if ((this._designer.Component.Site != null))
            return this._designer.Component.Site.GetService(serviceType);
        else
            return null;        }

    #endregion

    #region ITypeDescriptorContext Members

    IContainer ITypeDescriptorContext.Container
    {
        get
        {
            if ((this._designer.Component.Site != null))
                return this._designer.Component.Site.Container;
            else
                return null;
        }
    }

    object ITypeDescriptorContext.Instance
    {
        get { return this._designer.Component; }
    }

    PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
    {
        get { return this._propertyDescriptor; }
    }

    internal IComponentChangeService ChangeService
    {
        get
        {
            // Looked up lazily through the site only when the constructor received null;
            // DesignerHost is cached the same way.
            if (this._componentChangeService == null)
            {
                this._componentChangeService = (IComponentChangeService)((IServiceProvider)this).GetService(typeof(IComponentChangeService));
            }
            return this._componentChangeService;
        }
    }

    internal IDesignerHost DesignerHost
    {
        get
        {
            if (this._designerHost == null)
            {
                this._designerHost = (IDesignerHost)((IServiceProvider)this).GetService(typeof(IDesignerHost));
            }
            return this._designerHost;
        }
    }
   
    bool ITypeDescriptorContext.OnComponentChanging()
    {
        // A cancelled source-control checkout returns false so the editor drops its edit; any
        // other checkout failure is rethrown.
        try
        {
            ChangeService.OnComponentChanging(this._designer.Component, this._propertyDescriptor);
        }
        catch (CheckoutException ex)
        {
            if (ex == CheckoutException.Canceled)
            {
                return false;
            }
            throw;
        }
        return true;
    }

    void ITypeDescriptorContext.OnComponentChanged()
    {
        // Reports the change with null old and new values, which says only that the property
        // changed.
        ChangeService.OnComponentChanged(this._designer.Component, this._propertyDescriptor, null, null);
    }

    #endregion

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
    internal void ShowItemsEditor()
    {
        // Does nothing when the property value is null or its editor is not a CollectionEditor.
        // This object is passed as both the context and the service provider, and EditValue's
        // return value is not written back to the property.
        object propValue = _propertyDescriptor.GetValue(this._designer.Component);

        if (propValue == null)
            return;

        CollectionEditor editor = TypeDescriptor.GetEditor(propValue, typeof(UITypeEditor)) as CollectionEditor;
        if (editor != null)
        {
            editor.EditValue(this, this, propValue);
        }
    }
}
