/*
 * Collects error and warning messages while a subclass imports content into a print document.
 * Reset clears the document and then calls the subclass's Import. Messages are never cleared here,
 * so they build up across repeated Reset calls.
 */
using System.Collections.Generic;
using System.ComponentModel;
using C1.FenleVel;

[EditorBrowsable(EditorBrowsableState.Never)]
internal abstract class ImporterBase
{
	#region internal

	/// <summary>
	/// Holds messages in the order they were added. Messages exposes this same list, so callers see
	/// later additions.
	/// </summary>
	private List<Message> m_Lines = new List<Message>();

	internal void AddMessage(MessageKind style, string line)
	{
		m_Lines.Add(new Message(style, line));
	}

	internal void AddMessageFormat(MessageKind style, string format, params object[] args)
	{
		AddMessage(style, string.Format(format, args));
	}

	#endregion

	#region internal Message class and enum

	public class Message
	{
		private string m_Text;
		private MessageKind m_Style;

		public Message(MessageKind style, string text)
		{
			m_Style = style;
			m_Text = text;
		}

		public string Text
		{
			get
			{
				return m_Text;
			}
		}

		public MessageKind Kind
		{
			get
			{
				return m_Style;
			}
		}
	}

	public enum MessageKind
	{
		Error = 0,
		Warning = 1
	}

	#endregion

	#region public

	protected abstract void Import();

	public C1.FenleVel.C1PrintDocument Document
	{
		get
		{
			return m_doc;
		}
		set
		{
			m_doc = value;
		}
	}

	public List<Message> Messages
	{
		get
		{
			return m_Lines;
		}
	}

	/// <summary>
	/// Document must be set first, because calling Clear on a null document throws a
	/// NullReferenceException.
	/// </summary>
	public void Reset()
	{
		m_doc.Clear();
		Import();
	}
	#endregion

	private C1.FenleVel.C1PrintDocument m_doc;

}
