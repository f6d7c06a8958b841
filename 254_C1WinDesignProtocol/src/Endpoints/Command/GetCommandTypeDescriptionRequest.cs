/*
 * Carries a required instance and an optional new type name across the data pipe. Each property is
 * written and read under its own name as the key.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandTypeDescriptionRequest : Request
    {
        public object Instance { get; private set; }

        public string NewTypeName { get; private set; }

        public GetCommandTypeDescriptionRequest()
        {
        }

        public GetCommandTypeDescriptionRequest(object instance, string newTypeName)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // newTypeName is kept as given, so null is allowed.
            NewTypeName = newTypeName;
        }

        public GetCommandTypeDescriptionRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // If NewTypeName was null, the writer skipped it. The OrDefault read then gives back
            // null instead of failing on the missing entry.
            NewTypeName = reader.ReadStringOrDefault(nameof(NewTypeName));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            // Writes NewTypeName only when it is not null, which keeps the data for a request
            // without a name down to Instance alone.
            writer.WriteIfNotDefault(nameof(NewTypeName), NewTypeName);
        }
    }
}
