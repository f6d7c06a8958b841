/*
 * Carries one required IComponent, written with the component overload of Write and read back with
 * ReadComponent.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class InvokeSubmenuMouseUpRequest : Request
    {
        public System.ComponentModel.IComponent CommandLink { get; private set; }

        /// <summary>
        /// The parameterless constructor leaves CommandLink null, and only the value constructor
        /// enforces a non-null value.
        /// </summary>
        public InvokeSubmenuMouseUpRequest()
        {
        }

        public InvokeSubmenuMouseUpRequest(System.ComponentModel.IComponent commandLink)
        {
            CommandLink = commandLink ?? throw new System.ArgumentNullException(nameof(commandLink));
        }

        public InvokeSubmenuMouseUpRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key string and reader must match WriteProperties. Because the key comes from
            // nameof, renaming the property changes the key on both sides at once.
            CommandLink = reader.ReadComponent(nameof(CommandLink));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(CommandLink), CommandLink);
        }
    }
}
