/*
 * Carries a component, a file name and a WinForms DialogResult for loading a template.
 * DialogResult travels as an int and is omitted when zero, so the reader's default of 0 restores
 * it. For example, DialogResult.OK (1) is written as 1, while DialogResult.None (0) is not written
 * and reads back as 0.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;
    using System.Windows.Forms;

    public class LoadTemplateRequest : Request
    {
        public LoadTemplateRequest()
        {
        }

        /// <summary>
        /// component and fileName must be non-null; an empty fileName passes, and dialogResult is
        /// any enum value.
        /// </summary>
        public LoadTemplateRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            DialogResult = dialogResult;
        }

        public LoadTemplateRequest(IDataPipeReader reader) : base(reader)
        {
        }

        public object Component { get; private set; }

        public string FileName { get; private set; }

        public System.Windows.Forms.DialogResult DialogResult { get; private set; }

        /// <summary>
        /// Order and keys mirror WriteProperties; DialogResult falls back to 0 when its key is
        /// absent.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject("Component");
            FileName = reader.ReadString("FileName");
            DialogResult = (System.Windows.Forms.DialogResult)reader.ReadInt32OrDefault("DialogResult", 0);
        }

        /// <summary>
        /// WriteIfNotDefault skips the value when it equals 0, which ReadInt32OrDefault then
        /// supplies.
        /// </summary>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Component", Component);
            writer.Write("FileName", FileName);
            writer.WriteIfNotDefault("DialogResult", (int)DialogResult, 0);
        }
    }
}
