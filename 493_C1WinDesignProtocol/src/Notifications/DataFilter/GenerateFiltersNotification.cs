namespace C1.Win.Design.Protocol.Notifications.DataFilter
{
    using System;
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    /// <summary>
    /// Contains information about 'DataFilter/GenerateFilters' notification.
    /// </summary>
    [Shared]
    [ExportNotification]
    public class GenerateFiltersNotification : Notification<GenerateFiltersNotification.Data>
    {
        /// <summary>
        /// Payload carrying the confirm text, the caption and whether a data source is set.
        /// </summary>
        public class Data : NotificationData
        {

            /// <summary>
            /// Gets ConfirmText.
            /// </summary>
            public string Text { get; private set; }

            /// <summary>
            ///  Gets Dialog title.
            /// </summary>
            public string Caption { get; private set; }

            /// <summary>
            ///  Gets a value indicating whether a data source is set.
            /// </summary>
            public bool HasDataSource { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="Data"/> class.
            /// </summary>
            public Data()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Data"/> class.
            /// </summary>
            /// <param name="text">confirm message.</param>
            /// <param name="caption">Dialog title.</param>
            public Data(string text, string caption, bool hasDataSource)
            {
                // The texts must be non-null; the flag is taken as given.
                Text = text ?? throw new ArgumentNullException(nameof(text));
                Caption = caption ?? throw new ArgumentNullException(nameof(caption));
                HasDataSource = hasDataSource;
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
                // The key comes from nameof, so renaming the property changes the wire key and
                // must be done on both ends.
                Text = reader.ReadString(nameof(Text));
                Caption = reader.ReadString(nameof(Caption));
                // A missing key reads as false, which pairs with the write below that omits false.
                HasDataSource = reader.ReadBooleanOrFalse(nameof(HasDataSource));
            }

            /// <inheritdoc/>
            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(Text), Text);
                writer.Write(nameof(Caption), Caption);
                // False is not written, so the stream only holds this key when a data source is
                // set.
                writer.WriteIfNotFalse(nameof(HasDataSource), HasDataSource);
            }

        }

        /// <inheritdoc/>
        public override string Name => "DataFilter/GenerateFilters";

        /// <inheritdoc/>
        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);
    }
}
