/*
 * Defines the "Map/LoadVectorFile" notification, whose single payload field is a filter string.
 * The value constructor requires it, and it is written and read unconditionally under the name
 * Filter.
 */
using System;
using System.Composition;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

namespace C1.Win.Design.Protocol.Notifications.Map
{
	[ExportNotification, Shared]
	public class LoadVectorFileNotification : Notification<LoadVectorFileNotification.Data>
	{
		public override string Name => "Map/LoadVectorFile";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			public string Filter { get; private set; }

			public Data()
			{ }

			/// <summary>
			/// A null filter throws ArgumentNullException. Any non-null string, including an empty
			/// one, is accepted.
			/// </summary>
			public Data(string filter)
			{
				Filter = filter ?? throw new ArgumentNullException(nameof(filter));
			}

			public Data(IDataPipeReader reader) : base(reader) { }

			protected override void ReadProperties(IDataPipeReader reader)
			{
				// This is paired with the single write in WriteProperties below.
				Filter = reader.ReadString(nameof(Filter));
			}

			protected override void WriteProperties(IDataPipeWriter writer)
			{
				writer.Write(nameof(Filter), Filter);
			}
		}
	}
}
