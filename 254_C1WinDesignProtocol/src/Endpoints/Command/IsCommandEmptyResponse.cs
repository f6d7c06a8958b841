/*
 * Returns one flag. False is never written, and it is also the value the reader yields when the
 * entry is missing.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class IsCommandEmptyResponse : Response
    {
        public bool IsCommandEmpty { get; private set; }

        public IsCommandEmptyResponse()
        {
        }

        public IsCommandEmptyResponse(bool isCommandEmpty)
        {
            IsCommandEmpty = isCommandEmpty;
        }

        public IsCommandEmptyResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Example: new IsCommandEmptyResponse(false) sends no entry and the client reads
            // false, while true is written and read back as true.
            IsCommandEmpty = reader.ReadBooleanOrFalse(nameof(IsCommandEmpty));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse(nameof(IsCommandEmpty), IsCommandEmpty);
        }
    }
}
