/*
 * Carries one required IComponent and serializes it through the component-specific writer and
 * reader instead of WriteObject and ReadObject.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetNewCommandTypeDialogLocationRequest : Request
    {
        public System.ComponentModel.IComponent CommandLink { get; private set; }

        public GetNewCommandTypeDialogLocationRequest()
        {
        }

        public GetNewCommandTypeDialogLocationRequest(System.ComponentModel.IComponent commandLink)
        {
            // Null is rejected, so a request built here always names a component.
            CommandLink = commandLink ?? throw new System.ArgumentNullException(nameof(commandLink));
        }

        public GetNewCommandTypeDialogLocationRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadComponent pairs with the IComponent overload of Write below, so the two must be
            // changed together.
            CommandLink = reader.ReadComponent(nameof(CommandLink));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(CommandLink), CommandLink);
        }
    }
}
