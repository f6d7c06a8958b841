using C1.Win.Design.Client.Editors.Generic;
using Microsoft.DotNet.DesignTools.Client;
using C1.Win.Design.Protocol.Endpoints.Common;
using C1.Win.Design.Protocol.Endpoints.InputPanel;

namespace C1.Win.Design.Client.Editors.InputPanel
{
    /// <summary>
    /// Represents a form that provides the ability to add controls to 
    /// <see cref="C1.Win.InputManager.GaldaZoPanel"/>.
    /// </summary>
    internal class ControlHostForm : ControlHostFormBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlHostForm"/> class.
        /// </summary>
        /// <param name="client">Design tools client.</param>
        internal ControlHostForm(IDesignToolsClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.GaldaZoPanel.ControlHostForm"/> view model.
        /// </summary>
        /// <returns>The <see cref="C1.Win.GaldaZoPanel.ControlHostForm"/> view model.</returns>
        protected override ControlHostFormViewModel GetFormViewModel()
        {
            // The empty request asks the designer process for the whole form model; no
            // per-component data is sent.
            return Client.SendRequest<InputControlHostFormResponse>(InputControlHostFormRequest.Empty).ControlHostForm;
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.GaldaZoPanel.ControlHostTypeInfo"/> 
        /// view model by the specified class name.
        /// </summary>
        /// <param name="className">Type name</param>
        /// <returns>The <see cref="C1.Win.GaldaZoPanel.ControlHostTypeInfo"/>  view model.</returns>
        protected override ControlHostTypeInfo GetControlHostTypeInfo(string className)
        {
            // The class name is passed through unchanged; resolving it into type information is
            // left to the designer process.
            return Client.SendRequest<InputControlHostTypeInfoResponse>(new InputControlHostTypeInfoRequest(className)).ControlHostTypeInfo;
        }
    }
}
