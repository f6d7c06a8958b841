/*
 * Carries a component, a file name and a WinForms DialogResult for saving a template. DialogResult
 * is sent as an int only when non-zero and defaults to 0 on read. For example, DialogResult.Cancel
 * (2) is written as 2, and DialogResult.None (0) is left out and reads back as None.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;
    using System.Windows.Forms;

    public class SaveTemplateRequest : Request
    {
        public SaveTemplateRequest()
        {
        }

        /// <summary>
        /// component and fileName must be non-null, though an empty fileName passes; any
        /// DialogResult value is accepted.
        /// </summary>
        public SaveTemplateRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            DialogResult = dialogResult;
        }

        public SaveTemplateRequest(IDataPipeReader reader) : base(reader)
        {
        }

        public object Component { get; private set; }

        public string FileName { get; private set; }

        public System.Windows.Forms.DialogResult DialogResult { get; private set; }

        /// <summary>
        /// Keys mirror WriteProperties, and a missing DialogResult key yields 0.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject("Component");
            FileName = reader.ReadString("FileName");
            DialogResult = (System.Windows.Forms.DialogResult)reader.ReadInt32OrDefault("DialogResult", 0);
        }

        /// <summary>
        /// The DialogResult value is omitted at 0, relying on the 0 default in ReadProperties.
        /// </summary>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Component", Component);
            writer.Write("FileName", FileName);
            writer.WriteIfNotDefault("DialogResult", (int)DialogResult, 0);
        }
    }
}
