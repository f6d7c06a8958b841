namespace C1.Win.Design.Protocol.Notifications.Tile
{
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    /// <summary>
    /// Contains information about 'Tile/AddCommands' notification.
    /// </summary>
    [Shared]
    [ExportNotification]
    public class AddCommandsNotification : Notification<AddCommandsNotification.Data>
    {
        /// <summary>
        /// Carries no fields; the notification name alone is the message. Senders use the shared
        /// Empty instance because the parameterless constructor is private.
        /// </summary>
        public class Data : NotificationData
        {
            /// <summary>
            /// Gets empty <see cref="Data"/> object.
            /// </summary>
            public static Data Empty { get; } = new Data();

            /// <summary>
            /// Initializes a new instance of the <see cref="Data"/> class.
            /// </summary>
            private Data()
            {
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
            }

            /// <inheritdoc/>
            protected override void WriteProperties(IDataPipeWriter writer)
            {
            }
        }

        /// <inheritdoc/>
        public override string Name => "Tile/AddCommands";

        /// <inheritdoc/>
        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);
    }
}
