/*
 * Returns a single boolean under the key "IsItemEquals". Unlike the other value responses, its
 * constructor takes a value type, so there is no null check.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class IsItemEqualsResponse : Response
    {
        public bool IsItemEquals { get; private set; }

        public IsItemEqualsResponse()
        {
        }

        public IsItemEqualsResponse(bool isItemEquals)
        {
            IsItemEquals = isItemEquals;
        }

        public IsItemEqualsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Paired with WriteIfNotFalse below. Changing one of the pair without the other could
            // change how a false result round-trips.
            IsItemEquals = reader.ReadBooleanOrFalse(nameof(IsItemEquals));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse(nameof(IsItemEquals), IsItemEquals);
        }
    }
}
