/*
 * Carries a button name together with visibility and enabled flags under the key
 * "Common/SetButtonState". Both flags are written only when they are false, and they read back as
 * true when missing. In the common visible-and-enabled case, only the button name goes over the
 * pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Common
{
    [Shared]
    [ExportNotification]
    public class SetButtonStateNotification : Notification<SetButtonStateNotification.Data>
    {
        public override string Name => "Common/SetButtonState";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            public Data(string buttonName,
                        bool isVisible,
                        bool isEnabled)
            {
                // Only the name is checked, because the two flags have no invalid value.
                ButtonName = buttonName ?? throw new ArgumentNullException(nameof(buttonName));
                IsVisible = isVisible;
                IsEnabled = isEnabled;
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            public string ButtonName { get; private set; }
            public bool IsVisible { get; private set; }
            public bool IsEnabled { get; private set; }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                ButtonName = reader.ReadString(nameof(ButtonName));
                // A missing flag reads as true, which mirrors WriteIfNotTrue below. Example: with
                // IsVisible true and IsEnabled false, only ButtonName and IsEnabled are written.
                // The reader then finds no IsVisible entry and restores it as true.
                IsVisible = reader.ReadBooleanOrTrue(nameof(IsVisible));
                IsEnabled = reader.ReadBooleanOrTrue(nameof(IsEnabled));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(ButtonName), ButtonName);
                // A true value is left out entirely, so ReadProperties must use the OrTrue readers
                // for these keys.
                writer.WriteIfNotTrue(nameof(IsVisible), IsVisible);
                writer.WriteIfNotTrue(nameof(IsEnabled), IsEnabled);
            }
        }
    }
}
