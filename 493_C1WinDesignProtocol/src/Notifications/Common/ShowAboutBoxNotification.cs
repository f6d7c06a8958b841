/*
 * Carries a product name and a version string as the Common/ShowAboutBox notification. The
 * notification class only supplies the message name and builds a Data for each incoming reader;
 * Data keeps the two strings behind private setters and writes and reads them as keyed string
 * fields.
 */
namespace C1.Win.Design.Protocol.Notifications.Common
{
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    [Shared]
    [ExportNotification]
    public class ShowAboutBoxNotification : Notification<ShowAboutBoxNotification.Data>
    {
        public override string Name
        {
            get { return "Common/ShowAboutBox"; }
        }

        protected override Data CreateNotificationData(IDataPipeReader reader)
        {
            return new Data(reader);
        }

        public class Data : NotificationData
        {
            public string ProductName { get; private set; }

            public string Version { get; private set; }

            public Data() {}

            /// <summary>
            /// Rejects null for either string with ArgumentNullException, but empty strings pass.
            /// </summary>
            public Data(string productName, string version)
            {
                ProductName = productName ?? throw new System.ArgumentNullException(nameof(productName));
                Version = version ?? throw new System.ArgumentNullException(nameof(version));
            }

            public Data(IDataPipeReader reader) : base(reader) {}

            /// <summary>
            /// Reads the two keys written by WriteProperties, in the same order.
            /// </summary>
            protected override void ReadProperties(IDataPipeReader reader)
            {
                ProductName = reader.ReadString(nameof(ProductName));
                Version = reader.ReadString(nameof(Version));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(ProductName), ProductName);
                writer.Write(nameof(Version), Version);
            }
        }
    }
}
