/*
 * Defines the "Command/AddChild" notification and its payload: a required bar component, an
 * optional command link component and a required transaction text. A sender builds Data with the
 * three-argument constructor, and WriteProperties serializes each field under its property name. A
 * receiver gets Data through CreateNotificationData, whose reader constructor hands off to the
 * base class, so ReadProperties fills the same properties back in.
 */
using System;
using System.ComponentModel;
using System.Composition;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;

namespace C1.Win.Design.Protocol.Notifications.Command
{
	/// <summary>
	/// Shared means the composition container hands out one instance of this class, so it holds no
	/// per-message state; each message's values live in a separate Data object.
	/// </summary>
	[ExportNotification, Shared]
	public class AddChildNotification : Notification<AddChildNotification.Data>
	{
		public override string Name => "Command/AddChild";

		protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

		public class Data : NotificationData
		{
			public IComponent Bar { get; private set; }

			public IComponent CommandLink { get; private set; }

			public string TransactionText { get; private set; }

			public Data()
			{ }

			/// <summary>
			/// Bar and TransactionText must be non-null. CommandLink may be null, and
			/// WriteProperties then leaves it off the pipe.
			/// </summary>
			public Data(IComponent bar, IComponent commandLink, string transactionText)
			{
				Bar = bar ?? throw new ArgumentNullException(nameof(bar));
				CommandLink = commandLink;
				TransactionText = transactionText ?? throw new ArgumentNullException(nameof(transactionText));
			}

			public Data(IDataPipeReader reader) : base(reader) { }

			protected override void ReadProperties(IDataPipeReader reader)
			{
				Bar = reader.ReadComponent(nameof(Bar));
				// ReadComponentOrNull pairs with WriteIfNotNull below, so a CommandLink that was
				// null when written reads back as null.
				CommandLink = reader.ReadComponentOrNull(nameof(CommandLink));
				TransactionText = reader.ReadString(nameof(TransactionText));
			}

			protected override void WriteProperties(IDataPipeWriter writer)
			{
				writer.Write(nameof(Bar), Bar);
				writer.WriteIfNotNull(nameof(CommandLink), CommandLink);
				writer.Write(nameof(TransactionText), TransactionText);
			}
		}
	}
}
