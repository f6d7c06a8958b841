/*
 * Carries one object to the GetItemSmallIcon endpoint and serializes it under the key "Instance".
 * The reader constructor rebuilds it from the pipe, and the parameterless one leaves Instance
 * null.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetItemSmallIconRequest : Request
    {
        public object Instance { get; private set; }

        public GetItemSmallIconRequest()
        {
        }

        public GetItemSmallIconRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetItemSmallIconRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key comes from nameof, so renaming the property changes the wire name in
            // ReadProperties and WriteProperties together.
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }
}
