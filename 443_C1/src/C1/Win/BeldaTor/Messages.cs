using System;
using System.Collections.Generic;


namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Specifies message (warning, error, etc.) severity.
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// Informational message.
		/// </summary>
		Info,
		/// <summary>
		/// Warning message.
		/// </summary>
		Warning,
		/// <summary>
		/// Error message.
		/// </summary>
		Error,
	}

	/// <summary>
	/// Generation message (warning, error).
	/// </summary>
	public class Message
	{
		/// <summary>
		/// Gets or sets message severity.
		/// </summary>
		public MessageType Type { get; set; }
		/// <summary>
		/// Gets or sets message text.
		/// </summary>
		public string Text { get; set; }
	}

	/// <summary>
	/// Collection of <see cref="Message"/>s.
	/// </summary>
	public class Messages : List<Message>
	{
		/// <summary>
		/// Adds message to collection.
		/// </summary>
		/// <param name="type">Severity parameter.</param>
		/// <param name="text">Message text.</param>
		/// <returns>Added message object.</returns>
		public Message Add(MessageType type, string text)
		{
			// Every overload ends here, so each message is appended at the end and the new object
			// is returned for further edits.
			Message msg = new Message() { Type = type, Text = text };
			base.Add(msg);
			return msg;
		}

		/// <summary>
		/// Adds message to collection.
		/// </summary>
		/// <param name="type">Severity parameter.</param>
		/// <param name="format">Message text.</param>
		/// <param name="args">Arguments of message text.</param>
		/// <returns>Added message object.</returns>
		public Message Add(MessageType type, string format, params string[] args)
		{
			// Formatting happens before the add, so a bad format string throws and nothing is
			// added.
			return Add(type, string.Format(format, args));
		}

		/// <summary>
		/// Adds information message to collection.
		/// </summary>
		/// <param name="text">Message text.</param>
		/// <returns>Added message object.</returns>
		public Message Add(string text)
		{
			// Messages added without a type are always Info.
			return Add(MessageType.Info, text);
		}

		/// <summary>
		/// Adds message to collection.
		/// </summary>
		/// <param name="format">Message text.</param>
		/// <param name="args">Arguments of message text.</param>
		/// <returns>Added message object.</returns>
		public Message Add(string format, params string[] args)
		{
			// Same as the typed overload with Info; args are strings only, so other values must be
			// converted first.
			return Add(MessageType.Info, string.Format(format, args));
		}
	}
}
