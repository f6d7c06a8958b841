/*
 * Reply with one bool, HostedInToggleGroup, where only a true value is written to the pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetHostedInToggleGroupResponse : Response
    {
        public bool HostedInToggleGroup { get; private set; }

        public GetHostedInToggleGroupResponse() {}

        /// <summary>
        /// Unlike the responses that hold reference types, nothing here can be null, so there is no
        /// argument check.
        /// </summary>
        public GetHostedInToggleGroupResponse(bool hostedInToggleGroup) 
        {
            HostedInToggleGroup = hostedInToggleGroup;
        }

        public GetHostedInToggleGroupResponse(IDataPipeReader reader) : base(reader) {}

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // A missing key reads as false, so a false reply, which is never written, and a true
            // reply, which is written, both come back unchanged.
            HostedInToggleGroup = reader.ReadBooleanOrFalse(nameof(HostedInToggleGroup));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse(nameof(HostedInToggleGroup), HostedInToggleGroup);
        }
    }
}
