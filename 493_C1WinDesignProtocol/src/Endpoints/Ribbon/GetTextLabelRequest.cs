/*
 * Carries the object whose label is wanted, stored under the key "Instance" through the untyped
 * object read and write calls. Only the value constructor checks for null.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetTextLabelRequest : Request
    {
        public object Instance { get; private set; }

        public GetTextLabelRequest()
        {
        }

        public GetTextLabelRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetTextLabelRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Mirrors WriteProperties below, and both use nameof(Instance) as the key.
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }
}
