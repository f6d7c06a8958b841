/*
 * Carries a filter string and a title string under "InputPanel/LoadXml", and both are required
 * when the data is built locally. CreateNotificationData routes incoming data through the reader
 * constructor. WriteProperties sends the two strings under their property names, and
 * ReadProperties reads them back in the same order.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.InputPanel
{
    [Shared]
    [ExportNotification]
    public class LoadXmlNotification : Notification<LoadXmlNotification.Data>
    {
        public override string Name => "InputPanel/LoadXml";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            /// <summary>
            /// A null for either string throws ArgumentNullException, but the reader constructor
            /// skips this check.
            /// </summary>
            public Data(string filter, string title)
            {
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
                // The keys come from nameof, so renaming Filter or Title changes the key that is
                // written and read on the pipe.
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
