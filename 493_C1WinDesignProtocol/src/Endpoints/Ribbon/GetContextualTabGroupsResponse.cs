/*
 * Carries an array of objects, ContextualTabGroups, as a response payload, serialised element by
 * element with object read and write calls.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;

    public class GetContextualTabGroupsResponse : Response
    {
        public GetContextualTabGroupsResponse()
        {
        }

        /// <summary>
        /// A null array throws ArgumentNullException; an empty array is accepted.
        /// </summary>
        public GetContextualTabGroupsResponse(object[] contextualTabGroups)
        {
            ContextualTabGroups = contextualTabGroups ?? throw new ArgumentNullException(nameof(contextualTabGroups));
        }

        public GetContextualTabGroupsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        public object[] ContextualTabGroups { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Each element is read back with ReadObject, matching the WriteObject call made per
            // element in WriteProperties.
            ContextualTabGroups = reader.ReadArray("ContextualTabGroups", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("ContextualTabGroups", ContextualTabGroups, (w, v) => w.WriteObject(v));
        }
    }
}
