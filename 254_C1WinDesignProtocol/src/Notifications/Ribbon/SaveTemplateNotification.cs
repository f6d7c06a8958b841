/*
 * Carries a filter string and a title string under "Ribbon/SaveTemplate". Values supplied to the
 * constructor must be non-null. Incoming data is rebuilt through CreateNotificationData and the
 * reader constructor, and WriteProperties sends both strings unconditionally under their property
 * names, in the order ReadProperties reads them.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Ribbon
{
    [Shared]
    [ExportNotification]
    public class SaveTemplateNotification : Notification<SaveTemplateNotification.Data>
    {
        public override string Name => "Ribbon/SaveTemplate";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            public Data(string filter, string title)
            {
                // Either null throws ArgumentNullException, so a locally created Data always
                // carries both strings.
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
                // The same keys and order as WriteProperties are used here, so the two methods
                // must be kept in step.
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
