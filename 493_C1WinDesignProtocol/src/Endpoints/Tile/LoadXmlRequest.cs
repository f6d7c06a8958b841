/*
 * Carries a component and a file name for a load-XML call, writing the component as an object and
 * the file name as a string.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    public class LoadXmlRequest : Request
    {
        public object Component { get; private set; }
        public string FileName { get; private set; }

        public LoadXmlRequest()
        {
        }

        /// <summary>
        /// Sending-side constructor; a null component or file name throws, but an empty file name
        /// passes.
        /// </summary>
        public LoadXmlRequest(object component, string fileName)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
        }

        public LoadXmlRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// FileName is read with ReadString to match the string Write in WriteProperties.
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
