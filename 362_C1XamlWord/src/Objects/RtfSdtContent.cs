using System;
#if WINDOWS_UWP
using C1.Xaml.Word;
using Windows.Foundation;
#else
using C1.ElbeLio;
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    public class RtfSdtContent : RtfInnerContent, IDocumentContent, IRtfTocField{
        private RtfHorizontalAlignment _align;
        private RtfParagraph _paragraph;
        private int _id;
        private RtfString _endStr;

        /// <summary>
        /// The paragraph always starts with one RtfString, which SdtText reads back as Content[0].
        /// </summary>
        internal RtfSdtContent(RtfObject owner) : base(owner){
            _endStr = new RtfString(owner);
            _paragraph = new RtfParagraph(owner);
            _paragraph.Add(new RtfString(owner));
        }

        public int Id {
            get { return _id; }
            internal set {_id = value;}
        }
        public RtfParagraph SdtParagraph{
            get { return _paragraph; }
        }

        public RtfString SdtText{
            get { return (RtfString) _paragraph.Content[0]; }
        }

        public RtfString SdtEndText{
            get { return _endStr; }
        }

        public RtfTocField TocField { get; set; }

        public string PartGallery { get; internal set; }

        public string PartUnique { get; internal set; }

        public RtfHorizontalAlignment Alignment{
            get { return _align; }
            // Setting the alignment also sets the document's current alignment, which paragraphs
            // read afterwards take.
            set { Document.CurrentAlignment = _align = value; }
        }

        internal override void Read(RtfReader reader){
            if (!Read(reader, this)){
                RtfInnerDocument.RtfFormat(reader);
            }
        }

        internal override void Write(RtfWriter writer){
            writer.WriteName("pard");
            writer.WriteName("plain");
            switch (Alignment){
                case RtfHorizontalAlignment.Center:
                    writer.WriteName("qc");
                    break;
                case RtfHorizontalAlignment.Justify:
                    writer.WriteName("qj");
                    break;
                case RtfHorizontalAlignment.Left:
                    writer.WriteName("ql");
                    break;
                case RtfHorizontalAlignment.Right:
                    writer.WriteName("qr");
                    break;
            }

            // Adds a right tab stop with a dot leader at the page width. The paragraph's own
            // format follows, then the items.
            writer.WriteName("tqr");
            writer.WriteName("tldot");
            Size page = Document.PageSize;
            writer.WriteNumber("tx", page.Width);
            writer.WriteName("nowidctlpar");
            _paragraph.WriteFormat(writer);
            base.Write(writer);
        }

        internal override void Read(System.Xml.XmlReader reader){
        }

        /// <summary>
        /// XML output is only an empty wx:sect element; the items are not written.
        /// </summary>
        internal override void Write(System.Xml.XmlWriter writer){
            const string wordml = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("wx", "sect", wordml);
            writer.WriteEndElement();
        }

        internal override void Read(System.IO.TextReader reader){
        }

        internal override void Write(System.IO.TextWriter writer){
            base.Write(writer);
        }
        /// <summary>
        /// List texts and paragraphs are accepted without base validation. Anything else must be
        /// IParagraphContent.
        /// </summary>
        internal override bool OnValidate(RtfObject value){
            if (value is RtfListText){
                return true;
            }
            if (value is RtfParagraph){
                return true;
            }
            if (!(value is IParagraphContent)){
                throw new ArgumentException("Collection for only IParagraphContent objects.");
            }
            return base.OnValidate(value);
        }
    }
}
