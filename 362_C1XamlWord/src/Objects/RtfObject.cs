using System;
using System.ComponentModel;
using System.Linq;
#if WINDOWS_UWP
using Windows.UI;
#else
using System.Drawing;
using Colors = System.Drawing.Color;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Represents a basic document object (<see cref="T:C1.Xaml.Word.Objects.RtfParagraph"/>, <see cref="T:C1.Xaml.Word.Objects.RtfCell"/>, <see cref="T:C1.Xaml.Word.Objects.RtfRow"/>, <see cref="T:C1.Xaml.Word.Objects.RtfPicture"/> and so on). Represents a base class for all objects.
    /// </summary>
    public abstract class RtfObject : ICloneable
    {
        /// <summary>
        /// Parent in the ownership chain; every owner lookup below walks upward from here until it
        /// reaches null.
        /// </summary>
        RtfObject owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Xaml.Word.Objects.RtfObject"/> class.
        /// </summary>
        internal RtfObject()
          : this((RtfObject)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Xaml.Word.Objects.RtfObject"/> class.
        /// </summary>
        /// <param name="owner">The owner this object.</param>
        internal RtfObject(RtfObject owner)
        {
            // Goes through the setter, so an object can never be made its own owner.
            this.Owner = owner;
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the virtual Clone, so subclasses that
        /// override Clone are honoured through ICloneable as well.
        /// </summary>
        object ICloneable.Clone()
        {
            return (object)this.Clone();
        }

        internal abstract void Read(RtfReader reader);

        internal abstract void Write(RtfWriter writer);

        internal abstract void Read(System.Xml.XmlReader reader);

        internal abstract void Write(System.Xml.XmlWriter writer);

        internal abstract void Read(System.IO.TextReader reader);

        internal abstract void Write(System.IO.TextWriter writer);

        /// <summary>
        /// Gets a value indicated empty object.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsEmpty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets owner this object.
        /// </summary>
        [Browsable(false)]
        public RtfObject Owner
        {
            get
            {
                return this.owner;
            }
            internal set
            {
                // Self-ownership is silently ignored rather than rejected; without this guard
                // every owner walk would loop forever on a self-reference.
                if (value != this)
                    this.owner = value;
            }
        }

        /// <summary>
        /// Gets this object document.
        /// </summary>
        [Browsable(false)]
        public virtual ElbeLioDocument Document
        {
            get
            {
                // Falls back to the shared default document when no enclosing inner document is
                // found, so callers never get null here.
                return this.DocumentOwner ?? ElbeLioDocument.DefaultDocument;
            }
        }

        /// <summary>
        /// Returns null when no owner is an inner document; Document applies the default fallback
        /// on top of this.
        /// </summary>
        internal ElbeLioDocument DocumentOwner
        {
            get
            {
                // Starts from Owner, not this, so an inner document asked about itself reports its
                // parent's document.
                for (RtfObject owner = this.Owner; owner != null; owner = owner.Owner)
                {
                    if (owner is RtfInnerDocument rtfInnerDocument)
                        return rtfInnerDocument.Document;
                }
                return (ElbeLioDocument)null;
            }
        }

        /// <summary>
        /// Gets a value indicated new line.
        /// </summary>
        [Browsable(false)]
        public bool BreakLine
        {
            get
            {
                // Only paragraphs and tables count as line-breaking objects; everything else is
                // inline.
                if (!(this is RtfParagraph))
                    return this is RtfTable;
                return true;
            }
        }

        /// <summary>
        /// Gets owner cell this object.
        /// </summary>
        [Browsable(false)]
        public RtfCell CellOwner
        {
            get
            {
                for (RtfObject owner = this.Owner; owner != null; owner = owner.Owner)
                {
                    if (owner is RtfCell)
                        return (RtfCell)owner;
                    // A section or drawing canvas is a boundary: a cell above it does not own this
                    // object, so the search stops with null.
                    if (owner is RtfSection || owner is RtfDrawingCanvas)
                        return (RtfCell)null;
                }
                return (RtfCell)null;
            }
        }

        /// <summary>
        /// Gets owner shape this object.
        /// </summary>
        [Browsable(false)]
        public RtfShape ShapeOwner
        {
            get
            {
                for (RtfObject owner = this.Owner; owner != null; owner = owner.Owner)
                {
                    if (owner is RtfShape)
                        return (RtfShape)owner;
                }
                return (RtfShape)null;
            }
        }

        /// <summary>
        /// Gets owner paragraph this object.
        /// </summary>
        [Browsable(false)]
        public RtfParagraph ParagraphOwner
        {
            get
            {
                for (RtfObject owner = this.Owner; owner != null; owner = owner.Owner)
                {
                    if (owner is RtfParagraph)
                        return (RtfParagraph)owner;
                    // A cell or section stops the search, so a paragraph beyond a cell boundary is
                    // never reported as the owner.
                    if (owner is RtfCell || owner is RtfSection)
                        return (RtfParagraph)null;
                }
                return (RtfParagraph)null;
            }
        }

        /// <summary>
        /// Gets owner section this object.
        /// </summary>
        [Browsable(false)]
        public RtfSection SectionOwner
        {
            get
            {
                for (RtfObject owner = this.Owner; owner != null; owner = owner.Owner)
                {
                    if (owner is RtfSection)
                        return (RtfSection)owner;
                }
                return (RtfSection)null;
            }
        }

        /// <summary>
        /// Gets owner header and footer object this object.
        /// </summary>
        [Browsable(false)]
        public RtfHeaderFooter HeaderFooter
        {
            get
            {
                // Unlike the other owner lookups, this one includes the object itself, so a header
                // or footer returns itself.
                if (this is RtfHeaderFooter)
                    return (RtfHeaderFooter)this;
                for (RtfObject owner = this.Owner; owner != null; owner = owner.Owner)
                {
                    if (owner is RtfHeaderFooter)
                        return (RtfHeaderFooter)owner;
                }
                return (RtfHeaderFooter)null;
            }
        }

        /// <summary>
        /// Gets owner sdt content object this object.
        /// </summary>
        [Browsable(false)]
        public RtfSdtContent SdtOwner
        {
            get
            {
                for (RtfObject owner = this.Owner; owner != null; owner = owner.Owner)
                {
                    if (owner is RtfSdtContent)
                        return (RtfSdtContent)owner;
                }
                return (RtfSdtContent)null;
            }
        }

        internal bool IsParContent
        {
            get
            {
                // True for paragraph content except breaks and bookmarks, which are excluded even
                // though they implement IParagraphContent.
                if (this is IParagraphContent && !(this is RtfBreak))
                    return !(this is RtfBookmark);
                return false;
            }
        }

        /// <summary>
        /// Creates a new <see cref="T:C1.Xaml.Word.Objects.RtfObject"/> that is a copy of the current instance.
        /// </summary>
        /// <returns>A new <see cref="T:C1.Xaml.Word.Objects.RtfObject"/> that is a copy of this instance.</returns>
        public virtual RtfObject Clone()
        {
            // Shallow copy: reference-type fields are shared with the original, and any deep
            // copying is left to subclasses.
            var obj = (RtfObject)this.MemberwiseClone();
            // Detached from the owner chain so that the copy can be placed somewhere else in the
            // document.
            obj.Owner = (RtfObject)null;
            return obj;
        }

        internal virtual void Reset()
        {
        }

        /// <summary>
        /// Matches either the exact type or an implemented interface; a base class does not match.
        /// A null type returns null.
        /// </summary>
        internal RtfObject GetNearOwner(Type type)
        {
            if (type != null)
            {
                for (RtfObject rtfObject = this.Owner; rtfObject != null; rtfObject = rtfObject.Owner)
                {
                    Type type1 = rtfObject.GetType();
#if WINDOWS_UWP
                    if (TypeEx.GetInterfaces(type1).Contains(type) || type1 == type)
#else
                    if (type1.GetInterfaces().Contains(type) || type1 == type)
#endif
                        return rtfObject;
                }
            }
            return (RtfObject)null;
        }

        /// <summary>
        /// Counts owners of exactly this type, so subclasses are not counted. A null type counts
        /// every owner in the chain.
        /// </summary>
        internal int GetCountOwners(Type type)
        {
            int num = 0;
            for (RtfObject rtfObject = this.Owner; rtfObject != null; rtfObject = rtfObject.Owner)
            {
                if (type == null || rtfObject.GetType() == type)
                    ++num;
            }
            return num;
        }

        /// <summary>
        /// Hook run before writing, for example to register colours in the document colour table so
        /// their indexes are fixed before output.
        /// </summary>
        internal virtual void BeforeWrite(ElbeLioDocument document)
        {
        }

        /// <summary>
        /// Returns the RTF text of this instance, or the type name when there is no document.
        /// </summary>
        /// <returns>The RTF text of this instance.</returns>
        public override string ToString()
        {
            // Document falls back to the default document, so this branch runs only if that
            // default is null.
            var document = this.Document;
            if (document == null)
                return base.ToString();
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                using (RtfWriter writer = new RtfWriter(document, (System.IO.Stream)stream))
                {
                    this.Write(writer);
                    // Decoded as ASCII; any byte above 127 in the output is not kept as written.
                    return new string(System.Text.Encoding.ASCII.GetChars(stream.ToArray()));
                }
            }
        }
    }
}
