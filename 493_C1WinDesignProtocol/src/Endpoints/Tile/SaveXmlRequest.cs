/*
 * Carries the component and the file name of a save-XML call, the component as an object and the
 * file name as a string.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    public class SaveXmlRequest : Request
    {
        public object Component { get; private set; }
        public string FileName { get; private set; }

        public SaveXmlRequest()
        {
        }

        /// <summary>
        /// Sending-side constructor; both arguments must be non-null, while an empty file name is
        /// not rejected.
        /// </summary>
        public SaveXmlRequest(object component, string fileName)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
        }

        public SaveXmlRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Reads FileName as a string, mirroring the Write call in WriteProperties.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject(nameof(Component));
            FileName = reader.ReadString(nameof(FileName));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Component), Component);
            writer.Write(nameof(FileName), FileName);
        }
    }
}
