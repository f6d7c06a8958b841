/*
 * Carries a filter string and a title string under "Ribbon/LoadTemplate". The constructor that
 * takes values requires both strings to be non-null. The reader constructor leaves them to
 * ReadProperties, which reads the same two keys that WriteProperties writes, in the same order.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Ribbon
{
    [Shared]
    [ExportNotification]
    public class LoadTemplateNotification : Notification<LoadTemplateNotification.Data>
    {
        public override string Name => "Ribbon/LoadTemplate";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            public Data(string filter, string title)
            {
                // Null arguments throw here, whereas values arriving through the reader path are
                // not checked.
                Filter = filter ?? throw new ArgumentNullException(nameof(filter));
                Title = title ?? throw new ArgumentNullException(nameof(title));
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            public string Filter { get; private set; }
            public string Title { get; private set; }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                // The keys come from nameof, so a renamed property changes its key on both the
                // reading and writing side.
                Filter = reader.ReadString(nameof(Filter));
                Title = reader.ReadString(nameof(Title));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(Filter), Filter);
                writer.Write(nameof(Title), Title);
            }
        }
    }
}
