/*
 * Carries one required instance object so the other side can list its commands. It uses the same
 * Instance key for writing and reading.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandsRequest : Request
    {
        public object Instance { get; private set; }

        public GetCommandsRequest()
        {
        }

        public GetCommandsRequest(object instance)
        {
            // A null instance throws before the request is written to the pipe.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetCommandsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads Instance as a required object, mirroring the unconditional WriteObject below.
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }
}
