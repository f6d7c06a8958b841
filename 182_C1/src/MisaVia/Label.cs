using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a label. A label is a tag that appears with specified text and color around
	/// an appointment. Users can search, filter the appointment and change the display appearance
	/// by the label. Labels are similar to Outlook categories.
	/// </summary>
	[Serializable]
	public class Label : BaseObject
	{
		#region ctors
		/// <summary>
		/// Creates a new instance of a <see cref="Label"/> class.
		/// </summary>
		/// <param name="key">An index of an object in a collection to which it belongs.</param>
		public Label(int key)
			: this()
		{
			// The key is the label's position in the collection it belongs to, not a unique id.
			SetIndex(key);
		}

		/// <summary>
		/// Creates a new instance of a <see cref="Label"/> class.
		/// </summary>
		/// <param name="key">A unique identifier of the object.</param>
		public Label(Guid key)
			: this()
		{
			SetId(key);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Label"/> class.
		/// </summary>
		public Label()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Label"/> class.
		/// </summary>
		/// <param name="text">A label text.</param>
		public Label(string text)
			: base(text)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Label"/> class.
		/// </summary>
		/// <param name="text">A label text.</param>
		/// <param name="menuCaption">A string shown in context menu.</param>
		public Label(string text, string menuCaption)
			: base(text, menuCaption)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="Label"/> class.
		/// </summary>
		/// <param name="color">A label color.</param>
		/// <param name="text">A label text.</param>
		/// <param name="menuCaption">A string shown in context menu.</param>
		public Label(Color color, string text, string menuCaption)
			: base(color, text, menuCaption)
		{ }

		/// <summary>
		/// Internal constructors with a fixed id let built-in labels keep the same identity across
		/// instances, so the collection can look them up by id again.
		/// </summary>
		internal Label(Guid id, Color color, string text, string menuCaption)
			: base(color, text, menuCaption)
		{
			SetId(id);
		}

		/// <summary>
		/// Text is used for the menu caption as well.
		/// </summary>
		internal Label(Guid id, Color color, string text)
			: base(color, text, text)
		{
			SetId(id);
		}
		#endregion

		#region .Net Serialization

		// used by .Net serialization:
		/// <summary>
		/// Deserializes the object.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected Label(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}
}
