/*
 * Defines the "Command/InsertCommandLink" notification, which carries a required bar component, an
 * optional command link, a flag marking the link as new, and a required verb text. The sending
 * side constructs Data, and WriteProperties writes each field by name. The receiving side calls
 * CreateNotificationData, and ReadProperties restores the same names. Optional fields are written
 * only when they hold a value and read back with matching defaults.
 */
using System;
using System.Composition;

using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

namespace C1.Win.Design.Protocol.Notifications.Command
{
	[ExportNotification, Shared]
	public class InsertCommandLinkNotification : Notification<InsertCommandLinkNotification.Data>
	{
		public override string Name => "Command/InsertCommandLink";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			public IComponent Bar { get; private set; }

			public IComponent CommandLink { get; private set; }

			public bool NewCommandLink { get; private set; }

			public string VerbText { get; private set; }

			public Data()
			{ }

			/// <summary>
			/// Only bar and verbText are checked for null. commandLink may be null, and
			/// newCommandLink is stored as given.
			/// </summary>
			public Data(IComponent bar, IComponent commandLink,bool newCommandLink,string verbText)
			{
				Bar = bar ?? throw new ArgumentNullException(nameof(bar));
				CommandLink = commandLink;
				NewCommandLink = newCommandLink;
				VerbText = verbText ?? throw new ArgumentNullException(nameof(verbText));
			}

			public Data(IDataPipeReader reader) : base(reader) { }

			protected override void ReadProperties(IDataPipeReader reader)
			{
				Bar = reader.ReadComponent(nameof(Bar));
				CommandLink = reader.ReadComponentOrNull(nameof(CommandLink));
				// For example, NewCommandLink = false makes WriteIfNotFalse below write nothing,
				// and this call then returns false. True is written and read back as true.
				NewCommandLink = reader.ReadBooleanOrFalse(nameof(NewCommandLink));
				VerbText = reader.ReadString(nameof(VerbText));
			}

			protected override void WriteProperties(IDataPipeWriter writer)
			{
				writer.Write(nameof(Bar), Bar);
				writer.WriteIfNotNull(nameof(CommandLink), CommandLink);
				// The order of these writes matches the reads in ReadProperties; add or remove
				// fields in both places together.
				writer.WriteIfNotFalse(nameof(NewCommandLink), NewCommandLink);
				writer.Write(nameof(VerbText), VerbText);
			}
		}
	}
}
