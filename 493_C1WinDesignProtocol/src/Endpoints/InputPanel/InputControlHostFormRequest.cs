/*
 * Represents the argument-less request for the host-form call: no fields and empty serialization
 * hooks. The private constructor leaves the shared Empty instance and the reader constructor as
 * the only ways to build one.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class InputControlHostFormRequest : Request
    {
        public static InputControlHostFormRequest Empty { get; } = new InputControlHostFormRequest();

        private InputControlHostFormRequest()
        {
        }

        public InputControlHostFormRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
