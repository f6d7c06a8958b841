/*
 * Wraps the object whose style information is being asked for. It is serialized as a single
 * "Instance" entry through the data pipe's object read and write methods.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GetStyleInfoRequest : Request
    {
        public object Instance { get; private set; }

        public GetStyleInfoRequest() { }

        public GetStyleInfoRequest(object instance)
        {
            // A null instance throws ArgumentNullException, so a request built this way always
            // names a target.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetStyleInfoRequest(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
    }
}
