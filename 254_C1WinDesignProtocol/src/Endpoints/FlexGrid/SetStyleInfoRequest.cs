/*
 * Carries a target object and the style text to apply, serialized under "Instanse" and
 * "StyleInfo".
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class SetStyleInfoRequest : Request
    {
        /// <summary>
        /// The property and its serialized key are both spelled "Instanse". That key must match
        /// exactly in ReadProperties and WriteProperties.
        /// </summary>
        public object Instanse { get; private set; }
        public string StyleInfo { get; private set; }

        public SetStyleInfoRequest() { }

        /// <summary>
        /// Both arguments are required, but an empty styleInfo string passes.
        /// </summary>
        public SetStyleInfoRequest(object instanse, string styleInfo)
        {
            Instanse = instanse ?? throw new ArgumentNullException(nameof(instanse));
            StyleInfo = styleInfo ?? throw new ArgumentNullException(nameof(styleInfo));
        }

        public SetStyleInfoRequest(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instanse = reader.ReadObject("Instanse");
            StyleInfo = reader.ReadString("StyleInfo");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instanse", Instanse);
            writer.Write("StyleInfo", StyleInfo);
        }
    }
}
