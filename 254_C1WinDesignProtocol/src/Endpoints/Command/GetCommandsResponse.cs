/*
 * Returns an array of command objects. WriteArray and ReadArray move it one element at a time,
 * keeping the original order.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandsResponse : Response
    {
        public object[] Commands { get; private set; }

        public GetCommandsResponse()
        {
        }

        public GetCommandsResponse(object[] commands)
        {
            // Rejects a null array, though an empty array is allowed.
            Commands = commands ?? throw new ArgumentNullException(nameof(commands));
        }

        public GetCommandsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Each element is rebuilt with ReadObject, matching the WriteObject that wrote it.
            Commands = reader.ReadArray(nameof(Commands), r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // The element writer must stay in step with the element reader above, otherwise the
            // array would be misread.
            writer.WriteArray(nameof(Commands), Commands, (w, v) => w.WriteObject(v));
        }
    }
}
