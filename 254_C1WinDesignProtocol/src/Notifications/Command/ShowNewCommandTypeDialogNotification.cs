/*
 * Defines the "Command/ShowNewCommandTypeDialog" notification, whose only payload is a command
 * link typed as object. Unlike the component-typed links in the other command notifications, it
 * travels through WriteObject and ReadObject.
 */
using System;
using System.Composition;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

namespace C1.Win.Design.Protocol.Notifications.Command
{
	[ExportNotification, Shared]
	public class ShowNewCommandTypeDialogNotification : Notification<ShowNewCommandTypeDialogNotification.Data>
	{
		public override string Name => "Command/ShowNewCommandTypeDialog";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			public object CommandLink { get; private set; }

			public Data()
			{ }

			/// <summary>
			/// The link is required, and null throws ArgumentNullException.
			/// </summary>
			public Data(object commandLink)
			{
				CommandLink = commandLink ?? throw new ArgumentNullException(nameof(commandLink));
			}

			public Data(IDataPipeReader reader) : base(reader) { }

			protected override void ReadProperties(IDataPipeReader reader)
			{
				// This ReadObject call pairs with the WriteObject call below; change both together
				// so the field is read the way it was written.
				CommandLink = reader.ReadObject(nameof(CommandLink));
			}

			protected override void WriteProperties(IDataPipeWriter writer)
			{
				writer.WriteObject(nameof(CommandLink), CommandLink);
			}
		}
	}
}
