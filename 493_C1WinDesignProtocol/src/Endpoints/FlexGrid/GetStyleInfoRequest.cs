namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    using System;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

    /// <summary>
    /// Represents request object for the 'FlexGrid/GetStyleInfo' endpoint.
    /// </summary>
    public class GetStyleInfoRequest : Request
    {
        /// <summary>
        /// Gets an instance of the control.
        /// </summary>
        public object Instanse { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStyleInfoRequest"/> class.
        /// </summary>
        public GetStyleInfoRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStyleInfoRequest"/> class.
        /// </summary>
        /// <param name="instanse">An instance of the control.</param>
        public GetStyleInfoRequest(object instanse)
        {
            // Null is refused here, but the reader constructor can still produce a null Instanse
            // if the incoming data carries none.
            Instanse = instanse ?? throw new ArgumentNullException(nameof(instanse));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStyleInfoRequest"/> class.
        /// </summary>
        /// <param name="reader">An instance of <see cref="IDataPipeReader"/> to read the object from.</param>
        public GetStyleInfoRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// <inheritdoc/>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key must match the one written in WriteProperties; renaming either side breaks
            // the exchange.
            Instanse = reader.ReadObject("Instanse");
        }

        /// <inheritdoc/>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Written under the same key that ReadProperties expects, so the two must change
            // together.
            writer.WriteObject("Instanse", Instanse);
        }
    }
}
