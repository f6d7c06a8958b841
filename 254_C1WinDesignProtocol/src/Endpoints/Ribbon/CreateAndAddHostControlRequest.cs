/*
 * Request message that pairs a type name string with an object of any type. Both are checked for
 * null when the message is built locally, and both are serialized under their nameof keys.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class CreateAndAddHostControlRequest : Request
    {
        public string TypeName { get; private set; }
        public object Instance { get; private set; }

        /// <summary>
        /// Leaves both properties null, bypassing the checks in the two-argument constructor.
        /// </summary>
        public CreateAndAddHostControlRequest() {}

        public CreateAndAddHostControlRequest(string typeName, object instance) 
        {
            TypeName = typeName ?? throw new ArgumentNullException(nameof(typeName));
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public CreateAndAddHostControlRequest(IDataPipeReader reader) : base(reader) {}

        /// <summary>
        /// Instance goes through ReadObject and WriteObject rather than a typed read, since its
        /// static type is object.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            TypeName = reader.ReadString(nameof(TypeName));
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(TypeName), TypeName);
            writer.WriteObject(nameof(Instance), Instance);
        }
    }
}
