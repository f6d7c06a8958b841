/*
 * Carries a show flag and an optional FloatieFormData payload under "Common/UpdateFloatieForm".
 * Both fields are left off the pipe at their defaults, false and null, and they read back as those
 * same defaults.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Common
{
    [Shared]
    [ExportNotification]
    public class UpdateFloatieFormNotification : Notification<UpdateFloatieFormNotification.Data>
    {
        public override string Name => "Common/UpdateFloatieForm";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            /// <summary>
            /// FormData may be null; for example, Data(false) sends no form description. Neither
            /// argument is checked.
            /// </summary>
            public Data(bool show, FloatieFormData formData = null)
            {
                Show = show;
                FormData = formData;
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            public bool Show { get; private set; }
            public FloatieFormData FormData { get; private set; }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                Show = reader.ReadBooleanOrFalse(nameof(Show));
                // The nested FloatieFormData is read through its own ReadProperties, which in turn
                // reads its item array.
                FormData = reader.ReadDataPipeObjectOrNull<FloatieFormData>(nameof(FormData));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.WriteIfNotFalse(nameof(Show), Show);
                writer.WriteDataPipeObjectIfNotNull(nameof(FormData), FormData);
            }
        }
    }
}
