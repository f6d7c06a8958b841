/*
 * Reply that holds an object array, ContextualTabGroups, which is written and read one element at
 * a time.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetContextualTabGroupsResponse : Response
    {
        public object[] ContextualTabGroups { get; private set; }

        public GetContextualTabGroupsResponse() {}

        public GetContextualTabGroupsResponse(object[] contextualTabGroups) 
        { 
            // An empty array passes this check; only null is refused.
            ContextualTabGroups = contextualTabGroups ?? throw new ArgumentNullException(nameof(contextualTabGroups));
        }

        public GetContextualTabGroupsResponse(IDataPipeReader reader) : base(reader) {}

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadArray takes a per-element callback, and each element is rebuilt with ReadObject,
            // mirroring the WriteObject callback used when writing.
            ContextualTabGroups = reader.ReadArray(nameof(ContextualTabGroups), r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray(nameof(ContextualTabGroups), ContextualTabGroups, (w, v) => w.WriteObject(v));
        }
    }
}
