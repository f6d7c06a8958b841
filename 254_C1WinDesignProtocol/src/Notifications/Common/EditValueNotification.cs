/*
 * Carries a property name and a component object across the design-tools data pipe as the
 * notification registered under the key "Common/EditValue". Incoming messages become Data through
 * CreateNotificationData and the reader constructor. Outgoing messages are written by
 * WriteProperties. Both directions use the same two keys in the same order, so the receiver
 * rebuilds the pair field for field.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Common
{
    [Shared]
    [ExportNotification]
    public class EditValueNotification : Notification<EditValueNotification.Data>
    {
        /// <summary>
        /// This string identifies the notification on the pipe, so the sending and receiving ends
        /// must use the same value.
        /// </summary>
        public override string Name => "Common/EditValue";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            public Data(string propertyName, object component)
            {
                // Both values are required here. The reader constructor does not pass through this
                // check, so data read from the pipe gets no such check.
                PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
                Component = component ?? throw new ArgumentNullException(nameof(component));
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            public string PropertyName { get; private set; }
            public object Component { get; private set; }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                PropertyName = reader.ReadString(nameof(PropertyName));
                // Component uses ReadObject, not ReadObjectOrNull, to match the unconditional
                // WriteObject below.
                Component = reader.ReadObject(nameof(Component));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(PropertyName), PropertyName);
                writer.WriteObject(nameof(Component), Component);
            }
        }
    }
}
