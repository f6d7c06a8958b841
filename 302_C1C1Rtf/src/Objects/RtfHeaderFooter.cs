using System.Collections;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
{
    using C1RtfDocument = C1.Xaml.Word.ElbeLioDocument;
#elif ELBELIO
namespace C1.ElbeLio.Objects
{
    using C1RtfDocument = C1.ElbeLio.ElbeLioDocument;
#else
namespace C1.C1Rtf.Objects
{
#endif
    /// <summary>The abstract class for <see cref="RtfHeader"/> and <see cref="RtfFooter"/> classes.</summary>
    public abstract class RtfHeaderFooter : RtfObject, IRtfContent
    {
        /// <summary>
        /// Created in the constructor and only ever cleared afterwards, so it is never null.
        /// </summary>
#if WINDOWS_UWP || ELBELIO
        internal RtfInnerContent _content;	// Blocks of the Header or Footer object
#else
        private RtfInnerContent _content;	// Blocks of the Header or Footer object
#endif
        internal RtfHeaderFooter(RtfObject owner)
            : base(owner)
        {
            _content = new RtfInnerContent(this);
        }

        #region IRtfContent Members
        /// <summary>Returns the <see cref="System.Collections.IEnumerator"/> object that performs the enumeration.</summary>
        public IEnumerator GetEnumerator()
        {
            return _content.GetEnumerator();
        }

        /// <summary>Gets the current element of the collection. </summary>
        public RtfObject Current
        {
            get
            {
                return _content.Current;
            }
        }
        /// <summary>Gets the number of elements in the collection. </summary>
        public int Count
        {
            get
            {
                return _content.Count;
            }
        }
        /// <summary>Gets the collection of the all text string and link element in the general collection.</summary>
        internal RtfInnerContent Content
        {
            get
            {
                return _content;
            }
        }
        /// <summary>Adds an RTF general object to the collection. </summary>
        public void Add(RtfObject obj)
        {
            _content.Add(obj);
        }

        #endregion


        #region DocumentElement reader
        // Parse document section attribure 
        internal virtual bool ReadAttribure(RtfReader reader)
        {
            return false;
        }
        /// <summary>
        /// Reads content until the reader leaves the depth at which this group began. Text and
        /// paragraphs go through RtfContent.Read first, and anything it declines is handled by the
        /// switch below.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            RtfParagraphContent parContent = null;
            while (reader.Read())
            {
                if (RtfContent.Read(reader, this, ref parContent))
                {
                    if (depth > reader.Depth)
                    {
                        return;
                    }
                }
                else
                {
                    switch (reader.ElementType)
                    {
                        case RtfElementType.NameAttribure:
                        case RtfElementType.NumberAttribure:
                            if (!ReadAttribure(reader))
                            {
                                RtfInnerDocument.RtfFormat(reader);
                            }
                            break;
                        case RtfElementType.SpecificGroup:
                        case RtfElementType.OrdinaryGroup:
                            RtfGroupElement group = (RtfGroupElement)reader.Element;
                            // The closing brace of the header or footer group leaves the reader
                            // shallower than the start depth, which ends the read.
                            if (depth > reader.Depth && group.Clossed)
                            {
                                return;
                            }
                            else
                            {
                                C1RtfDocument.RtfTest(depth <= reader.Depth);
                            }
                            break;
                        case RtfElementType.NewLine:
                            break;
                        case RtfElementType.TextAttribute:
                            break;
                        default:
                            RtfInnerDocument.RtfFormat(reader);
                            break;

                    }
                }
            }
        }
        #endregion
        #region DocumentElement writer
        internal override void Write(RtfWriter writer)
        {
            // The space separates the preceding control word from the content text.
            writer.WriteSpace();
            _content.Write(writer);
        }
        internal override void Read(XmlReader reader)
        { }
        internal override void Write(XmlWriter writer)
        { }
#if WINDOWS_UWP || ELBELIO
        internal override void Read(System.IO.TextReader reader)
        { }
        internal override void Write(System.IO.TextWriter writer)
        {
            _content.Write(writer);
        }
#endif
        /// <summary>
        /// Clears the collected blocks as well as the base state, so the object can be reused.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            _content.Clear();
        }
        internal override void BeforeWrite(C1RtfDocument document)
        {
            _content.BeforeWrite(document);
        }
        #endregion
    }
}
