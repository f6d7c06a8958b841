/*
 * Defines the "Command/ShowError" notification, whose payload is a message and a caption passed
 * through the data pipe. CreateNotificationData turns an incoming reader into a Data object, and
 * Data writes and reads Message before Caption under keys equal to the property names.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Command
{
    /// <summary>
    /// Shared makes the composition container reuse one instance of this notification instead of
    /// creating one per import.
    /// </summary>
    [Shared]
    [ExportNotification]
    public class ShowErrorNotification : Notification<ShowErrorNotification.Data>
    {
        public override string Name => "Command/ShowError";

        protected override Data CreateNotificationData(IDataPipeReader reader)
        {
            return new Data(reader);
        }

        public class Data : NotificationData
        {
            public string Message { get; private set; }
            
            public string Caption { get; private set; }
            
            public Data()
            {
            }

            /// <summary>
            /// Rejects a null message or caption with ArgumentNullException, checking message
            /// first; empty strings are accepted.
            /// </summary>
            public Data(string message, string caption)
            {
                Message = message ?? throw new ArgumentNullException(nameof(message));
                Caption = caption ?? throw new ArgumentNullException(nameof(caption));
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                Message = reader.ReadString(nameof(Message));
                Caption = reader.ReadString(nameof(Caption));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(Message), Message);
                writer.Write(nameof(Caption), Caption);
            }
        }
    }
}
