namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    using System;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

    /// <summary>
    /// Represents request object for the 'SetStyleInfo' endpoint.
    /// </summary>
    public class SetStyleInfoRequest : Request
    {
        /// <summary>
        /// Gets an instance of the control.
        /// </summary>
        public object Instanse { get; private set; }

        /// <summary>
        /// Gets style info.
        /// </summary>
        public string StyleInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetStyleInfoRequest"/> class.
        /// </summary>
        public SetStyleInfoRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetStyleInfoRequest"/> class.
        /// </summary>
        /// <param name="instanse">An instance of the control.</param>
        /// <param name="styleInfo">Style info string.</param>
        public SetStyleInfoRequest(object instanse, string styleInfo)
        {
            // Both values are required when building a request locally; an empty style string is
            // still accepted.
            Instanse = instanse ?? throw new ArgumentNullException(nameof(instanse));
            StyleInfo = styleInfo ?? throw new ArgumentNullException(nameof(styleInfo));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetStyleInfoRequest"/> class.
        /// </summary>
        /// <param name="reader">An instance of <see cref="IDataPipeReader"/> to read the object from.</param>
        public SetStyleInfoRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// <inheritdoc/>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Read order and keys mirror WriteProperties; a key that is renamed on one side only
            // will not be found on the other.
            Instanse = reader.ReadObject("Instanse");
            StyleInfo = reader.ReadString("StyleInfo");
        }

        /// <inheritdoc/>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Keys here must match those read in ReadProperties.
            writer.WriteObject("Instanse", Instanse);
            writer.Write("StyleInfo", StyleInfo);
        }
    }
}
