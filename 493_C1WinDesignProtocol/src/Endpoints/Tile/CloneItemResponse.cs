/*
 * Carries the clone of a tile item back over the data pipe as one object, which may be null.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    public class CloneItemResponse : Response
    {
        public object Clone { get; private set; }

        public CloneItemResponse()
        {
        }

        public CloneItemResponse(object clone)
        {
            Clone = clone;
        }

        public CloneItemResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Clone = reader.ReadObjectOrNull(nameof(Clone));
        }

        /// <summary>
        /// Clone is written only when it is not null, and ReadProperties uses an OrNull read, so an
        /// absent field reads back as a null Clone.
        /// </summary>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObjectIfNotNull(nameof(Clone), Clone);
        }
    }
}
