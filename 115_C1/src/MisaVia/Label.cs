#region Using directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Drawing;

using C1.Win.MisaVia.Localization;

#endregion

namespace C1.MisaVia
{
	/// <summary>
	/// Represents the labels in a scheduler control.
	/// </summary>
	[Serializable]
	public class Label : BaseObject
	{
		// Constructor(s)
		/// <summary>
		/// Initializes a new instance of the Label class, using the key specified.
		/// </summary>
		/// <param name="key">The key for the label.</param>
		public Label(int key)
			: this()
		{
			SetIndex(key);
		}
		/// <summary>
		/// Initializes a new instance of the Label class, using the key specified.
		/// </summary>
		/// <param name="key">The key for the label.</param>
		public Label(Guid key)
			: this()
		{
			SetId(key);
		}
		/// <summary>
		/// Initializes a new instance of the Label class.
		/// </summary>
		public Label()
			: base() { }
		/// <summary>
		/// Initializes a new instance of the Label class, using the text specified.
		/// </summary>
		/// <param name="text">The text for the label.</param>
		public Label(String text)
			: base(text) { }
		/// <summary>
		/// Initializes a new instance of the Label class, using the text and menu caption specified.
		/// </summary>
		/// <param name="text">The text for the label.</param>
		/// <param name="menuCaption">The menu caption for the label.</param>
		public Label(String text, String menuCaption)
			: base(text, menuCaption) { }
		/// <summary>
		/// Initializes a new instance of the Label class,
		/// using the color, text, and menu caption specified.
		/// </summary>
		/// <param name="color">The label color.</param>
		/// <param name="text">The text for the label.</param>
		/// <param name="menuCaption">The menu caption for the label.</param>
		public Label(Color color, String text, String menuCaption)
			: base(color, text, menuCaption) { }
		internal Label(Guid id, Color color, String text, String menuCaption)
			: base(color, text, menuCaption)
		{
			SetId(id);
		}
		internal Label(Guid id, Color color, String text)
			: base(color, text, text)
		{
			SetId(id);
		}

		#region ** ISerializable interface implementation
		/// <summary>
		/// Desrializes an instance of the Label class.
		/// </summary>
		/// <param name="info">The place where the properties are stored.</param>
		/// <param name="context">The source and destination of serialization.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		protected Label(SerializationInfo info, StreamingContext context)
			: base(info, context) { }
		#endregion
	}
}
