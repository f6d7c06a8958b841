/*
 * A Ribbon-specific host form: the base class drives the dialog, and this subclass fetches from
 * the design server the form's view model and the type information for a given control class name.
 */
using System.Windows.Forms;
using C1.Win.Design.Client.Editors.Generic;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Editors;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal class ControlHostForm : ControlHostFormBase
    {
        internal ControlHostForm(IDesignToolsClient client) : base(client)
        { }

        protected override ControlHostFormViewModel GetFormViewModel()
        {
            // The view model arrives as part of the response, so each call costs one round trip to
            // the server.
            return Client.SendRequest<RibbonControlHostFormResponse>(RibbonControlHostFormRequest.Empty).ControlHostForm;
        }

        protected override ControlHostTypeInfo GetControlHostTypeInfo(string className)
        {
            // The class name goes to the server inside the request, and the type information comes
            // back in the response.
            var response = Client.SendRequest<RibbonControlHostTypeInfoResponse>(new RibbonControlHostTypeInfoRequest(className));
            return response.ControlHostTypeInfo;
        }
    }
}
