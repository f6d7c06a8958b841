/*
 * Base of the document object tree. Each object keeps one owner reference, and the owner
 * properties walk up that chain to the nearest enclosing cell, shape, paragraph, section, header
 * or footer, content control or inner document. Subclasses implement reading and writing for RTF,
 * XML and plain text, and they may override the BeforeWrite and Reset hooks. Document falls back
 * to ElbeLioDocument.DefaultDocument when no RtfInnerDocument encloses the object. ToString
 * renders the object's RTF into memory and returns it as text.
 */
using System;
using System.Xml;
using System.Text;
using System.ComponentModel;
using System.IO;

namespace C1.WPF.Word.Objects
{
	/// <exclude/>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	abstract class RtfObject : ICloneable
	{
		private RtfObject _owner;

		internal abstract void Read(RtfReader reader);
		internal abstract void Write(RtfWriter writer);

		internal abstract void Read(XmlReader reader);
		internal abstract void Write(XmlWriter writer);

		internal abstract void Read(TextReader reader);
		internal abstract void Write(TextWriter writer);

		object ICloneable.Clone()
		{
			return Clone();
		}

		internal RtfObject()
			: this(null)
		{

		}

		internal RtfObject(RtfObject owner)
		{
			Owner = owner;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsEmpty
		{
			get { return false; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfObject Owner
		{
			get
			{
				return _owner;
			}
			// Assigning an object as its own owner is ignored, so an upward walk cannot loop on
			// that object alone.
			internal set
			{
				if (value != this)
				{
					_owner = value;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ElbeLioDocument Document
		{
			get
			{
				var document = DocumentOwner;
				if (document == null)
				{
					document = ElbeLioDocument.DefaultDocument;
				}
				return document;
			}
		}



		internal ElbeLioDocument DocumentOwner
		{
			get
			{
				// Returns the Document of the nearest RtfInnerDocument above this object, or null
				// if there is none.
				for (RtfObject o = _owner; o != null; o = o._owner)
				{
					if (o is RtfInnerDocument)
					{
						return ((RtfInnerDocument)o).Document;
					}
				}
				return null;
			}
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BreakLine
		{
			get
			{
				// True for paragraphs and tables, including subclasses such as RtfListText.
				if ((this is RtfParagraph) || (this is RtfTable))
					return true;
				return false;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfCell CellOwner
		{
			get
			{
				for (RtfObject o = _owner; o != null; o = o._owner)
				{
					if (o is RtfCell)
					{
						return (RtfCell)o;
					}
					// The walk stops at a section or drawing canvas, so a cell beyond that
					// boundary is not returned.
					if (o is RtfSection || o is RtfDrawingCanvas)
						return null;
				}
				return null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfShape ShapeOwner
		{
			get
			{
				for (RtfObject o = _owner; o != null; o = o._owner)
				{
					if (o is RtfShape)
					{
						return (RtfShape)o;
					}
				}
				return null;
			}
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfParagraph ParagraphOwner
		{
			get
			{
				for (RtfObject o = _owner; o != null; o = o._owner)
				{
					if (o is RtfParagraph)
					{
						return (RtfParagraph)o;
					}
					// Stops at a cell or section, so a paragraph outside the nearest cell is not
					// reported.
					if (o is RtfCell || o is RtfSection)
						return null;
				}
				return null;
			}
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfSection SectionOwner
		{
			get
			{
				for (RtfObject o = _owner; o != null; o = o._owner)
				{
					if (o is RtfSection)
					{
						return (RtfSection)o;
					}
				}
				return null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfHeaderFooter HeaderFooter
		{
			get
			{
				// Unlike the other owner lookups, this one also checks the object itself.
				if (this is RtfHeaderFooter)
					return (RtfHeaderFooter)this;
				for (RtfObject o = _owner; o != null; o = o._owner)
				{
					if (o is RtfHeaderFooter)
					{
						return (RtfHeaderFooter)o;
					}
				}
				return null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfSdtContent SdtOwner
		{
			get
			{
				for (RtfObject o = _owner; o != null; o = o._owner)
				{
					if (o is RtfSdtContent)
					{
						return (RtfSdtContent)o;
					}
				}
				return null;
			}
		}

		public virtual RtfObject Clone()
		{
			// MemberwiseClone makes a shallow copy, so reference fields are shared with the
			// original; only the owner is cleared, which leaves the copy detached.
			var rtf = (RtfObject)this.MemberwiseClone();
			rtf._owner = null;
			return rtf;
		}

		internal virtual void Reset()
		{

		}

		internal RtfObject GetNearOwner(Type type)
		{
			if(type != null)
			{
				for (RtfObject o = _owner; o != null; o = o._owner)
				{
					var t = o.GetType();
					// An interface type matches any ancestor that implements it; a class type
					// matches only its exact runtime type, not a subclass.
					if (type.IsInterface && type.IsAssignableFrom(t))
					{
						return o;
					}
					if (t == type)
					{
						return o;
					}
				}
			}
			return null;
		}

		internal int GetCountOwners(Type type)
		{
			int count = 0;
			for (RtfObject o = _owner; o != null; o = o._owner)
			{
				// A null type counts every ancestor; otherwise only exact type matches are
				// counted.
				if (type == null || o.GetType() == type)
				{
					++count;
				}
			}
			return count;
		}

		internal virtual void BeforeWrite(ElbeLioDocument document)
		{

		}

		public override string ToString()
		{
			var doc = Document;
			if (doc == null)
				return base.ToString();
			using (var ms = new MemoryStream())
			{
				using (var writer = new RtfWriter(doc, ms))
				{
					Write(writer);
					// The bytes written so far are decoded as ASCII, one character per byte.
					string s = new String(Encoding.ASCII.GetChars(ms.ToArray()));
					return s;
				}
			}
		}
	}
}
