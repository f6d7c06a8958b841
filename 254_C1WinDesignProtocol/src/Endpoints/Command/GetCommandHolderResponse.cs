/*
 * Returns a single Holder object that may be null. The optional write and read pair lets a missing
 * holder travel as an absent entry.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandHolderResponse : Response
    {
        public object Holder { get; private set; }

        public GetCommandHolderResponse()
        {
        }

        /// <summary>
        /// Unlike most responses here, this constructor accepts null.
        /// </summary>
        public GetCommandHolderResponse(object holder)
        {
            Holder = holder;
        }

        public GetCommandHolderResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Holder = reader.ReadObjectOrNull(nameof(Holder));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // A null Holder is simply not written, and ReadObjectOrNull turns the missing entry
            // back into null.
            writer.WriteObjectIfNotNull(nameof(Holder), Holder);
        }
    }
}
