/*
 * Returns an IconSetEditorFormViewModel, serialized as a nested data-pipe object under the key
 * "IconSetEditorForm". The value constructor refuses null, while the parameterless and reader
 * constructors may leave it unset.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class IconSetEditorResponse : Response
    {
        public IconSetEditorFormViewModel IconSetEditorForm { get; private set; }

        public IconSetEditorResponse()
        {
        }

        public IconSetEditorResponse(IconSetEditorFormViewModel iconSetEditorForm)
        {
            IconSetEditorForm = iconSetEditorForm ?? throw new ArgumentNullException(nameof(iconSetEditorForm));
        }

        public IconSetEditorResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The type argument decides what the nested object is rebuilt as, so it must stay the
            // same type that WriteProperties writes.
            IconSetEditorForm = reader.ReadDataPipeObject<IconSetEditorFormViewModel>(nameof(IconSetEditorForm));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject(nameof(IconSetEditorForm), IconSetEditorForm);
        }
    }
}
