/*
 * Carries a filter and a title string as the TrueDBGrid/LoadLayout notification. The exported
 * class holds no fields and builds one Data for each incoming reader, and Data keeps the two
 * strings behind private setters and moves them as keyed string fields.
 */
namespace C1.Win.Design.Protocol.Notifications.TrueDBGrid
{
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    [Shared]
    [ExportNotification]
    public class LoadLayoutNotification : Notification<LoadLayoutNotification.Data>
    {
        public override string Name
        {
            get { return "TrueDBGrid/LoadLayout"; }
        }

        protected override Data CreateNotificationData(IDataPipeReader reader)
        {
            return new Data(reader);
        }

        public class Data : NotificationData
        {
            public string Filter { get; private set; }

            public string Title { get; private set; }

            public Data() {}

            /// <summary>
            /// Null for either string raises ArgumentNullException, and filter is checked before
            /// title.
            /// </summary>
            public Data(string filter, string title)
            {
                Filter = filter ?? throw new System.ArgumentNullException(nameof(filter));
                Title = title ?? throw new System.ArgumentNullException(nameof(title));
            }

            public Data(IDataPipeReader reader) : base(reader) {}

            protected override void ReadProperties(IDataPipeReader reader)
            {
                Filter = reader.ReadString(nameof(Filter));
                Title = reader.ReadString(nameof(Title));
            }

            /// <summary>
            /// Writes Filter and then Title keyed by property name, using the same keys and order
            /// as ReadProperties.
            /// </summary>
            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(Filter), Filter);
                writer.Write(nameof(Title), Title);
            }
        }
    }
}
