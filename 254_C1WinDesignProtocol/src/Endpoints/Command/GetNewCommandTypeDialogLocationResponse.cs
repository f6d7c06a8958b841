/*
 * Returns a Point. The default point is not written and reads back as default.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetNewCommandTypeDialogLocationResponse : Response
    {
        public System.Drawing.Point Location { get; private set; }

        /// <summary>
        /// Leaves Location at (0, 0).
        /// </summary>
        public GetNewCommandTypeDialogLocationResponse()
        {
        }

        public GetNewCommandTypeDialogLocationResponse(System.Drawing.Point location)
        {
            Location = location;
        }

        public GetNewCommandTypeDialogLocationResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Example: a location of (0, 0) equals default(Point), so WriteIfNotDefault omits it
            // and ReadPointOrDefault yields (0, 0) again, while (120, 40) is written and read back
            // as is.
            Location = reader.ReadPointOrDefault(nameof(Location));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotDefault(nameof(Location), Location);
        }
    }
}
