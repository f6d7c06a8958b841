/*
 * Carries a property name, a component, a rectangle and a font object as the
 * Ribbon/ShowInplaceTextForm notification. Data sends the property name as a string and the
 * component and font through the pipe's object writer. It sends the rectangle as a struct field
 * that is left out when empty.
 */
namespace C1.Win.Design.Protocol.Notifications.Ribbon
{
    using System;
    using System.Drawing;
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    [Shared]
    [ExportNotification]
    public class ShowInplaceTextFormNotification : Notification<ShowInplaceTextFormNotification.Data>
    {
        public override string Name
        {
            get { return "Ribbon/ShowInplaceTextForm"; }
        }

        protected override Data CreateNotificationData(IDataPipeReader reader)
        {
            return new Data(reader);
        }

        public class Data : NotificationData
        {
            public string PropertyName { get; private set; }

            public object Component { get; private set; }

            public Rectangle Bounds { get; private set; }

            public object Font { get; private set; }

            public Data() {}

            /// <summary>
            /// Bounds is a struct and needs no null check, while the three reference arguments are
            /// rejected when null, in parameter order.
            /// </summary>
            public Data(string propertyName, object component, Rectangle bounds, object font)
            {
                PropertyName = propertyName ?? throw new System.ArgumentNullException(nameof(propertyName));
                Component = component ?? throw new System.ArgumentNullException(nameof(component));
                Bounds = bounds;
                Font = font ?? throw new System.ArgumentNullException(nameof(font));
            }

            public Data(IDataPipeReader reader) : base(reader) {}

            protected override void ReadProperties(IDataPipeReader reader)
            {
                PropertyName = reader.ReadString(nameof(PropertyName));
                Component = reader.ReadObject(nameof(Component));
                // A missing Bounds key yields default, which is the empty rectangle at 0,0 with
                // zero size.
                Bounds = reader.ReadRectangleOrDefault(nameof(Bounds), default);
                Font = reader.ReadObject(nameof(Font));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(PropertyName), PropertyName);
                writer.WriteObject(nameof(Component), Component);
                // A Bounds of default is not written, so an empty rectangle is sent as a missing
                // key, while a rectangle such as 10,20,100,24 is written in full.
                writer.WriteIfNotDefault(nameof(Bounds), Bounds, default);
                writer.WriteObject(nameof(Font), Font);
            }
        }
    }
}
