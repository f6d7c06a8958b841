/*
 * Carries a form name and an object instance under the key "Common/ShowFloatieForm". Incoming data
 * reaches Data through CreateNotificationData and the reader constructor, and WriteProperties
 * sends both fields unconditionally under their property names.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Common
{
    [Shared]
    [ExportNotification]
    public class ShowFloatieFormNotification : Notification<ShowFloatieFormNotification.Data>
    {
        public override string Name => "Common/ShowFloatieForm";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            public Data(string formName, object instance)
            {
                FormName = formName ?? throw new ArgumentNullException(nameof(formName));
                // Unlike the image on FloatieToolStripItem, Instance has no null-skipping write or
                // read. For that reason the constructor rejects null up front.
                Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            public string FormName { get; private set; }
            public object Instance { get; private set; }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                FormName = reader.ReadString(nameof(FormName));
                // Instance uses ReadObject to match the unconditional WriteObject below.
                Instance = reader.ReadObject(nameof(Instance));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(FormName), FormName);
                writer.WriteObject(nameof(Instance), Instance);
            }
        }
    }
}
