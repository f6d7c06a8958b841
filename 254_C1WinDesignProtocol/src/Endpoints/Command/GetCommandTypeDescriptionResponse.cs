/*
 * Returns one description string, treated as required in both directions. The argument constructor
 * and the ReadString and Write pair all assume a value is present.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandTypeDescriptionResponse : Response
    {
        public string Description { get; private set; }

        public GetCommandTypeDescriptionResponse()
        {
        }

        public GetCommandTypeDescriptionResponse(string description)
        {
            // Null is rejected, so a response built through this constructor always writes a real
            // string.
            Description = description ?? throw new ArgumentNullException(nameof(description));
        }

        public GetCommandTypeDescriptionResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The plain ReadString must match the plain Write below; switching only one side to an
            // optional form would break the pairing.
            Description = reader.ReadString(nameof(Description));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(Description), Description);
        }
    }
}
