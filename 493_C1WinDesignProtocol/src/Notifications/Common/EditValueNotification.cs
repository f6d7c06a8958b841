/*
 * Carries a property name and a component object through the design-tools data pipe as the
 * Common/EditValue notification. The exported class holds no fields; it only names the message and
 * turns a reader into a Data, and Data holds the payload and moves it as two keyed fields.
 */
namespace C1.Win.Design.Protocol.Notifications.Common
{
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    [Shared]
    [ExportNotification]
    public class EditValueNotification : Notification<EditValueNotification.Data>
    {
        public override string Name
        {
            get { return "Common/EditValue"; }
        }

        protected override Data CreateNotificationData(IDataPipeReader reader)
        {
            return new Data(reader);
        }

        public class Data : NotificationData
        {
            public string PropertyName { get; private set; }

            public object Component { get; private set; }

            public Data() {}

            /// <summary>
            /// Both values are required here, while the parameterless constructor leaves both
            /// properties null.
            /// </summary>
            public Data(string propertyName, object component)
            {
                PropertyName = propertyName ?? throw new System.ArgumentNullException(nameof(propertyName));
                Component = component ?? throw new System.ArgumentNullException(nameof(component));
            }

            public Data(IDataPipeReader reader) : base(reader) {}

            protected override void ReadProperties(IDataPipeReader reader)
            {
                PropertyName = reader.ReadString(nameof(PropertyName));
                Component = reader.ReadObject(nameof(Component));
            }

            /// <summary>
            /// Keys come from nameof, so renaming a property changes its key; ReadProperties must
            /// use the same keys, and Component goes through WriteObject rather than as a string.
            /// </summary>
            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(PropertyName), PropertyName);
                writer.WriteObject(nameof(Component), Component);
            }
        }
    }
}
