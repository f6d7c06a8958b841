/*
 * Returns a QatItemsEditorFormViewModel as a nested data-pipe object under the key
 * "QatItemsEditorForm". The value constructor refuses null, while the parameterless and reader
 * constructors may leave it unset.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class QatItemsEditorResponse : Response
    {
        public QatItemsEditorFormViewModel QatItemsEditorForm { get; private set; }

        public QatItemsEditorResponse()
        {
        }

        public QatItemsEditorResponse(QatItemsEditorFormViewModel qatItemsEditorForm)
        {
            QatItemsEditorForm = qatItemsEditorForm ?? throw new ArgumentNullException(nameof(qatItemsEditorForm));
        }

        public QatItemsEditorResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The generic argument decides what the nested data is rebuilt as, so it must match
            // the type that WriteProperties writes.
            QatItemsEditorForm = reader.ReadDataPipeObject<QatItemsEditorFormViewModel>(nameof(QatItemsEditorForm));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject(nameof(QatItemsEditorForm), QatItemsEditorForm);
        }
    }
}
