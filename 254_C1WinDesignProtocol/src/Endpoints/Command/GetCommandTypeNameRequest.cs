/*
 * Carries one required instance object so the other side can report its command type name. It is
 * written and read under the Instance key.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandTypeNameRequest : Request
    {
        public object Instance { get; private set; }

        public GetCommandTypeNameRequest()
        {
        }

        public GetCommandTypeNameRequest(object instance)
        {
            // A null instance throws here rather than reaching WriteObject.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetCommandTypeNameRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads the object written by WriteProperties under the same key; a missing Instance
            // entry is not treated as optional.
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }
}
