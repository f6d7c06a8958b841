/*
 * Returns an array of objects. Each element is written with WriteObject and read back with
 * ReadObject under the Entries key, so a reply of three entries comes back as three objects.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class GetNewEntriesResponse : Response
    {
        public object[] Entries { get; private set; }

        public GetNewEntriesResponse()
        {
        }

        public GetNewEntriesResponse(object[] entries)
        {
            // A null array is refused, while an empty array is a valid reply.
            Entries = entries?? throw new ArgumentNullException(nameof(entries));
        }

        public GetNewEntriesResponse(IDataPipeReader reader)
            : base(reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Entries = reader.ReadArray(nameof(Entries), r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray(nameof(Entries), Entries, (w, v) => w.WriteObject(v));
        }
    }
}
