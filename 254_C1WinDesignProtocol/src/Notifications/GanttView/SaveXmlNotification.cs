/*
 * Defines the "GanttView/SaveXml" notification, which carries a required filter string and a
 * required title string. Data is built by value on the sending side, written field by field, and
 * rebuilt on the receiving side from the reader by ReadProperties, using the same names.
 */
using System;
using System.Composition;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

namespace C1.Win.Design.Protocol.Notifications.GanttView
{
	[ExportNotification, Shared]
	public class SaveXmlNotification : Notification<SaveXmlNotification.Data>
	{
		public override string Name => "GanttView/SaveXml";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			public string Filter { get; private set; }

			public string Title { get; private set; }

			public Data()
			{ }

			/// <summary>
			/// A null filter or title throws ArgumentNullException; there is no other validation.
			/// </summary>
			public Data(string filter, string title)
			{
				Filter = filter ?? throw new ArgumentNullException(nameof(filter));
				Title = title ?? throw new ArgumentNullException(nameof(title));

			}

			public Data(IDataPipeReader reader) : base(reader) { }

			protected override void ReadProperties(IDataPipeReader reader)
			{
				// These reads mirror WriteProperties name for name; change both together.
				Filter = reader.ReadString(nameof(Filter));
				Title = reader.ReadString(nameof(Title));
			}

			protected override void WriteProperties(IDataPipeWriter writer)
			{
				writer.Write(nameof(Filter), Filter);
				writer.Write(nameof(Title), Title);
			}
		}
	}
}
