/*
 * Keeps info, warning and error messages in a list; every Add overload builds a Message and
 * returns it, uses Info when no type is given, and runs string.Format for the format forms.
 */
using System;

namespace C1.Xaml.Document
{
	public enum MessageType
	{
		Info = 0,
		Warning = 1,
		Error = 2
	}

	public class Message
	{
		public MessageType Type { get; set; }
		public string Text { get; set; }
	}

	public class Messages : System.Collections.Generic.List<Message>
	{
		public Message Add(MessageType type, string text)
		{
			Message msg = new Message();
			msg.Type = type;
			msg.Text = text;
			this.Add(msg);
			return msg;
		}

		public Message Add(MessageType type, string format, params string[] args)
		{
			// string.Format throws FormatException when the format names an argument index beyond
			// args.
			return this.Add(type, string.Format(format, args));
		}

		public Message Add(string text)
		{
			return this.Add(MessageType.Info, text);
		}

		public Message Add(string format, params string[] args)
		{
			return this.Add(MessageType.Info, string.Format(format, args));
		}
	}
}
