/*
 * Carries a component object, a file name and a WinForms DialogResult for the save-XML call. The
 * argument constructor rejects a null component or file name but takes any DialogResult. The
 * reader constructor restores all three properties through ReadProperties without those checks.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Windows.Forms;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class SaveXmlRequest : Request
    {
        public object Component { get; private set; }

        public string FileName { get; private set; }

        public DialogResult DialogResult { get; private set; }

        public SaveXmlRequest()
        {
        }

        public SaveXmlRequest(object component,
            string fileName,
            DialogResult dialogResult)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            DialogResult = dialogResult;
        }

        public SaveXmlRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject("Component");
            FileName = reader.ReadString("FileName");
            // DialogResult.None is skipped on write and restored here as the default. Any other
            // value, such as OK written as 1, comes back unchanged, so the default on both sides
            // must stay DialogResult.None.
            DialogResult = (DialogResult)reader.ReadInt32OrDefault("DialogResult", (int)DialogResult.None);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Component", Component);
            writer.Write("FileName", FileName);
            writer.WriteIfNotDefault("DialogResult", (int)DialogResult, (int)DialogResult.None);
        }
    }
}
