/*
 * Carries a product name and a version string under the notification key "Common/ShowAboutBox".
 * Both strings are required when the data is built locally. CreateNotificationData builds Data
 * from an incoming reader, and WriteProperties sends the same two strings under the same names.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Common
{
    [Shared]
    [ExportNotification]
    public class ShowAboutBoxNotification : Notification<ShowAboutBoxNotification.Data>
    {
        public override string Name => "Common/ShowAboutBox";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            public Data(string productName, string version)
            {
                // A null for either value throws at once, so a locally built Data always has both.
                // Data read from the pipe gets no such check.
                ProductName = productName ?? throw new ArgumentNullException(nameof(productName));
                Version = version ?? throw new ArgumentNullException(nameof(version));
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            public string ProductName { get; private set; }
            public string Version { get; private set; }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                // This uses the same order and keys as WriteProperties, so the two methods must
                // change together.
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
