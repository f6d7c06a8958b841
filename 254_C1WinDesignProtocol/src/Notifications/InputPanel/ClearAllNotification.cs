/*
 * Carries message-box text, caption, buttons and icon under "InputPanel/ClearAll". The two strings
 * are required and always written. The two enum values travel as ints and are left out when they
 * are zero.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;
using System.Windows.Forms;

namespace C1.Win.Design.Protocol.Notifications.InputPanel
{
    [Shared]
    [ExportNotification]
    public class ClearAllNotification : Notification<ClearAllNotification.Data>
    {
        public override string Name => "InputPanel/ClearAll";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            public Data(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            {
                Text = text ?? throw new ArgumentNullException(nameof(text));
                Caption = caption ?? throw new ArgumentNullException(nameof(caption));
                // The enum arguments are stored without validation, so any int cast to these types
                // passes through unchanged.
                Buttons = buttons;
                Icon = icon;
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            public string Text { get; private set; }
            public string Caption { get; private set; }
            public MessageBoxButtons Buttons { get; private set; }
            public MessageBoxIcon Icon { get; private set; }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                Text = reader.ReadString(nameof(Text));
                Caption = reader.ReadString(nameof(Caption));
                // Zero stands for MessageBoxButtons.OK and MessageBoxIcon.None, which are the
                // values WriteIfNotDefault leaves out. Example: YesNo (4) with None writes Buttons
                // = 4 and no Icon, and reading it back gives YesNo and None.
                Buttons = (MessageBoxButtons)reader.ReadInt32OrDefault(nameof(Buttons), 0);
                Icon = (MessageBoxIcon)reader.ReadInt32OrDefault(nameof(Icon), 0);
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(Text), Text);
                writer.Write(nameof(Caption), Caption);
                // The default passed here must match the one given to ReadInt32OrDefault, or an
                // omitted value would read back differently.
                writer.WriteIfNotDefault(nameof(Buttons), (int)Buttons, 0);
                writer.WriteIfNotDefault(nameof(Icon), (int)Icon, 0);
            }
        }
    }
}
