/*
 * Defines the "DataFilter/RemoveFilters" notification, whose payload is a text string and a
 * caption string. The value constructor requires both fields. Each travels under its property
 * name, and ReadProperties reads them in the same order that WriteProperties writes them.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.DataFilter
{
	[ExportNotification, Shared]
	public class RemoveFiltersNotification : Notification<RemoveFiltersNotification.Data>
	{
		public override string Name => "DataFilter/RemoveFilters";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			public string Text { get; private set; }
			public string Caption { get; private set; }

			public Data()
			{ }

			/// <summary>
			/// A null for either argument throws ArgumentNullException; empty strings are accepted.
			/// </summary>
			public Data(string text, string caption)
			{
				Text = text ?? throw new ArgumentNullException(nameof(text));
				Caption = caption ?? throw new ArgumentNullException(nameof(caption));
			}

			public Data(IDataPipeReader reader) : base(reader) { }

			/// <summary>
			/// Keep the names and types here in step with WriteProperties: any new field must be
			/// added to both methods.
			/// </summary>
			protected override void ReadProperties(IDataPipeReader reader)
			{
				Text = reader.ReadString(nameof(Text));
				Caption = reader.ReadString(nameof(Caption));
			}

			protected override void WriteProperties(IDataPipeWriter writer)
			{
				writer.Write(nameof(Text), Text);
				writer.Write(nameof(Caption), Caption);
			}
		}
	}
}
