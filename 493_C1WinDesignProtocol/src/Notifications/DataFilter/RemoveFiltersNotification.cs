/*
 * Carries two strings, Text and Caption, as the DataFilter/RemoveFilters notification. A new Data
 * is built from the reader for each message, and the notification class itself holds no fields, so
 * sharing one instance through the Shared attribute keeps no per-message state.
 */
namespace C1.Win.Design.Protocol.Notifications.DataFilter
{
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    [Shared]
    [ExportNotification]
    public class RemoveFiltersNotification : Notification<RemoveFiltersNotification.Data>
    {
        public override string Name
        {
            get { return "DataFilter/RemoveFilters"; }
        }

        protected override Data CreateNotificationData(IDataPipeReader reader)
        {
            return new Data(reader);
        }

        public class Data : NotificationData
        {
            public string Text { get; private set; }

            public string Caption { get; private set; }

            public Data() {}

            /// <summary>
            /// Text is checked before Caption, so when both are null the exception names text.
            /// </summary>
            public Data(string text, string caption)
            {
                Text = text ?? throw new System.ArgumentNullException(nameof(text));
                Caption = caption ?? throw new System.ArgumentNullException(nameof(caption));
            }

            public Data(IDataPipeReader reader) : base(reader) {}

            protected override void ReadProperties(IDataPipeReader reader)
            {
                Text = reader.ReadString(nameof(Text));
                Caption = reader.ReadString(nameof(Caption));
            }

            /// <summary>
            /// Each value is written under the name of its property, and ReadProperties looks up
            /// the same two keys.
            /// </summary>
            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(Text), Text);
                writer.Write(nameof(Caption), Caption);
            }
        }
    }
}
