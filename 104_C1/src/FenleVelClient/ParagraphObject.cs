using System.ComponentModel;
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.Scripting;

namespace C1.FenleVelClient
{
	/// <summary>
	/// The base class for <see cref="ParagraphText"/> and <see cref="ParagraphImage"/>.
	/// </summary>
	[DoNotObfuscate]
	[C1ClassSerializationAttribute(true)]
	abstract internal class ParagraphObject : IStyleOwner, ICloneable, IOwnedCollectionItem, IDocumentLocation, IC1NativeSerializable
	{
		[C1ParentReferenceAttribute]
		ParagraphObjectCollection m_owner;
		[XmlElement("Hyperlink")]
		C1Hyperlink m_hyperlink;
		[XmlElement("Style")]
		[C1ReferenceDestAttribute]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		Style m_style;
		[XmlElement("UserData")]
        [C1.FenleVelClient.Serialization.C1TypeSerialization(C1TypeSerializationEnum.Default)]
		[C1.FenleVelClient.Serialization.C1CheckSerializable]
		[C1.FenleVelClient.Serialization.C1IgnoreDeserializeError]
		object m_userData;

		public ParagraphObject() {}

		#region Native serialization support


		/// <summary>
		/// Property ids of this base class start at 1. Derived classes start their own ids at 1001,
		/// so base and derived ids never collide while fewer than 1000 base ids are used.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		//prop ids:
		const int c_pidHyperlink				= c_pidFirst + 0;
		const int c_pidStyle					= c_pidFirst + 1;
		const int c_pidUserData					= c_pidFirst + 2;
		/// <summary>
		/// One past the last base id; the range 1..3 is in use here.
		/// </summary>
		const int c_pidLast						= c_pidFirst + 3;

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteObjectPropIfNotNull(c_pidHyperlink, m_hyperlink);
			// An empty style is skipped, so on read m_style stays null and Style recreates it
			// lazily when first needed.
			writer.WriteStylePropIfNotEmpty(c_pidStyle, m_style);
			writer.WriteObjectPropIfNotNull(c_pidUserData, m_userData);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// The parent comes from the serializer context rather than the stream, so the owner
			// link is restored before any property is read and is never written out.
			m_owner = (ParagraphObjectCollection) reader.Serializer.ParentObject;
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidHyperlink:
					// The current hyperlink is passed in as the existing instance, so the reader
					// may fill it rather than allocate a new one; the expected type keeps the
					// result castable.
					m_hyperlink = (C1Hyperlink)reader.ReadObject(m_hyperlink, null, typeof(C1Hyperlink)); break;
				case c_pidStyle:
					m_style = reader.ReadStyle(m_style); break;
				case c_pidUserData:
					// User data is read with no existing instance and no expected type, so its
					// type comes only from what was written to the stream.
					m_userData = reader.ReadObject(null, null, null); break;
			}
		}

		[DoNotObfuscate]
		protected bool ShouldSerializeStyle()
		{
			// Returns false without creating a style, so merely checking whether to serialize
			// never allocates one.
			return m_style != null && m_style.ShouldSerialize();
		}

		internal virtual void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{
			if (m_style != null)
				fonts.AddStyle(m_style);
		}

		#endregion



		#region OwnedCollectionItem members


		internal ParagraphObjectCollection OwnerInt
		{
			get { return m_owner; }
			set { m_owner = value; }
		}

		/// <summary>
		/// Copies the data from another <see cref="ParagraphObject"/>.
		/// </summary>
		/// <param name="source">The source <see cref="ParagraphObject"/>.</param>
		/// <remarks>Note: If the <paramref name="source"/> doesn't have a value of <see cref="Style"/>
		/// property then the <see cref="Style"/> of this object will equal to <b>null</b>.</remarks>
		public virtual void AssignFrom(ParagraphObject source)
		{
			if (source.Hyperlink != null)
				m_hyperlink = source.Hyperlink.Clone();
			else
				m_hyperlink = null;
			// Checks the raw field, not the Style property, because reading Style on the source
			// would create an empty inline style there as a side effect. When the source has no
			// style, this object's style is dropped entirely instead of being reset.
			if (source.m_style != null) // optimization providing that the Style property is accurately initialized
				Style.AssignNonInheritedFrom(source.Style);
			else
				m_style = null;
		}

		/// <summary>
		/// Returns a deep copy of this <see cref="ParagraphObject"/>.
		/// </summary>
		/// <returns>A deep copy of this <see cref="ParagraphObject"/>.</returns>
		public ParagraphObject Clone()
		{
			// CreateSame returns a blank instance of the same concrete type; AssignFrom then
			// copies the shared and type-specific data, so each subclass must override both for
			// Clone to be a true copy.
			ParagraphObject newPO = CreateSame();
			newPO.AssignFrom(this);
			return newPO;
		}

		/// <summary>
		/// Gets/sets the hyperlink.
		/// </summary>
		public C1Hyperlink Hyperlink
		{
			get { return m_hyperlink; }
			set { m_hyperlink = value; }
		}
		/// <summary>
		/// Gets the <see cref="Style"/> object owned by this instance.
		/// </summary>
		public Style Style
		{
			get 
			{
				// The inline style is created lazily on first access; HasStyle reports whether
				// that has happened yet.
				if (m_style == null)
					m_style = Style.CreateInlineStyle(this);
				return m_style;
			}
		}

		/// <summary>
		/// Gets a <see cref="ParagraphObjectCollection"/> associated with this instance.
		/// </summary>
		public ParagraphObjectCollection Owner
		{
			get { return m_owner; }
		}
		/// <summary>
		/// Gets the <see cref="RenderParagraph"/> object associated with this instance.
		/// </summary>
		public RenderParagraph RenderParagraph
		{
			get { return m_owner == null ? null : (RenderParagraph)m_owner.RenderParagraph; }
		}
		/// <summary>
		/// Gets the <see cref="C1PrintDocument"/> object associated with this instance.
		/// </summary>
		public C1PrintDocument Document
		{
			get { return RenderParagraph == null ? null : RenderParagraph.Document; }
		}
		/// <summary>
		/// Gets a zero-based index of this object in the <see cref="ParagraphObjectCollection"/> object that contains it.
		/// </summary>
		public int IndexInOwner
		{
			get 
			{
				// Returns -1 when the object belongs to no collection.
				return m_owner == null ? -1 : m_owner.IndexOf(this);
			}
		}

		/// <summary>
		/// Gets a zero-based character index in containing text of this paragraph.
		/// </summary>
		public int PositionInText 
		{
			get 
			{
				// Returns -1 when there is no owner, the same as IndexInOwner.
				if (Owner == null)
					return -1;
				int position = 0;
				// Sums the lengths of all objects before this one. Example: text "Hello" (5), an
				// image (1), then this object gives 6. The scan is linear in the number of
				// preceding objects.
				foreach (object po in Owner)
				{
					// Reference comparison so that a type overriding equality cannot end the scan
					// early.
					if ((object)po == (object)this)
						break;
					position += ((ParagraphObject)po).TextLength;
				}
				return position;
			}
		}
		/// <summary>
		/// Gets a number of characters in this object.
		/// </summary>
		public int TextLength
		{
			get { return GetLength(); }
		}
		/// <summary>
		/// Gets/sets object that can contain any custom data.
		/// </summary>
		public object UserData
		{
			get { return m_userData; }
			set { m_userData = value; }
		}

		/// <summary>
		/// A paragraph object supplies no property values of its own; all three lookups return null
		/// so values resolve through the style and the ambient parent.
		/// </summary>
		object IStyleOwner.GetProp(int propKey, IScriptContext context)
		{
			return null;
		}

		object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
		{
			return null;
		}

		object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
		{
			return null;
		}

		IStyleOwner IStyleOwner.AmbientParent
		{
			get 
			{ 
				// The ambient parent is the containing paragraph, so inherited style values come
				// from it; with no owner there is no parent.
				if (RenderParagraph != null)
                    return (IStyleOwner)RenderParagraph;
				else
					return null;
			}
		}

		bool IStyleOwner.HasStyle
		{
			get 
			{ 
				return m_style != null;
			}
		}

		Style IStyleOwner.Style
		{
			get 
			{ 
				return Style;
			}
		}
		
		Dictionary IStyleOwner.Dictionary
		{
			get
			{
				// Assumes the object sits in a paragraph; with no owner RenderParagraph is null
				// and this cast-and-access throws.
				return ((IStyleOwner)RenderParagraph).Dictionary;
			}
		}

		#endregion


		/// <summary>
		/// Number of characters this object occupies in the paragraph text; PositionInText depends
		/// on it.
		/// </summary>
		protected abstract int GetLength();

		#region ICloneable, IOwnedCollectionItem

		object ICloneable.Clone()
		{
			return Clone();
		}

		object IOwnedCollectionItem.Owner
		{
			get { return m_owner; }
			// The cast throws if the collection tries to set an owner that is not a
			// ParagraphObjectCollection.
			set { m_owner = (ParagraphObjectCollection)value; }
		}

		protected abstract ParagraphObject CreateSame();

		#endregion

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

	}

	/// <summary>
	/// The <see cref="ParagraphObject"/> object that represents a text.
	/// </summary>
	[DoNotObfuscate]
	internal class ParagraphText : ParagraphObject
	{
		[XmlAttribute("Text")]
		string m_text;

		#region Native serialization support
		
		/// <summary>
		/// Derived ids start at 1001 so they never overlap the base range starting at 1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		//prop ids:
		const int c_pidText				= c_pidFirst + 0;

		internal override void NS_Serialize(C1WriterBase writer)	
		{
			base.NS_Serialize(writer);
			// A null or empty text is not written, so after reading, m_text stays null and Text
			// returns an empty string.
			writer.WriteStringPropIfNotEmpty(c_pidText, m_text);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidText:
					m_text = reader.ReadString(); break;
				// Ids not handled here fall through to the base so hyperlink, style and user data
				// are still read.
				default:
					base.NS_DeserializeProp(reader); break;
			}
		}

		#endregion


		public ParagraphText() {}

		/// <summary>
		/// Initializes a new instance with the text and style to display.
		/// </summary>
		/// <param name="text">A string to display.</param>
		/// <param name="style">A <see cref="Style"/> object defining visual characteristics of a displaying text.</param>
		public ParagraphText(string text, Style style) : this(text)
		{
			// Copies only the non-inherited settings of the given style into this object's own
			// inline style; the passed style is not kept as a reference.
			if (style != null)
				Style.AssignNonInheritedFrom(style);
		}

		/// <summary>
		/// Initializes a new instance with the specified text.
		/// </summary>
		/// <param name="text">A string to display.</param>
		public ParagraphText(string text) : this() 
		{
			m_text = text;
		}
		
		/// <summary>
		/// Initializes a new instance with the text and font to display.
		/// </summary>
		/// <param name="text">A string to display.</param>
		/// <param name="font">A <see cref="Font"/> object used to draw a displaying text.</param>
		public ParagraphText(string text, Font font) : this(text)
		{
			// Reading Style creates the inline style, so every constructor that sets a font, color
			// or position always ends up with a style.
			Style.Font = font;
		}
	
		/// <summary>
		/// Initializes a new instance with the text and color to display.
		/// </summary>
		/// <param name="text">A string to display.</param>
		/// <param name="textColor">A <see cref="Color"/> object that specifies a color of a displaying text.</param>
		public ParagraphText(string text, Color textColor) : this(text)
		{
			Style.TextColor = textColor;
		}
	
		/// <summary>
		/// Initializes a new instance with the text and position to display.
		/// </summary>
		/// <param name="text">A string to display.</param>
		/// <param name="textPosition">Indicates the position of a displaying text relative to the baseline.</param>
		public ParagraphText(string text, TextPositionEnum textPosition) : this(text)
		{
			Style.TextPosition = textPosition;
		}
	
		/// <summary>
		/// Initializes a new instance with the text, font and color to display.
		/// </summary>
		/// <param name="text">A string to display.</param>
		/// <param name="font">A <see cref="Font"/> object used to draw a displaying text.</param>
		/// <param name="textColor">A <see cref="Color"/> object that specifies a color of a displaying text.</param>
		public ParagraphText(string text, Font font, Color textColor) : this(text)
		{
			Style.Font = font;
			Style.TextColor = textColor;
		}
	
		/// <summary>
		/// Initializes a new instance with the text, font and position to display.
		/// </summary>
		/// <param name="text">A string to display.</param>
		/// <param name="font">A <see cref="Font"/> object used to draw a displaying text.</param>
		/// <param name="textPosition">Indicates the position of a displaying text relative to the baseline.</param>
		public ParagraphText(string text, Font font, TextPositionEnum textPosition) : this(text)
		{
			Style.Font = font;
			Style.TextPosition = textPosition;
		}
	
		/// <summary>
		/// Initializes a new instance with the text, color and position to display.
		/// </summary>
		/// <param name="text">A string to display.</param>
		/// <param name="textColor">A <see cref="Color"/> object that specifies a color of a displaying text.</param>
		/// <param name="textPosition">Indicates the position of a displaying text relative to the baseline.</param>
		public ParagraphText(string text, Color textColor, TextPositionEnum textPosition) : this(text)
		{
			Style.TextColor = textColor;
			Style.TextPosition = textPosition;
		}
	
		/// <summary>
		/// Initializes a new instance with the text, font, color and position to display.
		/// </summary>
		/// <param name="text">A string to display.</param>
		/// <param name="font">A <see cref="Font"/> object used to draw a displaying text.</param>
		/// <param name="textColor">A <see cref="Color"/> object that specifies a color of a displaying text.</param>
		/// <param name="textPosition">Indicates the position of a displaying text relative to the baseline.</param>
		public ParagraphText(string text, Font font, Color textColor, TextPositionEnum textPosition) : this(text)
		{
			Style.Font = font;
			Style.TextColor = textColor;
			Style.TextPosition = textPosition;
		}
	
		/// <summary>
		/// Creates a new instance of <see cref="ParagraphText"/> object that is the same 
		/// (except which the <see cref="Text"/> property is equal to <b>null</b>) as 
		/// this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		protected override ParagraphObject CreateSame()
		{
			return new ParagraphText();
		}

		/// <summary>
		/// Gets an amount of characters in text of a paragraph.
		/// </summary>
		protected override int GetLength()
		{
			// A null text counts as zero characters.
			return m_text == null ? 0 : m_text.Length;
		}

		/// <summary>
		/// Copies the data from another <see cref="ParagraphObject"/>.
		/// </summary>
		/// <param name="source">The source <see cref="ParagraphObject"/>.</param>
		/// <remarks>Note: If the <paramref name="source"/> doesn't have a value of <see cref="Style"/> 
		/// property then the <see cref="Style"/> of this object will equal to <b>null</b>.</remarks>
		public override void AssignFrom(ParagraphObject source)
		{
			base.AssignFrom(source);
			ParagraphText pt = source as ParagraphText;
			// Text is copied only when the source is also a ParagraphText; from another kind the
			// text is left unchanged.
			if (pt != null)
			{
				m_text = pt.m_text;
			}
		}

		/// <summary>
		/// Gets/sets the text of this object.
		/// </summary>
		public string Text
		{
			// Never returns null, while the field itself may be null.
			get { return m_text == null ? string.Empty : m_text; }
			set { m_text = value; }
		}
	}

	/// <summary>
	/// The <see cref="ParagraphObject"/> object that represents an image.
	/// </summary>
	[DoNotObfuscate]
	internal class ParagraphImage : ParagraphObject, IDictionaryItemLinkOwner
	{
		[XmlElement("Image")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		DictionaryImageLink m_image;

		#region Native serialization support

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		//prop ids:
		const int c_pidImage			= c_pidFirst + 0;

		internal override void NS_Serialize(C1WriterBase writer)	
		{
			base.NS_Serialize(writer);
			writer.WriteObjectPropIfNotNull(c_pidImage, m_image);
		} 

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidImage:
					// The result is not assigned: the link created in the constructor is filled in
					// place, so m_image stays the same instance and keeps this object as its
					// owner.
					reader.ReadObject(m_image, null, null); break;
				default:
					base.NS_DeserializeProp(reader); break;
			}
		}

		#endregion


		public ParagraphImage() 
		{
			// The image link is created once here with this object as owner and then only filled
			// in; serialization and copying rely on it never being null.
			m_image = new DictionaryImageLink(this);
		}
		
		/// <summary>
		/// Initializes a new instance with the image and style to display.
		/// </summary>
		/// <param name="image">A <see cref="Image"/> object to display.</param>
		/// <param name="style">A <see cref="Style"/> object defining visual characteristics of a displaying text.</param>
		public ParagraphImage(Image image, Style style) : this (image)
		{
			if (style != null)
				Style.AssignNonInheritedFrom(style);
		}

		/// <summary>
		/// Initializes a new instance with the specified image.
		/// </summary>
		/// <param name="image">A <see cref="Image"/> object to display.</param>
		public ParagraphImage(Image image) : this() 
		{
			m_image.Image = image;
		}

		/// <summary>
		/// Initializes a new instance with the specified image name.
		/// </summary>
		/// <param name="imageName">A string with an image name to display.</param>
		public ParagraphImage(string imageName) : this() 
		{
			m_image.ItemName = imageName;
		}

		/// <summary>
		/// Creates a new instance of <see cref="ParagraphImage"/> object that is the same 
		/// (except which the <see cref="Image"/> property is equal to <b>null</b>) as 
		/// this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		protected override ParagraphObject CreateSame()
		{
			return new ParagraphImage();
		}

		/// <summary>
		/// Gets an amount of characters in text of a paragraph.
		/// </summary>
		protected override int GetLength()
		{
			// An image always occupies exactly one character position in the paragraph text.
			return 1;
		}

		/// <summary>
		/// Copies the data from another <see cref="ParagraphObject"/>.
		/// </summary>
		/// <param name="source">The source <see cref="ParagraphObject"/>.</param>
		/// <remarks>Note: If the <paramref name="source"/> doesn't have a value of <see cref="Style"/> 
		/// property then the <see cref="Style"/> of this object will equal to <b>null</b>.</remarks>
		public override void AssignFrom(ParagraphObject source)
		{
			base.AssignFrom(source);
			ParagraphImage pi = source as ParagraphImage;
			if (pi != null)
			{
				// Copies into the existing link rather than replacing it, so the link keeps this
				// object as its owner.
				m_image.AssignFrom(pi.m_image);
			}
		}

		/// <summary>
		/// Gets/sets the object of <see cref="Image"/> being displayed.
		/// </summary>
		public Image Image
		{
			get { return m_image.Image; }
			set { m_image.Image = value; }
		}
	
		/// <summary>
		/// Gets/sets the name of the image being displayed.
		/// </summary>
		public string ImageName
		{
			get { return m_image.ItemName; }
			set { m_image.ItemName = value; }
		}

		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			get 
			{ 
				// Without a document there is no dictionary, so a named image cannot be resolved
				// until the object is placed in a document.
				return Document == null ? null : Document.Dictionary; 
			}
		}
	}

	/// <summary>
	/// The strongly typed collection of <see cref="ParagraphObject"/> objects.
	/// </summary>
	[DoNotObfuscate]
	internal class ParagraphObjectCollection : OwnedCollection
	{
		internal ParagraphObjectCollection() {}
		internal ParagraphObjectCollection(ICollectionOwner owner) : base(owner){}
		
		protected internal override Type GetItemType()
		{
			return typeof (ParagraphObject);
		}

		/// <summary>
		/// Adds a specified <see cref="ParagraphObject"/> object to this collection.
		/// </summary>
		/// <param name="po">A <see cref="ParagraphObject"/> object to add.</param>
		/// <returns>Zero-based index of added paragraph object.</returns>
		public int Add(ParagraphObject po) 
		{ 
			return AddInt(po);
		}

		/// <summary>
		/// Removes a specified <see cref="ParagraphObject"/> object from this collection.
		/// </summary>
		/// <param name="po">A <see cref="ParagraphObject"/> object to remove.</param>
		public void Remove(ParagraphObject po) 
		{ 
			RemoveInt(po);
		}

		/// <summary>
		/// Adds a text to the collection.
		/// </summary>
		/// <param name="text">A string to add.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddText(string text)
		{
			ParagraphText pt = new ParagraphText(text);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a text defined by <see cref="Style"/> to the collection.
		/// </summary>
		/// <param name="text">A string to add.</param>
		/// <param name="style">A <see cref="Style"/> object defining visual characteristics of a displaying text.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddText(string text, Style style)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Style.AssignNonInheritedFrom(style);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a text defined by color to the collection.
		/// </summary>
		/// <param name="text">A string to add.</param>
		/// <param name="font">A <see cref="Font"/> object used to draw a displaying text.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddText(string text, Font font)
		{
			ParagraphText pt = new ParagraphText(text, font);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a text defined by color to the collection.
		/// </summary>
		/// <param name="text">A string to add.</param>
		/// <param name="textColor">A <see cref="Color"/> object that specifies a color of a displaying text.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddText(string text, Color textColor)
		{
			ParagraphText pt = new ParagraphText(text, textColor);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a text defined by position to the collection.
		/// </summary>
		/// <param name="text">A string to add.</param>
		/// <param name="textPosition">Indicates the position of a displaying text relative to the baseline.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddText(string text, TextPositionEnum textPosition)
		{
			ParagraphText pt = new ParagraphText(text, textPosition);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a text defined by font and color to the collection.
		/// </summary>
		/// <param name="text">A string to add.</param>
		/// <param name="font">A <see cref="Font"/> object used to draw a displaying text.</param>
		/// <param name="textColor">A <see cref="Color"/> object that specifies a color of a displaying text.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddText(string text, Font font, Color textColor)
		{
			ParagraphText pt = new ParagraphText(text, font, textColor);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a text defined by font and position to the collection.
		/// </summary>
		/// <param name="text">A string to add.</param>
		/// <param name="font">A <see cref="Font"/> object used to draw a displaying text.</param>
		/// <param name="textPosition">Indicates the position of a displaying text relative to the baseline.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddText(string text, Font font, TextPositionEnum textPosition)
		{
			ParagraphText pt = new ParagraphText(text, font, textPosition);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a text defined by color and position to the collection.
		/// </summary>
		/// <param name="text">A string to add.</param>
		/// <param name="textColor">A <see cref="Color"/> object that specifies a color of a displaying text.</param>
		/// <param name="textPosition">Indicates the position of a displaying text relative to the baseline.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddText(string text, Color textColor, TextPositionEnum textPosition)
		{
			ParagraphText pt = new ParagraphText(text, textColor, textPosition);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a text defined by font, color and position to the collection.
		/// </summary>
		/// <param name="text">A string to add.</param>
		/// <param name="font">A <see cref="Font"/> object used to draw a displaying text.</param>
		/// <param name="textColor">A <see cref="Color"/> object that specifies a color of a displaying text.</param>
		/// <param name="textPosition">Indicates the position of a displaying text relative to the baseline.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddText(string text, Font font, Color textColor, TextPositionEnum textPosition)
		{
			ParagraphText pt = new ParagraphText(text, font, textColor, textPosition);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a hyperlink defined by text to the collection.
		/// </summary>
		/// <param name="text">A <b>string</b> or a <b>Bitmap</b> containing text or image respectively that is hyperlink.</param>
		/// <param name="anchorName">A string that specifies a base location for scrolling document.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		/// <remarks>The hyperlink navigates to the place in the <see cref="C1PrintDocument"/> 
		/// marked by the anchor name. If there are more then one anchors with the specified name in 
		/// the document the navigation is applied to the first of them.</remarks>
		public ParagraphText AddHyperlink(string text, string anchorName)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(anchorName);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a hyperlink defined by text and style to the collection.
		/// </summary>
		/// <param name="text">A <b>string</b> or a <b>Bitmap</b> containing text or image respectively that is hyperlink.</param>
		/// <param name="anchorName">A string that specifies a base location for scrolling document.</param>
		/// <param name="style">A <see cref="Style"/> object defining visual characteristics of a displaying text.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		/// <remarks>The hyperlink navigates to the place in the <see cref="C1PrintDocument"/> 
		/// marked by the anchor name. If there are more then one anchors with the specified name in 
		/// the document the navigation is applied to the first of them.</remarks>
		public ParagraphText AddHyperlink(string text, string anchorName, Style style)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(anchorName);
			if (style != null)
				pt.Style.AssignNonInheritedFrom(style);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a hyperlink defined by target to the collection.
		/// </summary>
		/// <param name="text">A <b>string</b> or a <b>Bitmap</b> containing text or image respectively that is hyperlink.</param>
		/// <param name="target">A <see cref="C1LinkTarget"/> object that specifies an object that is being navigated to.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddHyperlink(string text, C1LinkTarget target)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(target);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a hyperlink defined by text, target and style to the collection.
		/// </summary>
		/// <param name="text">A <b>string</b> or a <b>Bitmap</b> containing text or image respectively that is hyperlink.</param>
		/// <param name="target">A <see cref="C1LinkTarget"/> object that specifies an object that is being navigated to.</param>
		/// <param name="style">A <see cref="Style"/> object defining visual characteristics of a displaying text.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddHyperlink(string text, C1LinkTarget target, Style style)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(target);
			if (style != null)
				pt.Style.AssignNonInheritedFrom(style);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a hyperlink defined by text and started navigation from a <see cref="RenderObject"/> to the collection.
		/// </summary>
		/// <param name="text">A <b>string</b> or a <b>Bitmap</b> containing text or image respectively that is hyperlink.</param>
		/// <param name="renderObject">A <see cref="RenderObject"/> to scroll to when the hyperlink is activated.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddHyperlink(string text, RenderObject renderObject)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(renderObject);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a hyperlink defined by text and started navigation from a <see cref="ParagraphObject"/> to the collection.
		/// </summary>
		/// <param name="text">A <b>string</b> or a <b>Bitmap</b> containing text or image respectively that is hyperlink.</param>
		/// <param name="paragraphObject">A <see cref="ParagraphObject"/> to scroll to when the hyperlink is activated.</param>
		/// <returns>A <see cref="ParagraphText"/> object with added text.</returns>
		public ParagraphText AddHyperlink(string text, ParagraphObject paragraphObject)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(paragraphObject);
			Add(pt);
			return pt;
		}

		/// <summary>
		/// Adds a hyperlink defined by image to the collection.
		/// </summary>
		/// <param name="image">A <see cref="Image"/> object to add.</param>
		/// <param name="anchorName">A string that specifies a base location for scrolling document.</param>
		/// <returns>A <see cref="ParagraphImage"/> object with added image.</returns>
		/// <remarks>The hyperlink navigates to the place in the <see cref="C1PrintDocument"/> 
		/// marked by the anchor name. If there are more then one anchors with the specified name in 
		/// the document the navigation is applied to the first of them.</remarks>
		public ParagraphImage AddHyperlink(Image image, string anchorName)
		{
			ParagraphImage pi = new ParagraphImage(image);
			pi.Hyperlink = new C1Hyperlink(anchorName);
			Add(pi);
			return pi;
		}

		/// <summary>
		/// Adds a hyperlink defined by image and target to the collection.
		/// </summary>
		/// <param name="image">A <see cref="Image"/> object to add.</param>
		/// <param name="target">A <see cref="C1LinkTarget"/> object that specifies an object that is being navigated to.</param>
		/// <returns>A <see cref="ParagraphImage"/> object with added image.</returns>
		public ParagraphImage AddHyperlink(Image image, C1LinkTarget target)
		{
			ParagraphImage pi = new ParagraphImage(image);
			pi.Hyperlink = new C1Hyperlink(target);
			Add(pi);
			return pi;
		}

		/// <summary>
		/// Adds a hyperlink defined by image and started navigation from a <see cref="RenderObject"/> to the collection.
		/// </summary>
		/// <param name="image">A <see cref="Image"/> object to add.</param>
		/// <param name="renderObject">A <see cref="RenderObject"/> to scroll to when the hyperlink is activated.</param>
		/// <returns>A <see cref="ParagraphImage"/> object with added image.</returns>
		public ParagraphImage AddHyperlink(Image image, RenderObject renderObject)
		{
			ParagraphImage pi = new ParagraphImage(image);
			pi.Hyperlink = new C1Hyperlink(renderObject);
			Add(pi);
			return pi;
		}

		/// <summary>
		/// Adds a hyperlink defined by image and started navigation from a <see cref="ParagraphObject"/> to the collection.
		/// </summary>
		/// <param name="image">A <see cref="Image"/> object to add.</param>
		/// <param name="paragraphObject">A <see cref="ParagraphObject"/> to scroll to when the hyperlink is activated.</param>
		/// <returns>A <see cref="ParagraphImage"/> object with added image.</returns>
		public ParagraphImage AddHyperlink(Image image, ParagraphObject paragraphObject)
		{
			ParagraphImage pi = new ParagraphImage(image);
			pi.Hyperlink = new C1Hyperlink(paragraphObject);
			Add(pi);
			return pi;
		}

		/// <summary>
		/// Adds an image to the collection.
		/// </summary>
		/// <param name="image">A <see cref="Image"/> object to add.</param>
		/// <returns>A <see cref="ParagraphImage"/> object with added image.</returns>
		public ParagraphImage AddImage(Image image)
		{
			ParagraphImage pi = new ParagraphImage(image);
			Add(pi);
			return pi;
		}

		/// <summary>
		/// Adds an image to the collection.
		/// </summary>
		/// <param name="imageName">A string with an image name to add.</param>
		/// <returns>A <see cref="ParagraphImage"/> object with added image.</returns>
		public ParagraphImage AddImage(string imageName)
		{
			ParagraphImage pi = new ParagraphImage(imageName);
			Add(pi);
			return pi;
		}

		/// <summary>
		/// Adds an image defined by <see cref="Style"/> to the collection.
		/// </summary>
		/// <param name="image">A <see cref="Image"/> object to add.</param>
		/// <param name="style">A <see cref="Style"/> object defining visual characteristics of a displaying text.</param>
		/// <returns>A <see cref="ParagraphImage"/> object with added image.</returns>
		public ParagraphImage AddImage(Image image, Style style)
		{
			ParagraphImage pi = new ParagraphImage(image, style);
			Add(pi);
			return pi;
		}

		/// <summary>
		/// Gets the parent <see cref="RenderParagraph"/> of this collection.
		/// </summary>
		public RenderParagraph RenderParagraph
		{
			get { return (RenderParagraph)Owner; }
		}
		/// <summary>
		/// Gets or sets an element at specified index.
		/// </summary>
		public ParagraphObject this[int index]
		{
			get { return (ParagraphObject)InnerList[index]; }
			// Writes through List, so the checks and set hooks run and the owner is updated.
			set { List[index] = value; }
		}

	}

	/// <summary>
	/// Renders string with formatting. Text must be correctly marked with RTF tags. 
	/// Use rich text editor <b>RichTextBox</b> for editing text in your application (at design or run time).
	/// </summary>
	[DoNotObfuscate]
	internal class RenderRichText : RenderObject
	{	
		string m_rtf;
		[XmlAttribute("DetectUrls"), DefaultValue(false)]
		bool m_detectUrls;

		#region Native serialization support

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		//prop ids:
		const int c_pidRtf			= c_pidFirst + 0;
		const int c_pidDetectUrls	= c_pidFirst + 1;

		internal override void NS_Serialize(C1WriterBase writer)	
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidRtf, m_rtf);
			// Written unconditionally, so a false value is also stored.
			writer.WriteBoolProp(c_pidDetectUrls, m_detectUrls);
		} 

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidRtf:
					m_rtf = reader.ReadString(); break;
				case c_pidDetectUrls:
					m_detectUrls = reader.ReadBool(); break;
				default:
					base.NS_DeserializeProp(reader); break;
			}
		}

		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class.
		/// </summary>
		public RenderRichText() : this((C1PrintDocument)null)
		{

		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class
		/// optionally associating it with text and style to display. 
		/// </summary>
		/// <param name="rtf">RTF markup of text to display.</param>
		/// <param name="style"><see cref="Style"/> object defining visual characteristics of a displaying text.</param>
		public RenderRichText(string rtf, Style style) : this((C1PrintDocument)null, rtf, style)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class
		/// optionally associating it with text to display. 
		/// </summary>
		/// <param name="rtf">RTF markup of text to display.</param>
		public RenderRichText(string rtf) : this((C1PrintDocument)null, rtf)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class
		/// associating it with specified document object. 
		/// </summary>
		/// <param name="document">A <see cref="C1PrintDocument"/> object associated with this instance.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRichText(C1PrintDocument document) : base(document)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class
		/// associating it with specified document object and optionally with text and style to display. 
		/// </summary>
		/// <param name="document">A <see cref="C1PrintDocument"/> object associated with this instance.</param>
		/// <param name="rtf">RTF markup of text to display.</param>
		/// <param name="style"><see cref="Style"/> object defining visual characteristics of a displaying text.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRichText(C1PrintDocument document, string rtf, Style style) : this (document)
		{
			Rtf = rtf;
			if (style != null)
				Style.AssignNonInheritedFrom(style);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class
		/// associating it with specified document object and optionally with 
		/// text to display.
		/// </summary>
		/// <param name="document">A <see cref="C1PrintDocument"/> object associated with this instance.</param>
		/// <param name="rtf">RTF markup of text to display.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRichText(C1PrintDocument document, string rtf) : this (document, rtf, null)
		{
		}

		[XmlElement("Rtf")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private string SerializeRtf
		{
			get { return m_rtf; }
			set { m_rtf = value; }
		}

		/// <summary>
		/// Creates a new instance of RenderRichText object that is the same 
		/// (except which the <see cref="RenderRichText.Rtf"/> property is equal to <b>null</b>) as 
		/// this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		protected override RenderObject CreateSame()
		{
			// The copy keeps the same document but starts with no RTF text; AssignFrom fills it.
			return new RenderRichText(Document);
		}
		protected override int GetDefaultFlags()
		{
			// Adds bit 1 to the base default flags.
			return base.GetDefaultFlags() | 1;
		}
		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}
		protected override Unit GetDefaultWidth()
		{
			// Defaults to the parent's width because automatic width is rejected in SetWidth.
			return new Unit(LengthRef.Predefined.ParentWidth);
		}

		// specific error message for MS rich edit control
		protected override void SetWidth(Unit value)
		{
			// Automatic width is refused with an exception because the rich edit control cannot
			// measure it.
			if (value.IsAuto)
				throw new Exception("MS RichEdit control doesn't give an ability to support AutoWidth.");
			base.SetWidth(value);
		}

		#region AssignFrom
		/// <summary>
		/// Copies the data from another RenderObject.
		/// </summary>
		/// <param name="source">The source object.</param>
		/// <param name="assignDataBinding">If this parameter is <b>true</b> then a data binding of the source object will be assigned to this instance. 
		/// Otherwise a property <see cref="RenderObject.DataBinding"/> of this instance will be set to <b>null</b>.</param>
		/// <param name="assignChildren">If this parameter is <b>true</b> then a child objects of the source object will be assigned to this instance. 
		/// Otherwise an <see cref="RenderObject.Children"/> collection of this instance will be set clear.</param>
		/// <param name="assignHyperlink">If this parameter is <b>true</b> then a <see cref="RenderObject.Hyperlink"/> of the source object will be assigned to this instance. 
		/// Otherwise a <see cref="RenderObject.Hyperlink"/> of this instance will be set to <b>null</b>.</param>
		/// <param name="assignName">If this parameter is <b>true</b> then a <see cref="RenderObject.Name"/> of the source object will be assigned to this instance. 
		/// Otherwise a <see cref="RenderObject.Name"/> of this instance will be set to <b>null</b>.</param>
		/// <param name="assignStyle">If this parameter is <b>true</b> then a <see cref="RenderObject.Style"/> of the source object will be assigned to this instance. 
		/// Otherwise a <see cref="RenderObject.Style"/> of this instance will be freed.</param>
		/// <remarks>Note: The <paramref name="assignStyle"/> property should be set to the same value as <b>assignChildren</b> 
		/// if <b>assignChildren</b> is <b>false</b>.</remarks>
		public override void AssignFrom(
			RenderObject source, 
			bool assignDataBinding, 
			bool assignChildren, 
			bool assignAnchors, 
			bool assignHyperlink, 
			bool assignName, 
			bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderRichText rt = source as RenderRichText;
			if (rt != null)
			{
				// The raw field is copied, so a null RTF stays null rather than becoming an empty
				// string.
				m_rtf = rt.m_rtf;
				m_detectUrls = rt.m_detectUrls;
			}
		}
		#endregion

		/// <summary>
		/// Loads text using RichTextBoxStreamType.RichText stream type, so it 
		/// loads RTF content.
		/// </summary>
		public void Load(string fileName)
		{
			Load(fileName, RichTextBoxStreamType.RichText);
		}
		/// <summary>
		/// Loads text of specified <see cref="System.Windows.Forms.RichTextBoxStreamType" /> 
		/// from a file pointed by fileName parameter.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="streamType"></param>
		public void Load(string fileName, RichTextBoxStreamType streamType) 
		{
			// Opens read-only with shared read access so the file can be loaded while other
			// readers have it open.
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				Load(fs, streamType);
			}
		}
		
		/// <summary>
		/// Loads text using RichTextBoxStreamType.RichText stream type, so it 
		/// loads RTF content.
		/// </summary>
		/// <param name="stream"></param>
		public void Load(Stream stream) 
		{
			Load(stream, RichTextBoxStreamType.RichText);
		}
		/// <summary>
		/// Loads text of specified <see cref="RichTextBoxStreamType" /> 
		/// from a stream pointed by stream parameter.
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="streamType"></param>
		public void Load(Stream stream, RichTextBoxStreamType streamType) 
		{
			if (streamType != RichTextBoxStreamType.RichText)
			{
				using (RichTextBox rtb = new RichTextBox())
				{
					rtb.LoadFile(stream, streamType);
					m_rtf = rtb.Rtf;
				}
				return;
			}
			// The reader is not disposed, so the caller's stream stays open after this call.
			// Reading starts at the stream's current position.
			StreamReader sr = new StreamReader(stream);
			m_rtf = sr.ReadToEnd();
		}

		/// <summary>
		/// Property returns <b>true</b> if current <code>Rtf</code> property value
		/// is not empty.
		/// </summary>
		public bool HasRtf
		{
			get{return m_rtf != null && m_rtf.Length > 0;}
		}
		/// <summary>
		/// Specifies/returns rtf text. Rtf stands for "RichText Format".
		/// </summary>
		public string Rtf
		{
			get { return m_rtf == null ? string.Empty : m_rtf; }
			set
			{
				// Null is stored as an empty string, so after setting, HasRtf is false for both
				// null and empty input.
				if (value == null)
					value = string.Empty;
				m_rtf = value;
			}
		}
		/// <summary>
		/// Gets or sets the value that specifies whether detecting underlined URLs is active. 
		/// </summary>
		[DefaultValue(false)]
		public bool DetectUrls
		{
			get{return m_detectUrls;}
			set{m_detectUrls = value;}
		}
	}

	/// <summary>
	/// Base class for properties of a <see cref="RenderShapeBase"/> object.
	/// </summary>
	[DoNotObfuscate]
	[C1ClassSerializationAttribute(true)]
	internal abstract class ShapeProps : IC1NativeSerializable
	{
		#region native serialization support

		/// <summary>
		/// Shape props ids start at 1 and derived props at 1001, keeping the two ranges apart.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// Reads every remaining property; ids a subclass does not recognise are passed to the
			// base handler, which ignores them here.
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
		}

		#endregion

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ShapeProps()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void CheckCoord(LengthBase coord, Type[] possibleTypes)
		{
			// The coordinate is accepted if it is an instance of any listed type, subclasses
			// included; an empty list always throws.
			foreach (Type type in possibleTypes)
			{
				if (type.IsInstanceOfType(coord))
					return;
			}
			throw new Exception("The coordinate of specified type is not supported.");
		}

		/// <summary>
		/// Copies the data from another <see cref="ShapeProps"/> object.
		/// </summary>
		/// <param name="source">The source <see cref="ShapeProps"/> object.</param>
		public virtual void AssignFrom(ShapeProps source)
		{
		}

		#region IC1NativeSerializable

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		#endregion
	}

	/// <summary>
	/// Base class for shape render objects.
	/// </summary>
	[DoNotObfuscate]
	internal abstract class RenderShapeBase : RenderObject
	{
		[XmlElement("Properties")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ShapeProps m_shape;

		#region Native serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		const int c_pidShape	= c_pidFirst + 0;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteObjectPropIfNotNull(c_pidShape, m_shape);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidShape:
					// The result is not assigned: m_shape was already created by CreateProps
					// during construction and is filled in place, so the concrete props type
					// always comes from the render object and not from the stream.
					reader.ReadObject(m_shape, null, null); break;
				default:
					base.NS_DeserializeProp(reader); break;
			}
		}

		#endregion

		/// <summary>
		/// Default constructor.
		/// </summary>
		public RenderShapeBase() : this((C1PrintDocument)null)
		{}

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="document">A <see cref="C1PrintDocument"/> object associated with this instance.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderShapeBase(C1PrintDocument document) : base(document)
		{}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract ShapeProps CreateProps();

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InitRenderObject()
		{
			base.InitRenderObject();
			// Every shape object gets its props from the subclass at initialisation, before
			// deserialization or AssignFrom, which both fill m_shape in place.
			m_shape = CreateProps();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool GetDefaultClip()
		{
			// Shapes are not clipped by default, so line ends and strokes may draw outside the
			// object's bounds.
			return false;
		}

		/// <summary>
		/// Copies the data from another <see cref="RenderObject"/> object.
		/// </summary>
		/// <param name="source">The source <see cref="RenderObject"/> object.</param>
		/// <param name="assignDataBinding">If this parameter is <b>true</b> then a data binding of the source object will be assigned to this instance. 
		/// Otherwise a property <see cref="RenderObject.DataBinding"/> of this instance will be set to <b>null</b>.</param>
		/// <param name="assignChildren">If this parameter is <b>true</b> then a child objects of the source object will be assigned to this instance. 
		/// Otherwise an <see cref="RenderObject.Children"/> collection of this instance will be set clear.</param>
		/// <param name="assignAnchors">If this parameter is <b>true</b> then an anchor of the source object will be assigned to this instance. 
		/// Otherwise an anchor of this instance (if it is defined) will be removed.</param>
		/// <param name="assignHyperlink">If this parameter is <b>true</b> then a hyperlink of the source object will be assigned to this instance. 
		/// Otherwise a hyperlink of this instance will be set to <b>null</b>.</param>
		/// <param name="assignName">If this parameter is <b>true</b> then a name of the source object will be assigned to this instance. 
		/// Otherwise a name of this instance will be set to <b>null</b>.</param>
		/// <param name="assignStyle">If this parameter is <b>true</b> then a style of the source object will be assigned to this instance. 
		/// Otherwise a style of this instance will be freed.</param>
		/// <remarks>Note: The <paramref name="assignStyle"/> property should be set to the same value as <b>assignChildren</b> 
		/// if <b>assignChildren</b> is <b>false</b>.</remarks>
		public override void AssignFrom(
			RenderObject source, 
			bool assignDataBinding, 
			bool assignChildren, 
			bool assignAnchors, 
			bool assignHyperlink, 
			bool assignName, 
			bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderShapeBase renderShape = source as RenderShapeBase;
			if (renderShape != null)
			{
				// Copies into this object's own props rather than sharing the source's instance.
				m_shape.AssignFrom(renderShape.m_shape);
			}
		}

		/// <summary>
		/// Gets shape of the current object.
		/// </summary>
		public ShapeProps Shape
		{
			get { return m_shape; }
		}
	}

	/// <summary>
	/// Base class for RenderLine and RenderLine3D.
	/// </summary>
	[DoNotObfuscate]
	internal abstract class LinePropsBase : ShapeProps
	{
		[XmlElement("Points")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		UnitPoint[] m_points;

		#region Native serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		const int c_pidPoints = c_pidFirst + 0;
		const int c_pidLast = c_pidFirst + 1;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// Written whether or not the array is null; the writer decides how a null array is
			// stored.
			writer.WriteStructArrayProp<UnitPoint>(c_pidPoints, m_points);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidPoints:
					m_points = reader.ReadStructArray<UnitPoint>(); break;
				default:
					base.NS_DeserializeProp(reader); break;
			}
		}
		#endregion

		/// <summary>
		/// Default constructor.
		/// </summary>
		public LinePropsBase()
		{
		}

		/// <summary>
		/// Gets points of this line.
		/// </summary>
		internal UnitPoint[] Points
		{
			get { return m_points; }
			set { m_points = value; }
		}

		/// <summary>
		/// Copies the data from another <see cref="ShapeProps"/> object.
		/// </summary>
		/// <param name="source">The source <see cref="ShapeProps"/> object.</param>
		public override void AssignFrom(ShapeProps source)
		{
			LinePropsBase lpb = source as LinePropsBase;
			if (lpb != null)
			{
				// A null source array is kept as null; otherwise the array is shallow-copied so
				// the two objects do not share it. UnitPoint is a struct, so the elements are
				// copied by value.
				if (lpb.m_points == null)
					m_points = null;
				else
					m_points = (UnitPoint[])lpb.m_points.Clone();
			}
			// Points are copied before the base, which does nothing here; the order matters only
			// if the base gains behaviour.
			base.AssignFrom(source);
		}

        static readonly Type[] s_coordTypes = new Type[] {typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp)};
	}

	/// <summary>
	/// Base class for render objects that can draw lines (RenderLine, RenderLine3D)
	/// </summary>
	[DoNotObfuscate]
	internal abstract class RenderLineBase : RenderShapeBase
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public RenderLineBase() : this((C1PrintDocument)null)
		{}

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="document">The <see cref="C1PrintDocument"/> object associated with this instance.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLineBase(C1PrintDocument document) : base(document)
		{}

		/// <summary>
		/// Returns <see cref="LineProps"/> associated with this object.
		/// </summary>
		public LinePropsBase Line
		{
			// The cast throws if CreateProps in a subclass returns props not derived from
			// LinePropsBase.
			get { return (LinePropsBase)Shape; }
		}
	}

	/// <summary>
	/// Provides access to the properties of the render line.
	/// </summary>
	[DoNotObfuscate]
	internal class LineProps : LinePropsBase
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public LineProps()
		{
			// A new line runs from the empty unit at the origin to the object's own width and
			// height, that is diagonally across its bounds.
			Points = new UnitPoint[]{new UnitPoint(s_def_x1, s_def_y1), new UnitPoint(s_def_x2, s_def_y2)};
		}

		/// <summary>
		/// Gets or sets the horizontal coordinate of the left end point of this line.
		/// </summary>
		public Unit X1
		{
			// Assumes Points has at least two elements; replacing Points with a shorter array
			// makes these accessors throw.
			get { return Points[0].X; }
			set
			{
				// Only absolute, reference and expression lengths are allowed as coordinates; any
				// other kind throws before the point changes.
				CheckCoord(value.AsUnit, s_coordTypes);
				// Points is an array of structs, so indexing changes the stored element directly
				// rather than a copy.
				Points[0].X = value;
			}
		}

		/// <summary>
		/// Gets or sets the vertical coordinate of the left end point of this line.
		/// </summary>
		public Unit Y1
		{
			get { return Points[0].Y; }
			set
			{
				CheckCoord(value.AsUnit, s_coordTypes);
				Points[0].Y = value;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal coordinate of the right end point of this line.
		/// </summary>
		public Unit X2
		{
			get { return Points[1].X; }
			set
			{
				CheckCoord(value.AsUnit, s_coordTypes);
				Points[1].X = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the vertical coordinate of the right end point of this line.
		/// </summary>
		public Unit Y2
		{
			get { return Points[1].Y; }
			set
			{
				CheckCoord(value.AsUnit, s_coordTypes);
				Points[1].Y = value;
			}
		}

		static readonly Unit s_def_x1 = Unit.Empty;
		static readonly Unit s_def_y1 = Unit.Empty;
		static readonly Unit s_def_x2 = new Unit(LengthRef.Predefined.SelfWidth);
		static readonly Unit s_def_y2 = new Unit(LengthRef.Predefined.SelfHeight);
		static readonly Type[] s_coordTypes = new Type[] {typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp)};
	}
}
