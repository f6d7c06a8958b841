/*
 * Base user control for designer drop-down editors. The host assigns ServiceProvider,
 * EditorService and Context, and derived controls then use them to report edits to the designer
 * and close the drop-down. A counter lets derived controls mark their own UI updates as suspended.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal class EditorControlBase : UserControl
{
    #region ** fields

    private IServiceProvider service_sp;
    private IWindowsFormsEditorService service_fes;
    private ITypeDescriptorContext service_tdc;
    /// <summary>
    /// Depth of nested SuspendNotifications calls. Each must be matched by ResumeNotifications, and
    /// any nonzero value counts as suspended.
    /// </summary>
    private int _updatingUI;

    #endregion

    #region ** methods

    public EditorControlBase()
    {
    }

    protected void SuspendNotifications() { _updatingUI++; }
    protected void ResumeNotifications() { _updatingUI--; }
    protected bool IsSuspended { get { return _updatingUI != 0; } }

    // Notify the designer that the edited component changed
    protected void NotifyComponentChanged()
    {
        // Silently skips the notification unless a context with an instance and a service provider
        // are both set.
        if (service_tdc != null && service_tdc.Instance != null && service_sp != null)
        {
            var ccs = (IComponentChangeService) service_sp.GetService(typeof(IComponentChangeService));
            // Null member and values report a change to the instance as a whole rather than to one
            // property.
            if (ccs != null)
                ccs.OnComponentChanged(service_tdc.Instance, null, null, null);
        }
    }

    // Close the drop-down
    protected void HideDropDown()
    {
        if (service_fes != null)
            service_fes.CloseDropDown();
    }

    #endregion

    #region ** properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public IServiceProvider ServiceProvider { get { return service_sp; } set { service_sp = value; } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public IWindowsFormsEditorService EditorService { get { return service_fes; } set { service_fes = value; } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public ITypeDescriptorContext Context { get { return service_tdc; } set { service_tdc = value; } }

    /// <summary>
    /// Returns null and discards assignments unless a subclass overrides it.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object Value { get { return null; } set { } }

    #endregion
}
