/*
 * Defines the "FlexGrid/SaveContent" notification as a signal with no payload. Its Data declares
 * no properties and writes and reads nothing.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.FlexGrid
{
	[ExportNotification, Shared]
	public class SaveContentNotification : Notification<SaveContentNotification.Data>
	{
		public override string Name => "FlexGrid/SaveContent";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			/// <summary>
			/// This is the only way to obtain a Data for sending, since the parameterless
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
