/*
 * Returns one required type-name string. The constructor rejects null, and the overrides pair a
 * plain Write with ReadString.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandTypeNameResponse : Response
    {
        public string TypeName { get; private set; }

        public GetCommandTypeNameResponse()
        {
        }

        public GetCommandTypeNameResponse(string typeName)
        {
            // Guarantees that a response created with a name never carries null.
            TypeName = typeName ?? throw new ArgumentNullException(nameof(typeName));
        }

        public GetCommandTypeNameResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Expects the TypeName entry to be present, since the writer has no skip-if-null path.
            TypeName = reader.ReadString(nameof(TypeName));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(TypeName), TypeName);
        }
    }
}
