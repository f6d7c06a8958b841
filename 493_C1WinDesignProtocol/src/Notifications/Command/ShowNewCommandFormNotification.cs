/*
 * Defines the "Command/ShowNewCommandForm" notification, whose payload bundles a
 * CommandLinkLocalizationStrings set with two untyped objects, CommandLink and CommandHolder.
 * CreateNotificationData builds Data from an incoming reader. Data writes and reads the strings as
 * a nested data pipe object and the other two through WriteObject and ReadObject, in the same
 * order and under keys equal to the property names.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Command
{
    [Shared]
    [ExportNotification]
    public class ShowNewCommandFormNotification : Notification<ShowNewCommandFormNotification.Data>
    {
        public override string Name => "Command/ShowNewCommandForm";

        protected override Data CreateNotificationData(IDataPipeReader reader)
        {
            return new Data(reader);
        }

        public class Data : NotificationData
        {
            public CommandLinkLocalizationStrings LocalizationStrings { get; private set; }

            /// <summary>
            /// Typed as object, so the receiver must cast it to whatever type it expects.
            /// </summary>
            public object CommandLink { get; private set; }

            public object CommandHolder { get; private set; }

            public Data()
            {
            }

            /// <summary>
            /// Checks the arguments in order, so if all three are null the ArgumentNullException
            /// names localizationStrings; the parameterless constructor instead leaves every
            /// property null.
            /// </summary>
            public Data(CommandLinkLocalizationStrings localizationStrings, object commandLink, object commandHolder)
            {
                LocalizationStrings = localizationStrings ?? throw new ArgumentNullException(nameof(localizationStrings));
                CommandLink = commandLink ?? throw new ArgumentNullException(nameof(commandLink));
                CommandHolder = commandHolder ?? throw new ArgumentNullException(nameof(commandHolder));
            }

            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            protected override void ReadProperties(IDataPipeReader reader)
            {
                // LocalizationStrings is read first, matching its position in WriteProperties.
                LocalizationStrings = reader.ReadDataPipeObject<CommandLinkLocalizationStrings>(nameof(LocalizationStrings));
                CommandLink = reader.ReadObject(nameof(CommandLink));
                CommandHolder = reader.ReadObject(nameof(CommandHolder));
            }

            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.WriteDataPipeObject(nameof(LocalizationStrings), LocalizationStrings);
                writer.WriteObject(nameof(CommandLink), CommandLink);
                writer.WriteObject(nameof(CommandHolder), CommandHolder);
            }
        }
    }
}
