/*
 * Carries back one generated name string, which is required in both directions. The argument
 * constructor rejects null, and the two overrides read and write it under the Name key.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class CreateCommandNameResponse : Response
    {
        public string Name { get; private set; }

        public CreateCommandNameResponse()
        {
        }

        public CreateCommandNameResponse(string name)
        {
            // Rejecting null here means a response built through this constructor always has a
            // string to write.
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public CreateCommandNameResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Unlike the optional reads in the request, ReadString expects a Name entry to be
            // present.
            Name = reader.ReadString(nameof(Name));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(Name), Name);
        }
    }
}
