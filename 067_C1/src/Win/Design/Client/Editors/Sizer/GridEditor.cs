/*
 * Opens a modal grid-editing dialog from the property grid for a component proxy. EditValue
 * gathers the editor and designer-host services and sends a GridEditorRequest for the edited
 * instance through the designer session's client. It then builds a GridEditorForm from the proxy
 * and the response's form data and shows it through the editor service. The form is disposed once
 * the dialog closes, and the incoming property value is returned unchanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Client.Editors;
using C1.Win.Design.Protocol.Endpoints.Sizer;
using static C1.Win.Design.Protocol.Notifications.Sizer.GridEditorNotification;

namespace C1.Win.Design.Client.Editors.Sizer
{

  public sealed class GridEditor : UITypeEditor
  {
    #region Properties

    internal ITypeDescriptorContext Context { get; private set; }
    internal IDesignerHost DesignerHost { get; private set; }
    internal IServiceProvider Provider { get; private set; }

    #endregion

    #region Overrides

    /// <summary>
    /// Gets the editor style.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }

    /// <summary>
    /// Edit value
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      // Overwritten on every EditValue call, so it always holds the provider of the latest edit.
      Provider = provider;
      IWindowsFormsEditorService editorService = null;
      IDesignerHost designerHost = null;
      var cProxy = context.Instance as ComponentProxy;
      // Services are only looked up when a provider exists and the edited instance is a
      // ComponentProxy.
      if (provider != null && cProxy != null)
      {
        editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
        designerHost = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
      }
      // Falls back to the proxy's site when the provider did not supply a designer host.
      if (designerHost == null && cProxy?.Site != null)
      {
        designerHost = (IDesignerHost)cProxy.Site.GetService(typeof(IDesignerHost));
      }

      var session = provider.GetRequiredService<DesignerSession>();
      var request = new C1.Win.Design.Protocol.Endpoints.Sizer.GridEditorRequest(context.Instance);
      var response = session.Client.SendRequest<GridEditorResponse>(request);
      GridEditorForm gridEditorForm = null;
      // Without an editor service the request is still sent, but no dialog is shown.
      if (editorService != null)
      {
        try
        {
          gridEditorForm = new GridEditorForm(cProxy, (Data)response.GridEditorForm);
          editorService.ShowDialog(gridEditorForm);
        }
        finally
        {
          // Null-conditional because the form constructor can throw before the variable is
          // assigned.
          gridEditorForm?.Dispose();
        }
      }
      return value;
    }

    #endregion
  }
}
