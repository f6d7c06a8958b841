namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

    /// <summary>
    /// Represents response object for the 'FlexGrid/SetStyleInfo' endpoint.
    /// </summary>
    public class SetStyleInfoResponse : Response
    {
        /// <summary>
        /// Gets empty <see cref="SetStyleInfoResponse"/> object.
        /// </summary>
        public static SetStyleInfoResponse Empty { get; } = new SetStyleInfoResponse();

        /// <summary>
        /// Initializes a new instance of the <see cref="SetStyleInfoResponse"/> class.
        /// </summary>
        private SetStyleInfoResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetStyleInfoResponse"/> class.
        /// </summary>
        /// <param name="reader">An instance of <see cref="IDataPipeReader"/> to read the object from.</param>
        public SetStyleInfoResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// <inheritdoc/>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        /// <inheritdoc/>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

    }
}
