/*
 * Defines the "SplitContainer/RevokeCommands" notification, which carries no data. Its Data class
 * has no properties, and both serialization overrides are empty.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.SplitContainer
{
	[ExportNotification, Shared]
	public class RevokeCommandsNotification : Notification<RevokeCommandsNotification.Data>
	{
		public override string Name => "SplitContainer/RevokeCommands";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			/// <summary>
			/// This shared instance is the only one senders can obtain, since the parameterless
			/// constructor is private.
			/// </summary>
			public static Data Empty { get; } = new Data();

			private Data()
			{
			}

			public Data(IDataPipeReader reader) : base(reader) { }

			protected override void ReadProperties(IDataPipeReader reader)
			{
			}

			protected override void WriteProperties(IDataPipeWriter writer)
			{
			}
		}
	}
}
