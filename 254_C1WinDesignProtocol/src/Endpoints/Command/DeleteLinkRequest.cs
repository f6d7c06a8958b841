/*
 * Carries one required instance object across the data pipe. ReadProperties and WriteProperties
 * use the same Instance key, so a written request reads back with the same field.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class DeleteLinkRequest : Request
    {
        public object Instance { get; private set; }

        public DeleteLinkRequest()
        {
        }

        public DeleteLinkRequest(object instance)
        {
            // Null is rejected here so that WriteProperties can write Instance as a required
            // object.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public DeleteLinkRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }
}
