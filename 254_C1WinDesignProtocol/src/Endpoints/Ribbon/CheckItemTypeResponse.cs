/*
 * Reply that holds a single bool, IsControlHost, serialized so that only a true value is written.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class CheckItemTypeResponse : Response
    {
        public bool IsControlHost { get; private set; }

        public CheckItemTypeResponse() {}

        public CheckItemTypeResponse(bool isControlHost) 
        {
            IsControlHost = isControlHost;
        }

        public CheckItemTypeResponse(IDataPipeReader reader) : base(reader) {}

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // An absent key reads back as false, which pairs with the write below: false is
            // omitted and comes back as false, while true is written and comes back as true.
            IsControlHost = reader.ReadBooleanOrFalse(nameof(IsControlHost));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse(nameof(IsControlHost), IsControlHost);
        }
    }
}
