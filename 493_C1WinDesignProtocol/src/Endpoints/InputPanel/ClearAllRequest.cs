/*
 * Carries a component object and a WinForms DialogResult for the clear-all call. The argument
 * constructor rejects a null component but accepts any DialogResult. On the pipe, the result
 * travels as an int that is left out when it equals DialogResult.None.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Windows.Forms;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class ClearAllRequest : Request
    {
        public object Component { get; private set; }

        public DialogResult DialogResult { get; private set; }

        public ClearAllRequest()
        {
        }

        public ClearAllRequest(object component,
            DialogResult dialogResult)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            DialogResult = dialogResult;
        }

        public ClearAllRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject("Component");
            // For example, DialogResult.OK is written as 1 and read back as OK. DialogResult.None
            // is skipped by WriteIfNotDefault, so the missing key makes ReadInt32OrDefault fall
            // back to None. The two defaults must stay equal.
            DialogResult = (DialogResult)reader.ReadInt32OrDefault("DialogResult", (int)DialogResult.None);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Component", Component);
            writer.WriteIfNotDefault("DialogResult", (int)DialogResult, (int)DialogResult.None);
        }
    }
}
