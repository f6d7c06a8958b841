namespace C1.Win.Design.Protocol.Notifications.Map
{
    using System;
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    /// <summary>
    /// Contains information about 'Map/LoadVectorFile' notification.
    /// </summary>
    [Shared]
    [ExportNotification]
    public class LoadVectorFileNotification : Notification<LoadVectorFileNotification.Data>
    {
        /// <summary>
        /// Payload for the notification holding only the file-dialog filter.
        /// </summary>
        public class Data : NotificationData
        {

            /// <summary>
            /// Gets Export filter.
            /// </summary>
            public string Filter { get; private set; }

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
            public Data(string filter)
            {
                // The filter is required when built locally; an empty string is still allowed.
                Filter = filter ?? throw new ArgumentNullException(nameof(filter));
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
                // The key comes from nameof(Filter), so renaming the property changes the wire key
                // and must be done on both ends.
                Filter = reader.ReadString(nameof(Filter));
            }

            /// <inheritdoc/>
            protected override void WriteProperties(IDataPipeWriter writer)
            {
                // Always written, which the plain read above relies on.
                writer.Write(nameof(Filter), Filter);
            }
        }

        /// <inheritdoc/>
        public override string Name => "Map/LoadVectorFile";

        /// <inheritdoc/>
        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);
    }
}
