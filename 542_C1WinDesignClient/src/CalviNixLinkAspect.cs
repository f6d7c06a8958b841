/*
 * Relays command-link queries and edits for one component to the design server, and turns two
 * server notifications into local UI. Each getter sends one request for the proxied component and
 * maps a missing response to null, or to false for the read-only flag. Update and Delete send
 * change requests and ignore the reply. The constructor subscribes to the ShowNewCommandForm and
 * ShowError notifications on the proxy, and Proxy_Disposed removes those subscriptions. The
 * new-command dialog opens only when both the link component and the holder component resolve to
 * proxies carrying the expected aspects.
 */
using System.Drawing;
using C1.Win.Design.Protocol.Endpoints.Command;
using C1.Win.Design.Protocol.Notifications.Command;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using component = Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy;
using C1.Win.Design.Client.Designers.Command;
using System.Windows.Forms;
using System;

namespace C1.Win.Design.Client
{
  internal class CalviNixLinkAspect : ProxyAspect<ComponentProxy>
  {
    public CalviNixLinkAspect(ComponentProxy proxy) : base(proxy)
    {
      // Pairs with the two subscriptions below: when the proxy is disposed, Proxy_Disposed
      // detaches them again.
      proxy.Disposed += Proxy_Disposed;
      ShowNewCommandFormRequested += CalviNixLink_ShowNewCommandFormRequested;
      ShowErrorRequested += CalviNixLinkAspect_ShowErrorRequested;
    }

    public component GetCommand()
    {
      var response = Client.SendRequest<GetCommandResponse>(new GetCommandRequest(instance: Proxy));
      return response?.Command as component;
    }

    /// <summary>
    /// newTypeName is passed to the server unchanged. A null response yields (null, false) instead
    /// of throwing.
    /// </summary>
    public (string Text, bool IsReadOnly) GetText(string newTypeName = null)
    {
      var response = Client.SendRequest<GetCommandTextResponse>(new GetCommandTextRequest(instance: Proxy, newTypeName: newTypeName));
      return (response?.Text, response?.IsReadOnly ?? false);
    }

    public string GetDescription(string newTypeName = null)
    {
      var response = Client.SendRequest<GetCommandTypeDescriptionResponse>(new GetCommandTypeDescriptionRequest(instance: Proxy, newTypeName: newTypeName));
      return response?.Description;
    }

    public Image GetImage()
    {
      var response = Client.SendRequest<GetImageResponse>(new GetImageRequest(instance: Proxy));
      // The server returns the image as an object proxy, and its ImageAspect converts it into a
      // local Image. A null at any step of that chain produces null.
      return ((response?.Image as ObjectProxy)?.GetAspect<ImageAspect>())?.AsImage();
    }

    public string GetCommandTypeName()
    {
      var response = Client.SendRequest<GetCommandTypeNameResponse>(new GetCommandTypeNameRequest(instance: Proxy));
      return response?.TypeName;
    }

    public void Update(string commandTypeName, string commandName, string commandText,
      Image commandImage, bool isNewCommand, object existingCommand)
    {
      // A null image is sent as null. Any other image is serialized with ImageData.From before
      // sending, and the response is ignored.
      Client.SendRequest<UpdateLinkResponse>(
        new UpdateLinkRequest(
          instance: Proxy,
          typeName: commandTypeName,
          name: commandName,
          text: commandText,
          image: commandImage == null ? null : Protocol.Endpoints.Common.ImageData.From(commandImage),
          isNew: isNewCommand,
          existingCommand: existingCommand
          ));
    }

    public void Delete()
    {
      Client.SendRequest<DeleteLinkResponse>(new DeleteLinkRequest(instance: Proxy));
    }

    internal event NotificationHandler<ShowNewCommandFormNotification.Data> ShowNewCommandFormRequested
    {
      // The event has no backing field, because handlers are kept on the proxy under the
      // notification name. The add and remove accessors must use the identical string, or removal
      // would not find the handler.
      add => Proxy.AddHandler("Command/ShowNewCommandForm", value);
      remove => Proxy.RemoveHandler("Command/ShowNewCommandForm", value);
    }

    internal event NotificationHandler<ShowErrorNotification.Data> ShowErrorRequested
    {
      add => Proxy.AddHandler("Command/ShowError", value);
      remove => Proxy.RemoveHandler("Command/ShowError", value);
    }

    private void Proxy_Disposed(object sender, EventArgs e)
    {
      // Exits early if Proxy is already null, because the unsubscribe accessors below call through
      // it.
      if (Proxy == null) return;
      ShowNewCommandFormRequested -= CalviNixLink_ShowNewCommandFormRequested;
      ShowErrorRequested -= CalviNixLinkAspect_ShowErrorRequested;
    }

    private void CalviNixLink_ShowNewCommandFormRequested(object sender, string name, ShowNewCommandFormNotification.Data data)
    {
      // Each of the four lookups can fail: a component may not map to a proxy, or may lack the
      // aspect. Any failure returns silently without showing the dialog.
      var linkComponent = data.CommandLink.ToComponentProxy();
      if (linkComponent == null) return;
      var holderComponent = data.CommandHolder.ToComponentProxy();
      if (holderComponent == null) return;
      if (!linkComponent.TryGetAspect<CalviNixLinkAspect>(out var linkAspect)) return;
      if (!holderComponent.TryGetAspect<CalviNixHolderAspect>(out var holderAspect)) return;
      // The modal dialog receives both aspects and the server's localization strings. The using
      // block disposes the form once ShowDialog returns.
      using (Form frm = new NewCommandTypeDlg(data.LocalizationStrings, link: linkAspect, holder: holderAspect))
      {
        frm.ShowDialog();
      }
    }

    private void CalviNixLinkAspect_ShowErrorRequested(object sender, string name, ShowErrorNotification.Data data)
    {
      // Shows the server-supplied message and caption with an OK button and the Hand icon.
      MessageBox.Show(data.Message, data.Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }

    [ExportProxyAspectFactory]
    private class Factory : Factory<CalviNixLinkAspect>
    {
      protected override CalviNixLinkAspect CreateProxyAspect(ComponentProxy proxy) => new CalviNixLinkAspect(proxy);

      protected override bool SupportsProxy(ComponentProxy proxy) => true;
    }
  }
}
