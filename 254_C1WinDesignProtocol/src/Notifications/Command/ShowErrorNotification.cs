/*
 * Defines the "Command/ShowError" notification, whose payload is a message string and a caption
 * string. The value constructor requires both. ReadProperties and WriteProperties handle them
 * unconditionally by name, so the two methods must list the same two names.
 */
using System;
using System.Composition;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

namespace C1.Win.Design.Protocol.Notifications.Command
{
	[ExportNotification, Shared]
	public class ShowErrorNotification : Notification<ShowErrorNotification.Data>
	{
		public override string Name => "Command/ShowError";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			public string Message { get; private set; }

			public string Caption { get; private set; }

			public Data()
			{ }

			/// <summary>
			/// Either argument being null throws ArgumentNullException. An empty string passes the
			/// check.
			/// </summary>
			public Data(string message,string caption)
			{
				Message = message ?? throw new ArgumentNullException(nameof(message));
				Caption= caption ?? throw new ArgumentNullException(nameof(caption));

			}

			public Data(IDataPipeReader reader) : base(reader) { }

			protected override void ReadProperties(IDataPipeReader reader)
			{
				// Plain ReadString is used with no OrNull fallback, because the writer always
				// emits both fields.
				Message = reader.ReadString(nameof(Message));
				Caption = reader.ReadString(nameof(Caption));
			}

			protected override void WriteProperties(IDataPipeWriter writer)
			{
				writer.Write(nameof(Message), Message);
				writer.Write(nameof(Caption), Caption);
			}
		}
	}
}
