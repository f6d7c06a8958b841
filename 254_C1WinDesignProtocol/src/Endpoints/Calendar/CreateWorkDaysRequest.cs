/*
 * Carries the target component and the checked indices, and writes both unconditionally under
 * their property names.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    public class CreateWorkDaysRequest : Request
    {
        public object Component { get; private set; }
        public int[] CheckedIndices { get; private set; }

        /// <summary>
        /// The parameterless constructor leaves both properties null.
        /// </summary>
        public CreateWorkDaysRequest()
        {
        }

        public CreateWorkDaysRequest(object component, int[] checkedIndices)
        {
            // The value constructor rejects null for both arguments, so every request built here
            // carries both values.
            Component = component ?? throw new System.ArgumentNullException(nameof(component));
            CheckedIndices = checkedIndices ?? throw new System.ArgumentNullException(nameof(checkedIndices));
        }

        public CreateWorkDaysRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject(nameof(Component));
            // Each element is read back as an Int32 in the order it was written, and the key names
            // here must match WriteProperties.
            CheckedIndices = reader.ReadArray(nameof(CheckedIndices), r => r.ReadInt32());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Component), Component);
            writer.WriteArray(nameof(CheckedIndices), CheckedIndices, (w, v) => w.Write(v));
        }
    }
}
