/*
 * Carries one required instance, written with WriteObject and read back with ReadObject under the
 * key Instance.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class IsCommandEmptyRequest : Request
    {
        public object Instance { get; private set; }

        /// <summary>
        /// The parameterless constructor leaves Instance null.
        /// </summary>
        public IsCommandEmptyRequest()
        {
        }

        public IsCommandEmptyRequest(object instance)
        {
            // Null is refused, so every request built here carries an object.
            Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
        }

        public IsCommandEmptyRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // This uses ReadObject rather than ReadObjectOrNull, so the entry is expected to be
            // present.
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }
}
