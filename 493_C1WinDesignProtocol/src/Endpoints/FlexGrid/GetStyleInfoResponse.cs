namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    using System;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

    /// <summary>
    /// Represents response object for the 'FlexGrid/GetStyleInfo' endpoint.
    /// </summary>
    public class GetStyleInfoResponse : Response
    {
        /// <summary>
        /// Gets style info.
        /// </summary>
        public string StyleInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStyleInfoResponse"/> class.
        /// </summary>
        public GetStyleInfoResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStyleInfoResponse"/> class.
        /// </summary>
        /// <param name="styleInfo">An instance of the <see cref="System.String"/> style info.</param>
        public GetStyleInfoResponse(string styleInfo)
        {
            // Only this constructor enforces non-null; a response read from the pipe gets whatever
            // value the reader returns.
            StyleInfo = styleInfo ?? throw new ArgumentNullException(nameof(styleInfo));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStyleInfoResponse"/> class.
        /// </summary>
        /// <param name="reader">An instance of <see cref="IDataPipeReader"/> to read the object from.</param>
        public GetStyleInfoResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// <inheritdoc/>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Uses the same "StyleInfo" key as WriteProperties; both literals must stay in step.
            StyleInfo = reader.ReadString("StyleInfo");
        }

        /// <inheritdoc/>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // The value is written unconditionally, so the receiver always reads this key.
            writer.Write("StyleInfo", StyleInfo);
        }
    }
}
