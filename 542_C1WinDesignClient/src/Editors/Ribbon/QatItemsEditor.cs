/*
 * Edits a ribbon's quick access toolbar items from the property grid. It finds the ribbon Qat
 * aspect on the edited component's proxy and asks the design session for editor data. It then
 * shows a modal form inside a designer transaction. On OK it sends the chosen item proxies back in
 * a request, surrounded by change notifications.
 */
using C1.Win.Design.Client.Proxies;
using C1.Win.Design.Client.Proxies.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.Ribbon
{
  internal class QatItemsEditor : UITypeEditor
  {
    public override UITypeEditorEditStyle GetEditStyle ( ITypeDescriptorContext context )
    {
      return UITypeEditorEditStyle.Modal;
    }

    public override bool GetPaintValueSupported ( ITypeDescriptorContext context )
    {
      return false;
    }

    public override object EditValue ( ITypeDescriptorContext context , IServiceProvider provider , object value )
    {
      if ( context == null || provider == null )
        return value;

      // A component without this aspect has nothing to edit, so the value comes back unchanged.
      RibbonQatAspect aspect = context.Instance?.ToComponentProxy()?.GetAspect<RibbonQatAspect>();
      if ( aspect == null )
        return value;

      var host = ( IDesignerHost ) context.GetService ( typeof ( IDesignerHost ) );
      var session = provider.GetRequiredService<DesignerSession> ();
      // The request carries no data, and the response supplies what the form needs to open.
      var editor = session.Client.SendRequest<QatItemsEditorResponse> ( QatItemsEditorRequest.Empty );
      var changeSvc = ( IComponentChangeService ) host.GetService ( typeof ( IComponentChangeService ) );

      using ( DesignerTransaction tran = host.CreateTransaction ( "Edit RibbonQat Items" ) )
      {
        using ( var form = new QatItemsEditorForm ( aspect , false , editor.QatItemsEditorForm , host ) )
        {
          if ( form.ShowDialog () == DialogResult.OK )
          {
            changeSvc.OnComponentChanging ( context.Instance , context.PropertyDescriptor );
            // Items are sent as their proxies, in the order of the form's QatList.
            session.Client.SendRequest<UpdateQatItemsResponse> ( new UpdateQatItemsRequest ( aspect.Proxy , form.QatList.Select ( item => item.Proxy ).ToArray () ) );
            changeSvc.OnComponentChanged ( context.Instance , context.PropertyDescriptor , null , null );
            tran.Commit ();
          }
          else
          {
            // The transaction is cancelled when the dialog ends with anything other than OK.
            tran.Cancel ();
          }
        }
      }

      // The update travels by request, so the original value is returned as it was.
      return value;
    }
  }
}
