#if WINDOWS_UWP
using C1.Xaml.Word.Canvas;
using Windows.UI.Xaml.Media.Imaging;
using C1.Xaml.Imaging;
#else
using C1.ElbeLio.Canvas;
using C1.Win.Bitmap;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Represents picture shape.
    /// </summary>
    public class RtfPictureShape : RtfShape, IDocumentContent
    {
        //-----------------------------------------------------------------------
        #region ** fields

        private RtfPicture _nonShapePicture;

		#endregion ** fields

		//-----------------------------------------------------------------------
		#region ** ctor

#if WINDOWS_UWP
		/// <summary>
		/// Initializes a new instance of the <see cref="RtfPictureShape"/> class.
		/// </summary>
		/// <param name="img">Image.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public RtfPictureShape(WriteableBitmap img, float width = 0, float height = 0)
            : this(null, img, width, height)
        {
        }
#endif

#if WINDOWS_UWP
        /// <summary>
        /// Shared by both public image constructors; a null image leaves the shape empty, with
        /// Picture null after Init.
        /// </summary>
        internal RtfPictureShape(RtfObject owner, WriteableBitmap img, float width, float height)
            : this(owner)
        {
            if (img != null)
            {
                Picture = new RtfPicture(img, ImageFormat.Png);
                // A negative size keeps the picture's own size. The public constructor for this
                // image type defaults to 0, which is stored and then read back as the image size.
                if (width >= 0)
                {
                    Picture.Width = width;
                }
                if (height >= 0)
                {
                    Picture.Height = height;
                }
            }
        }
#endif

        /// <summary>
        /// Every constructor ends up here, so each shape starts as a picture frame with no picture
        /// until an image or the reader supplies one.
        /// </summary>
        internal RtfPictureShape(RtfObject owner)
            : base(owner)
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfPictureShape"/> class.
        /// </summary>
        /// <param name="bmp">Bitmap.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public RtfPictureShape(C1Bitmap bmp, float width = -1, float height = -1)
            : this(null, bmp, width, height)
        {
        }

        /// <summary>
        /// The public constructor defaults to -1, so omitted sizes are never assigned and the
        /// picture falls back to the bitmap's size in points.
        /// </summary>
        internal RtfPictureShape(RtfObject owner, C1Bitmap bmp, float width, float height)
            : this(owner)
        {
            if (bmp != null)
            {
                Picture = new RtfPicture(bmp);
                if (width >= 0)
                {
                    Picture.Width = width;
                }
                if (height >= 0)
                {
                    Picture.Height = height;
                }
            }
        }

        private void Init()
        {
            ShapeType = ShapeType.PictureFrame;
            Picture = null;
        }

        #endregion ** ctor

        //-----------------------------------------------------------------------
        #region ** reader & writer

        internal override void Read(RtfReader reader)
        {
            RtfParamCollection pp = null;

            // The depth on entry marks the group this shape lives in; a closed group below this
            // depth ends the read.
            int dep = reader.Depth;

            while (reader.Read())
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            // Only creates the picture here; its data is parsed later, when the
                            // first unhandled name arrives while Image is still null.
                            case "pict":
                                Picture = new RtfPicture(this);
                                continue;
                            case "nonshppict":
                                _nonShapePicture = new RtfPicture(this);
                                _nonShapePicture.Read(reader);
                                continue;
                            case "picprop":
                                pp = new RtfParamCollection(this);
                                continue;
                            // Shape properties count only after a picprop group has been seen;
                            // without one they are skipped.
                            case "sp":
                                if (pp != null)
                                {
                                    pp.Read(reader);
                                }
                                continue;
                        }
                        // The first unrecognised name inside pict is handed back to the reader and
                        // then to Picture.Read, which consumes the image body. Collected
                        // properties are attached only at this point.
                        if (Picture != null && Picture.Image == null)
                        {
                            if (pp != null)
                            {
                                Parameters = pp;
                            }
                            // Repeat makes Picture.Read see the same name again, so that attribute
                            // is not lost.
                            reader.Repeat();
                            Picture.Read(reader);
                        }
                        else
                        {
                            RtfInnerDocument.RtfFormat(reader);
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        var num = (RtfNumberElement)reader.Element;
                        if (reader.Name == "shplid")
                        {
                            Id = num.Number;
                        }
                        else
                        {
                            RtfInnerDocument.RtfFormat(reader);
                        }

                        break;
                    case RtfElementType.OrdinaryGroup:
                        var og = (RtfGroupElement)reader.Element;
                        // Ends the read only when a closing group brings the depth back out of the
                        // shape's own group.
                        if (dep > reader.Depth && og.Closed)
                        {
                            return;
                        }

                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.SpecificGroup:
                        break;
                    case RtfElementType.TextAttribute:
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Output nesting: shppict { pict { picprop shplid params } attributes hexdata }. Picture
        /// must be set here, or this throws.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartSpecificGroup();
            writer.WriteName("shppict");
            writer.WriteStartGroup();
            writer.WriteName("pict");
            writer.WriteStartSpecificGroup();
            writer.WriteName("picprop");
            writer.WriteNumber("shplid", Id);
            // The Parameters getter removes pib and fFilled first, so neither is written inside
            // picprop.
            Parameters.Write(writer);
            writer.WriteEndGroup();
            ImageFormat imgf = Picture.ImageFormat;
            Picture.WriteAttributes(writer, imgf);
            Picture.WriteData(writer, imgf);
            writer.WriteEndGroup();
            writer.WriteEndGroup();
        }

        internal override void Read(System.Xml.XmlReader reader)
        {
        }

        internal override void Write(System.Xml.XmlWriter writer)
        {
        }

        #endregion ** reader & writer

        //-----------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets a value that indicates whether object is empty.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return Picture == null || Picture.IsEmpty;
            }
        }

        #endregion ** object model

        //-----------------------------------------------------------------------
        #region ** object overrides

        internal override void Reset()
        {
            base.Reset();
            Init();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            // The picture fixes its goal size against the document before the shape runs its own
            // write preparation.
            Picture.BeforeWrite(document);
            base.BeforeWrite(document);
        }

        internal override RtfParamCollection Parameters
        {
            get
            {
                // This getter removes entries from the collection the base returns, so pib and
                // fFilled are gone after any read through it.
                RtfParamCollection pc = base.Parameters;
                pc.Remove("pib");
                pc.Remove("fFilled");
                return pc;
            }
            set
            {
                base.Parameters = value;
            }
        }

        #endregion ** object overrides
    }
}
