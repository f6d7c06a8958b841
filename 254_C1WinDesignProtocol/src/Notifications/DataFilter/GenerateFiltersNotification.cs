/*
 * Defines the "DataFilter/GenerateFilters" notification, which carries a text string, a caption
 * string and a flag telling whether a data source is present. The two strings are always written
 * and read. The flag is written only when true and read back as false when absent, so both
 * directions share a default of false.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.DataFilter
{
	/// <summary>
	/// With Shared, one instance of this class is reused; per-message values belong in Data.
	/// </summary>
	[ExportNotification, Shared]
	public class GenerateFiltersNotification : Notification<GenerateFiltersNotification.Data>
	{
		public override string Name => "DataFilter/GenerateFilters";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{

			public string Text { get; private set; }
			public string Caption { get; private set; }
			public bool HasDataSource { get; private set; }

			public Data()
			{ }

			/// <summary>
			/// text and caption must be non-null, while hasDataSource is stored without any check.
			/// </summary>
			public Data(string text, string caption, bool hasDataSource)
			{
				Text = text ?? throw new ArgumentNullException(nameof(text));
				Caption = caption ?? throw new ArgumentNullException(nameof(caption));
				HasDataSource = hasDataSource;
			}

			public Data(IDataPipeReader reader) : base(reader) { }

			protected override void ReadProperties(IDataPipeReader reader)
			{
				Text = reader.ReadString(nameof(Text));
				Caption = reader.ReadString(nameof(Caption));
				HasDataSource = reader.ReadBooleanOrFalse(nameof(HasDataSource));
			}

			protected override void WriteProperties(IDataPipeWriter writer)
			{
				writer.Write(nameof(Text), Text);
				writer.Write(nameof(Caption), Caption);
				// For example, HasDataSource = false writes no entry under this name, and
				// ReadBooleanOrFalse in ReadProperties yields false again.
				writer.WriteIfNotFalse(nameof(HasDataSource), HasDataSource);
			}
		}
	}
}
