namespace C1.LightSwitch.PdfViewer
{
    namespace Presentation.Controls
    {
        /// <summary>
        /// Specifies the sources of data that can be loaded by clicking on the <strong>Browse</strong> button.
        /// By default, the data location is set to <strong>Auto</strong>, and the chosen user dialog corresponds with the data item to which the control is bound.
        /// </summary>
        public enum DataLocationType
        {
            /// <summary>
            /// The type chosen in this way depends on the data item to which the control is bound. 
            /// </summary>
            Auto,

            /// <summary>
            /// Retrieves a file and loads it into the document.
            /// </summary>
            FileName,

            /// <summary>
            /// Receives a document from the URL you specify.
            /// </summary>
            Url,

            /// <summary>
            /// Renders a document from the external Microsoft Reporting Services.
            /// </summary>
            MSReportingServices,
        }
    }
}
