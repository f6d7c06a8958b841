/*
 * Carries a property name, a component, a bounds rectangle and a font object under
 * "Common/ShowInplaceTextForm". Three of the fields are always written. Bounds is written only
 * when it differs from the empty rectangle, and it reads back as empty when absent, so the round
 * trip keeps every value.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;
using System.Drawing;

namespace C1.Win.Design.Protocol.Notifications.Common
{
    [Shared]
    [ExportNotification]
    public class ShowInplaceTextFormNotification : Notification<ShowInplaceTextFormNotification.Data>
    {
        public override string Name => "Common/ShowInplaceTextForm";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            public Data(string propertyName, object component, Rectangle bounds, object font)
            {
                PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
                Component = component ?? throw new ArgumentNullException(nameof(component));
                // Bounds is a struct and cannot be null, so it needs no check, and an empty
                // rectangle is accepted.
                Bounds = bounds;
                // Font is typed as object, so the compiler places no limit on what is passed and
                // only null is rejected.
                Font = font ?? throw new ArgumentNullException(nameof(font));
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            public string PropertyName { get; private set; }
            public object Component { get; private set; }
            public Rectangle Bounds { get; private set; }
            public object Font { get; private set; }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                PropertyName = reader.ReadString(nameof(PropertyName));
                Component = reader.ReadObject(nameof(Component));
                // An absent Bounds reads as default(Rectangle), which is 0,0,0,0 and matches the
                // value WriteIfNotDefault skips. Example: bounds (10, 20, 200, 24) is written and
                // read back unchanged. Bounds (0, 0, 0, 0) is not written at all, yet it still
                // reads back equal.
                Bounds = reader.ReadRectangleOrDefault(nameof(Bounds), default);
                Font = reader.ReadObject(nameof(Font));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(PropertyName), PropertyName);
                writer.WriteObject(nameof(Component), Component);
                writer.WriteIfNotDefault(nameof(Bounds), Bounds, default);
                writer.WriteObject(nameof(Font), Font);
            }
        }
    }
}
