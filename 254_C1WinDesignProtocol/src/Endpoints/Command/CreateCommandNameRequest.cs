/*
 * Carries a required instance, an optional command link and an optional command type name across
 * the design-time data pipe. The argument constructor enforces the required instance, while the
 * reader constructor fills all three properties from the pipe data.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class CreateCommandNameRequest : Request
    {
        public object Instance { get; private set; }

        public object CommandLink { get; private set; }

        public string CommandTypeName { get; private set; }

        public CreateCommandNameRequest()
        {
        }

        public CreateCommandNameRequest(object instance, object commandLink, string commandTypeName)
        {
            // Instance is the only required field. The other two are stored as given, including
            // null.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            CommandLink = commandLink;
            CommandTypeName = commandTypeName;
        }

        public CreateCommandNameRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // These reads must mirror WriteProperties key for key. Instance is always expected,
            // while CommandLink and CommandTypeName come back as null when the writer skipped
            // them.
            Instance = reader.ReadObject(nameof(Instance));
            CommandLink = reader.ReadObjectOrNull(nameof(CommandLink));
            CommandTypeName = reader.ReadStringOrDefault(nameof(CommandTypeName));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            // Null values are not written at all. This is why the reads above use the OrNull and
            // OrDefault forms.
            writer.WriteObjectIfNotNull(nameof(CommandLink), CommandLink);
            writer.WriteIfNotDefault(nameof(CommandTypeName), CommandTypeName);
        }
    }
}
