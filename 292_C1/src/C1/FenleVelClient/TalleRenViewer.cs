using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Win32;

namespace C1.FenleVelClient
{
	#region PropsHashtable
	//#########################################################################################

	/// <summary>
	/// Class provides fast access for small number of objects. It is similar to Hashtable but all operations on
	/// this class are faster.
	/// </summary>
	internal class PropsHashtable
    {
		private BitFlags flags;
		private int[] keys;
		private object[] values;
		internal BitFlags Flags
		{
			get{return flags;}
			set{flags = value;}
		}

		public void Clear()
		{
			keys = null;
			values = null;
			flags.Clear();
		}

		#region public methods
		public int IndexOf(int key)
		{
			// The flag bit lets a missing key return at once without scanning; it must stay in
			// step with the keys array.
			if(!flags.Get(key))
			{
				return -1;
			}
			if (keys == null) return -1;
			for (int i = 0; i < keys.Length; i++)
			{
				if (keys[i] == key)
				{
					return i;
				}
			}
			return -1;

		}

		public void Set(int key, object value)
		{
			// The flag is set first; the lookup below depends on it to reach the scan.
			flags.Set(key, true);

			int j;
			if (keys == null)
			{
				this.keys = new int[] { key };
				this.values = new object[] { value };
				return;
			}
			j = IndexOf(key);
			if (j != -1)
			{
				this.values[j] = value;
				return;
			}
			// The arrays grow by exactly one slot per new key, so Set costs a full copy and suits
			// only a few entries. For example, adding a third key copies two entries into a new
			// array of three.
			int[] f1 = this.keys;
			this.keys = new int[this.keys.Length + 1];
			Array.Copy(f1, this.keys, f1.Length);
			f1 = null;
			this.keys[this.keys.Length - 1] = key;
			object[] f2 = this.values;
			this.values = new object[this.values.Length + 1];
			Array.Copy(f2, this.values, f2.Length);
			f2 = null;
			this.values[this.values.Length - 1] = value;
		}

		public virtual void Remove(int key)
		{
			int n = IndexOf(key);
			if (n == -1)
			{
				return;
			}
			// The flag is cleared only after the key is known to exist, so removing an absent key
			// changes nothing.
			flags.Set(key, false);

			// Removing the last entry returns both arrays to null, so IsEmpty and Count report
			// empty with no zero-length arrays left behind.
			if (this.keys.Length == 1)
			{
				this.keys = null;
				this.values = null;
				return;
			}

			int[] pm = this.keys;
			this.keys = new int[pm.Length - 1];
			// Entries before n are copied as they are, and entries after n shift down by one. For
			// example, removing index 1 of [a,b,c] gives [a,c].
			Array.Copy(pm, 0, this.keys, 0, n);
			Array.Copy(pm, n + 1, this.keys, n, pm.Length - n - 1);
			pm = null;

			object[] array = this.values;
			this.values = new object[array.Length - 1];
			Array.Copy(array, 0, this.values, 0, n);
			Array.Copy(array, n + 1, this.values, n, array.Length - n - 1);
			array = null;

		}
		#endregion

		/// <summary>
		/// Indicates that the collection is empty.
		/// </summary>
		public bool IsEmpty()
		{
			return keys == null || keys.Length == 0;
		}

		/// <summary>
		/// Checks whether the key exist in the collection.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool ContainsKey(int key)
		{
			// This answers from the flags alone and never reads the keys array.
			return flags.Get(key);
		}
		#region public properties
		/// <summary>
		/// Gets the collection count.
		/// </summary>
		public int Count
		{ 
			get
            {
				if (keys != null)
				{
					return keys.Length;
				}
				return 0;
			}
		}

		/// <summary>
		/// Gets the collection keys.
		/// </summary>
		public int[] Keys
		{
			get
            {
				return keys;
			}
			// Setting Keys or Values directly does not update Flags, so callers must keep the
			// flags, keys and values in step themselves.
			internal set
			{
				keys = value;
			}
		}

		/// <summary>
		/// Gets the collection values
		/// </summary>
		public object[] Values
		{
			get
            {
				return this.values;
			}
			internal set
			{
				this.values = value;
			}
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Class provides a simple API for printing a string with some alignment and formatting.
	/// </summary>
	internal class RenderParagraph : RenderTextBase
    {
        #region private fields
        [
        DocSerialization(DocSerializationTargets.All),
        DocPersistible(false, true),
        System.Xml.Serialization.XmlElement("Content")
        ]
		private ParagraphObjectCollection content;
        #endregion

