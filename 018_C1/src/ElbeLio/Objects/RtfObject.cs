/*
 * Base of the document object tree: each object keeps one owner link, and the owner queries walk
 * that chain upward to find the enclosing document, section, paragraph, cell or shape. Subclasses
 * supply the read and write overloads for RTF, XML and plain text. Cloning gives a shallow copy
 * cut off from its owner, and ToString renders the object through the RTF writer of its document.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace C1.ElbeLio.Objects
{
	internal abstract class RtfObject : ICloneable
	{
		#region ** fields

		/// <summary>
		/// The only link to the parent, so every ancestor lookup walks this chain one owner at a
		/// time.
		/// </summary>
		private RtfObject _owner;

		#endregion

		#region ** overrides

		internal abstract void Read(RtfReader reader);

		internal abstract void Write(RtfWriter writer);

		internal abstract void Read(System.Xml.XmlReader reader);

		internal abstract void Write(System.Xml.XmlWriter writer);

		internal abstract void Read(TextReader reader);

		internal abstract void Write(TextWriter writer);

		#endregion

		#region ** ctor

		internal RtfObject()
			: this(null)
		{
		}

		internal RtfObject(RtfObject owner)
		{
			Owner = owner;
		}
		#endregion

		#region ** ICloneable impl

		/// <summary>
		/// Routes the interface call to the virtual Clone, so subclass overrides apply here too.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		#endregion

		#region ** object model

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
			get { return _owner; }
			// Assigning an object as its own owner is ignored, and the previous owner stays.
			internal set { if (value != this) _owner = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ElbeLioDocument Document
		{
			get
			{
				// Falls back to the shared default document when no owner is an inner document.
				var document = DocumentOwner;
				// внутренний документ может быть undef
				return document == null ? ElbeLioDocument.DefaultDocument : document;
			}
		}

		internal ElbeLioDocument DocumentOwner
		{
			get
			{
				// The search starts at the owner, so the object itself is never checked even if it
				// is an inner document.
				for (var item = _owner; item != null; item = item._owner)
				{
					if (item is RtfInnerDocument) return ((RtfInnerDocument)item).Document;
				}
				return null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BreakLine
		{
			// Tested by runtime type, so subclasses of paragraph or table also count.
			get { return this is RtfParagraph || this is RtfTable; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfCell CellOwner
		{
			get
			{
				for (var item = _owner; item != null; item = item._owner)
				{
					if (item is RtfCell) return (RtfCell)item;
					// A section or drawing canvas ends the search, so a cell above it is not found
					// and null is returned.
					if (item is RtfSection || item is RtfDrawingCanvas) return null;						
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
				for (var item = _owner; item != null; item = item._owner)
				{
					if (item is RtfShape) return (RtfShape)item;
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
				for (var item = _owner; item != null; item = item._owner)
				{
					if (item is RtfParagraph) return (RtfParagraph)item;
					// A cell or section reached before any paragraph ends the search with null.
					if (item is RtfCell || item is RtfSection) return null;						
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
				for (var item = _owner; item != null; item = item._owner)
				{
					if (item is RtfSection) return (RtfSection)item;
				}
				return null;
			}
		}
		#endregion

		#region ** service

		public virtual RtfObject Clone()
		{
			// MemberwiseClone copies fields shallowly, so reference fields stay shared with the
			// source, while the cleared owner leaves the copy with no parent.
			var result = (RtfObject)this.MemberwiseClone();
			result._owner = null;
			return result;
		}

		internal virtual void Reset()
		{
		}

		internal RtfObject GetNearOwner(Type type)
		{
			if (type != null)
			{
				for (var item = _owner; item != null; item = item._owner)
				{
					// Only the exact runtime type matches, so owners of a derived type are
					// skipped.
					if (item.GetType() == type)
						return item;
				}
			}
			return null;
		}

		internal int GetCountOwners(Type type)
		{
			int result = 0;
			for (var item = _owner; item != null; item = item._owner)
			{
				// A null type counts every owner, which gives the depth of the object in the tree.
				if (type == null || item.GetType() == type)
					result++;
			}
			return result;
		}

		#endregion

		#region ** internal functions

		internal virtual void BeforeWrite(ElbeLioDocument document)
		{ 
		}

		public override string ToString()
		{
			var document = Document;
			if (document == null)
				return base.ToString();
			using (var memory = new MemoryStream())
			using (var writer = new RtfWriter(document, memory))
			{
				this.Write(writer);
				// Encoding.ASCII turns each byte above 127 into '?', so non-ASCII output does not
				// survive.
				return new string(Encoding.ASCII.GetChars(memory.ToArray()));
			}
		}
		#endregion
	}
}
