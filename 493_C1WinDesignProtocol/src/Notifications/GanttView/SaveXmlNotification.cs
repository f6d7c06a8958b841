namespace C1.Win.Design.Protocol.Notifications.GanttView
{
    using System;
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    /// <summary>
    /// Contains information about 'GanttView/SaveXml' notification.
    /// </summary>
    [Shared]
    [ExportNotification]
    public class SaveXmlNotification : Notification<SaveXmlNotification.Data>
    {
        /// <summary>
        /// Payload for the notification; this constructor enforces that filter and title are
        /// non-null, while the reader path does not.
        /// </summary>
        public class Data : NotificationData
        {

            /// <summary>
            /// Gets Export filter.
            /// </summary>
            public string Filter { get; private set; }

            /// <summary>
            ///  Gets Dialog title.
            /// </summary>
            public string Title { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="Data"/> class.
            /// </summary>
            public Data()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Data"/> class.
            /// </summary>
            /// <param name="filter">Export filter.</param>
            /// <param name="title">Dialog title.</param>
            public Data(string filter, string title)
            {
                // Both strings are required; an empty string is still allowed.
                Filter = filter ?? throw new ArgumentNullException(nameof(filter));
                Title = title ?? throw new ArgumentNullException(nameof(title));
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Data"/> class.
            /// </summary>
            /// <param name="reader">An instance of <see cref="IDataPipeReader"/> to read the object from.</param>
            public Data(IDataPipeReader reader) : base(reader)
            {
            }

            /// <inheritdoc/>
            protected override void ReadProperties(IDataPipeReader reader)
            {
                // Keys come from nameof, so renaming a property changes the wire key and must be
                // done on both ends.
                Filter = reader.ReadString(nameof(Filter));
                Title = reader.ReadString(nameof(Title));
            }

            /// <inheritdoc/>
            protected override void WriteProperties(IDataPipeWriter writer)
            {
                // Both values are always written, which the plain reads above rely on.
                writer.Write(nameof(Filter), Filter);
                writer.Write(nameof(Title), Title);
            }
        }

        /// <inheritdoc/>
        public override string Name => "GanttView/SaveXml";

        /// <inheritdoc/>
        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);
    }
}