        #region internal methods
		/// <summary>
		/// Passes the document context to the paragraph and to all its content objects.
		/// </summary>
		/// <param name="context">Document context.</param>
		internal override void AttachContext(C1PrintDocument.DocumentContext context)
		{
			base.AttachContext(context);
			// Content objects get the context only if content exists; reading Content here would
			// create an empty collection.
			if (HasContent)
			{
				foreach (ParagraphObject parObj in Content)
					parObj.AttachContext(context);
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		public RenderParagraph() : this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="style">A <see cref="Style"/> object that controls text alignment and formatting.</param>
		public RenderParagraph(Style style) : this((C1PrintDocument)null, style)
		{
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="font">The <see cref="Font"/> object that specifies the attributes of the font.</param>
		public RenderParagraph(Font font) : this((C1PrintDocument)null, font)
		{
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="font">The <see cref="Font"/> object that specifies the attributes of the font.</param>
		/// <param name="color">A color structure that represents the color of the text.</param>
		public RenderParagraph(Font font, Color color) : this((C1PrintDocument)null, font, color)
		{
		}
		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="font">The <see cref="Font"/> object that specifies the attributes of the font.</param>
		/// <param name="color">A color structure that represents the color of the text.</param>
		/// <param name="textAlignHorz">The horizontal alignment of the text within the bounding box.</param>
		public RenderParagraph(Font font, Color color, AlignHorzEnum textAlignHorz) : this((C1PrintDocument)null, font, color, textAlignHorz)
		{
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="font">The <see cref="Font"/> object that specifies the attributes of the font.</param>
		/// <param name="textAlignHorz">The horizontal alignment of the text within the bounding box.</param>
		public RenderParagraph(Font font, AlignHorzEnum textAlignHorz) : this((C1PrintDocument)null, font, textAlignHorz)
		{
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="textAlignHorz">The horizontal alignment of the text within the bounding box.</param>
		public RenderParagraph(AlignHorzEnum textAlignHorz) : this((C1PrintDocument)null, textAlignHorz)
		{
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="document">The <see cref="C1PrintDocument"/> object that is associated with the text.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document) : base(document)
		{
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="document">The <see cref="C1PrintDocument"/> object that is associated with the text.</param>
		/// <param name="style">A <see cref="Style"/> object that controls text alignment and formatting.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Style style) : this(document)
		{
			if (style != null) this.Style.CopyFrom(style);
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="document">The <see cref="C1PrintDocument"/> object that is associated with the text.</param>
		/// <param name="font">The <see cref="Font"/> object that specifies the attributes of the font.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font) : this(document)
		{
			if (font != null) this.Style.Font = font;
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="document">The <see cref="C1PrintDocument"/> object that is associated with the text.</param>
		/// <param name="font">The <see cref="Font"/> object that specifies the attributes of the font.</param>
		/// <param name="color">A color structure that represents the color of the text.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font, Color color) : this(document, font)
		{
			this.Style.TextColor = color;
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="document">The <see cref="C1PrintDocument"/> object that is associated with the text.</param>
		/// <param name="font">The <see cref="Font"/> object that specifies the attributes of the font.</param>
		/// <param name="color">A color structure that represents the color of the text.</param>
		/// <param name="textAlignHorz">The horizontal alignment of the text within the bounding box.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font, Color color, AlignHorzEnum textAlignHorz) : this(document, font, color)
		{
			this.Style.TextAlignHorz = textAlignHorz;
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="document">The <see cref="C1PrintDocument"/> object that is associated with the text.</param>
		/// <param name="font">The <see cref="Font"/> object that specifies the attributes of the font.</param>
		/// <param name="textAlignHorz">The horizontal alignment of the text within the bounding box.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font, AlignHorzEnum textAlignHorz) : this(document, font)
		{
			this.Style.TextAlignHorz = textAlignHorz;
		}

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="document">The <see cref="C1PrintDocument"/> object that is associated with the text.</param>
		/// <param name="textAlignHorz">The horizontal alignment of the text within the bounding box.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, AlignHorzEnum textAlignHorz) : this(document)
		{
			this.Style.TextAlignHorz = textAlignHorz;
		}

		/// <summary>
		/// Copies the properties of another render object, including the paragraph content.
		/// </summary>
		public override void CopyFrom(RenderObject source, bool option1, bool option2, bool option3, bool option4, bool option5, bool option6)
		{
			base.CopyFrom(source, option1, option2, option3, option4, option5, option6);
			RenderParagraph paragraph = source as RenderParagraph;
			if (paragraph != null)
			{
				if (paragraph.HasContent)
				{
					Content.CopyFrom(paragraph.Content);
					return;
				}
				// An empty source clears this paragraph's content instead of keeping the old
				// elements.
				content = null;
			}
		}
		#endregion

		#region public properties

		/// <summary>
        /// A <see cref="ParagraphObjectCollection"/> object that holds paragraph elements.
        /// </summary>
		public ParagraphObjectCollection Content
        {
            get
            {
				// The collection is created lazily, so reading Content on an empty paragraph
				// allocates one; use HasContent to test without side effects.
				if (content == null)
					content = new ParagraphObjectCollection(this);
                return content;
            }
        }

		/// <summary>
		/// Indicates whether the paragraph has content.
		/// </summary>
		public bool HasContent
        {
            get
            {
				return content != null && content.Count > 0;
            }
        }

		/// <summary>
		/// Indicates whether the text object has content.
		/// </summary>
		public override bool HasText
		{
			get
			{
				return HasContent;
			}
		}

		/// <summary>
		/// Gets the length of the paragraph text.
		/// </summary>
		public override int TextLength
        {
            get
            {
				int length = 0;
				if (HasContent)
				{
					foreach (ParagraphObject parObj in content)
						length += parObj.TextLength;
                }
                return length;
            }
        }

        /// <summary>
        /// Gets the paragraph text.
        /// </summary>
		public string Text
        {
            get
            {
				// Only ParagraphText elements add to the text; other paragraph objects are
				// skipped.
				if (!HasContent) return string.Empty;
				StringBuilder sb = new StringBuilder();
				ParagraphText text;
				foreach (ParagraphObject parObj in content)
				{
					if ((text = parObj as ParagraphText) != null)
						sb.Append(text.Text);
				}
                return sb.ToString();
            }
            set
            {
				// A null or empty value drops the collection entirely, so HasContent becomes
				// false.
				if (value == null || value.Length == 0)
				{
					content = null;
					return;
				}
                Content.Clear();
                Content.AppendText(value);
            }
        }
		#endregion
	}

	/// <summary>
	/// Represents an item in the table of contents.
	/// </summary>
	internal class RenderTocItem : RenderParagraph
    {
		private const string PageNumTag = "LPN";

		#region public methods
		/// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public RenderTocItem()
        {}

		/// <summary>
		/// Creates a new instance of the class and associates it with the table of contents.
		/// </summary>
		/// <param name="parent">The <see cref="RenderToc"/> object to associate the table of contents item with.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderTocItem(RenderToc parent) : base(parent.Document)
		{
			parent.Children.Add(this);
		}

		#endregion

		#region internal methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void SetParent(RenderObject parent)
		{
			base.SetParent(parent);
			// The base parent is set before this check, so an invalid parent is already attached
			// when the exception is thrown.
			if (parent != null && !(parent is RenderToc))
			{
				throw new Exception(string.Format("The [{0}] object can't be a parent for RenderTocItem. Only RenderToc can contains the RenderTocItem.", parent.GetType().Name));
			}
		}
		#endregion

        #region internal properties

        internal string PageNumberTag
        {
            get
            {
				// With no document, the default square brackets wrap the tag; otherwise the
				// document's tag delimiters are used.
				if (Document == null) return "[" + PageNumTag + "]";
				return Document.TagOpenParen + PageNumTag + Document.TagCloseParen;
            }
        }
		#endregion

		#region public properties
		/// <summary>
		/// Gets a reference to the parent RenderToc object.
		/// </summary>
        public RenderToc RenderToc
        {
			get
			{
				return Parent as RenderToc;
			}
		}

		/// <summary>
		/// Indicates whether the text object has text.
		/// </summary>
		public override bool HasText
		{
			get
			{
				// An item with no content of its own still counts as having text when its table of
				// contents shows page numbers.
				return HasContent || (RenderToc != null && RenderToc.ShowPageNumbers);
			}
		}

		/// <summary>
        /// Gets the length of the paragraph text.
        /// </summary>
        public override int TextLength
        {
            get
            {
				// The page-number tag's length is always added, even when page numbers are hidden.
				return base.TextLength + this.PageNumberTag.Length;
            }
        }
		
		/// <summary>
		/// Controls indentation of the item.
		/// </summary>
		public int Level
		{
			get
			{
				// An unset first-line indent means level 1, which is the value the setter stores
				// for that level.
				LengthAbs levelWidth = (LengthAbs)Style.GetValue(StyleIndicesEnum.IndentFirstLine);
				if (levelWidth == null)//indicates that user don't apply TOC style with indent
				{
					return 1;
				}
			
				LengthAbs levelSpaceAbs = (LengthAbs)RenderToc.LevelSpacing.AsUnit;
			
				//normalize to inch
				double levelSpace = ReportSurface.GetValue(levelSpaceAbs.Value, levelSpaceAbs.Units, UnitTypeEnum.Inch, Document.CreationDpi, Document.CreationDpi);
				double width = ReportSurface.GetValue(levelWidth.Value, levelWidth.Units, UnitTypeEnum.Inch, Document.CreationDpi, Document.CreationDpi);

				if(width < levelSpace)
				{//can't be less because levelSpace is min value for level width
					return 1;
				}

				//level equals how many times level spacing fits in the indent
				return (int)(width / levelSpace)+1;
			}
			set
			{
				// Level 1 clears the indent instead of storing zero, so the getter's null check
				// sees it as level 1.
				if (value == 1) 
				{
					Style.SetValue(StyleIndicesEnum.IndentFirstLine, null);
					return;
				}

				LengthAbs levelSpaceAbs = (LengthAbs)RenderToc.LevelSpacing.AsUnit;
				// A level of n stores (n - 1) times the spacing, in the spacing's own units. For
				// example, level 3 with a 0.5 in spacing stores a 1.0 in indent.
				Style.SetValue(StyleIndicesEnum.IndentFirstLine, new LengthAbs(levelSpaceAbs.Value*(value-1), levelSpaceAbs.Units));
			}
		}
		#endregion
	}
}
