/*
 * Carries one cursor name over the data pipe. The string constructor fills Name for sending, the
 * reader constructor rebuilds it on the receiving side, and ReadProperties and WriteProperties use
 * the same key.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class CreateCursorByNameRequest : Request
    {
        public string Name { get; private set; }

        public CreateCursorByNameRequest()
        {
        }

        public CreateCursorByNameRequest(string name)
        {
            // A null name is rejected here, while the parameterless constructor leaves Name null.
            Name = name?? throw new ArgumentNullException(nameof(name));
        }

        public CreateCursorByNameRequest(IDataPipeReader reader)
            : base (reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Name = reader.ReadString(nameof(Name));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(Name), Name);
        }

    }
}
