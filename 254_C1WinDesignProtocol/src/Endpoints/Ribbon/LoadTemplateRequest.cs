/*
 * Request that carries an object, a file name and a DialogResult. The first two are null-checked
 * in the typed constructor. The enum travels as an int, written only when it differs from
 * DialogResult.None.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class LoadTemplateRequest : Request
    {
        public object Component { get; private set; }
        public string FileName { get; private set; }
        public System.Windows.Forms.DialogResult DialogResult { get; private set; }

        public LoadTemplateRequest() { }

        public LoadTemplateRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            // There is no range check: any value of the enum is kept as given and later written as
            // its int value.
            DialogResult = dialogResult;
        }

        public LoadTemplateRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject(nameof(Component));
            FileName = reader.ReadString(nameof(FileName));
            // An absent key reads back as DialogResult.None, so a request built with None, which
            // is never written, round-trips unchanged. DialogResult.OK, value 1, is written as 1
            // and cast back to OK.
            DialogResult = (System.Windows.Forms.DialogResult)reader.ReadInt32OrDefault(nameof(DialogResult), (int)System.Windows.Forms.DialogResult.None);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Component), Component);
            writer.Write(nameof(FileName), FileName);
            writer.WriteIfNotDefault(nameof(DialogResult), (int)DialogResult, (int)System.Windows.Forms.DialogResult.None);
        }
    }
}
