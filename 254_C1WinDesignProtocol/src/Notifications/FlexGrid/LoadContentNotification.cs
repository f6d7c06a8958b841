/*
 * Defines the "FlexGrid/LoadContent" notification, which carries no payload. Its Data has no
 * properties, and its read and write overrides do nothing.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.FlexGrid
{
	[ExportNotification, Shared]
	public class LoadContentNotification : Notification<LoadContentNotification.Data>
	{
		public override string Name => "FlexGrid/LoadContent";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			/// <summary>
			/// Senders reuse this single instance, because the private constructor stops outside
			/// code from creating others.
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
