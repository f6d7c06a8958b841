/*
 * Carries the text, caption, button set and icon of a message box as the InputPanel/ClearAll
 * notification. Data takes the two strings as required values and the two WinForms enums as plain
 * values. It moves the enums across the pipe as integers and leaves them out when they equal zero.
 */
namespace C1.Win.Design.Protocol.Notifications.InputPanel
{
    using System;
    using System.Windows.Forms;
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    [Shared]
    [ExportNotification]
    public class ClearAllNotification : Notification<ClearAllNotification.Data>
    {
        public override string Name
        {
            get { return "InputPanel/ClearAll"; }
        }

        protected override Data CreateNotificationData(IDataPipeReader reader)
        {
            return new Data(reader);
        }

        public class Data : NotificationData
        {
            public string Text { get; private set; }

            public string Caption { get; private set; }

            public MessageBoxButtons Buttons { get; private set; }

            public MessageBoxIcon Icon { get; private set; }

            public Data() {}

            /// <summary>
            /// Only the strings are null-checked; the enum arguments are stored as given.
            /// </summary>
            public Data(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            {
                Text = text ?? throw new System.ArgumentNullException(nameof(text));
                Caption = caption ?? throw new System.ArgumentNullException(nameof(caption));
                Buttons = buttons;
                Icon = icon;
            }

            public Data(IDataPipeReader reader) : base(reader) {}

            protected override void ReadProperties(IDataPipeReader reader)
            {
                Text = reader.ReadString(nameof(Text));
                Caption = reader.ReadString(nameof(Caption));
                // A missing key yields 0, which is MessageBoxButtons.OK and MessageBoxIcon.None.
                Buttons = (MessageBoxButtons) reader.ReadInt32OrDefault(nameof(Buttons), default);
                Icon = (MessageBoxIcon) reader.ReadInt32OrDefault(nameof(Icon), default);
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(Text), Text);
                writer.Write(nameof(Caption), Caption);
                // Zero values are skipped: Buttons set to YesNo is written as 4, while OK (0) is
                // omitted and comes back as OK through ReadInt32OrDefault.
                writer.WriteIfNotDefault(nameof(Buttons), (int)Buttons, default);
                writer.WriteIfNotDefault(nameof(Icon), (int)Icon, default);
            }
        }
    }
}
