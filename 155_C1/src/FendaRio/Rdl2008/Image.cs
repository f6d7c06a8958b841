/*
 * Renders an image report item. At render time it evaluates the Value expression and reads the
 * result according to Source: a byte array for database images, the name of an embedded image
 * registered with the master report, or an external location string. The image's style comes from
 * a StyleRec keyed on the item style plus Sizing and is shared through StyleCache. InitStyle turns
 * the sizing mode into centering and stretch settings on the image alignment. The image may split
 * across pages both vertically and horizontally.
 */
using System;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Localization;
using C1.FendaRio.Rdl2008.Scripting;
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008
{
    public class Image : ReportItem
    {
        /// <summary>
        /// Defaults for a new image: the value names an embedded image, and the image is
        /// auto-sized.
        /// </summary>
        const ImageSource c_DefSource = ImageSource.Embedded;
        const ImageSizing c_DefSizing = ImageSizing.AutoSize;

        [XmlElement("Source")]
        ImageSource _source = c_DefSource;

        /// <summary>
        /// Expression whose result is read differently for each Source value in InternalRender.
        /// </summary>
        [XmlElement("Value")]
        RdlObject _value;

        [XmlElement("MIMEType")]
        RdlString _MIMEType;

        /// <summary>
        /// A new image starts as AutoSize, the default named by DefaultValue and c_DefSizing.
        /// </summary>
        [XmlElement("Sizing"), DefaultValue(ImageSizing.AutoSize)]
        ImageSizing _sizing = c_DefSizing;
        
        /// <summary>
        /// Host set through ScriptHostOwnerSetHost and used to evaluate Value under the c_Value
        /// key.
        /// </summary>
        ImageHostBase _host;

        #region ** ctor

        public Image()
        {
        }

        #endregion

        #region ReportElement overrides

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ScriptContextHostType
        {
            get
            {
                return typeof(ImageHostBase);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void ScriptHostOwnerSetHost(ExpressionHostBase host)
        {
            _host = (ImageHostBase)host;
        }

        internal override RenderResult InternalRender(IProgressNotify progressNotify)
        {
            RenderImage ri = new RenderImage(Doc);
            // A null value skips the switch, so an empty but fully styled RenderImage is returned.
            object data = RdlReportScriptEngine.GetObject(this, _value, CurrentContext, _host, ImageHostBase.c_Value, null);
            if (data != null)
            {
                switch (_source)
                {
                    case ImageSource.Database:
                        {
                            // For database images, only a byte array result is used; a result of
                            // any other type leaves the image empty.
                            byte[] dataBytes = data as byte[];
                            if (dataBytes != null)
                            {
                                ri.Image = Utils.CreateImage(dataBytes);
                            }
                        }
                        break;

                    case ImageSource.Embedded:
                        {
                            string dataString = data as string;
                            // For embedded images, the value is passed to the master report, which
                            // returns the name to reference; an empty or null name leaves
                            // ImageName unset.
                            string name = Report.MasterReport.AddEmbeddedImage(Report, dataString);
                            if (!string.IsNullOrEmpty(name))
                            {
                                ri.ImageName = name;
                            }
                        }
                        break;

                    case ImageSource.External:
                        {
                            string dataString = data as string;
                            // For external images, only a string result is turned into an image.
                            if (dataString != null)
                            {
                                ri.Image = Utils.CreateImage(dataString);
                            }
                        }
                        break;
                }
            }

            C1.FenleVel.Style style = StyleCache.GetStyle(new StyleRec(this, CurrentContext));
            ri.Style.Parents = style;
            ri.UserData = new RenderObjectUserData(this);
            ri.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            ri.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;

            // SizingFlags.None keeps the item at its designed size, unlike the grow/shrink text
            // results in the other items.
            return new RenderResult(ri, SizingFlags.None, TablixBehavior.Image, FLRBehavior.Image);
        }

        public override void AssignFrom(ReportElement source)
        {
            base.AssignFrom(source);
            Image o = source as Image;
            if (o != null)
            {
                _source = o._source;
                _value = o._value;
                _MIMEType = o._MIMEType;
                _sizing = o._sizing;
            }
        }
        #endregion

        #region Public properties

        public ImageSource Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public RdlObject Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public RdlString MIMEType
        {
            get { return _MIMEType; }
            set { _MIMEType = value; }
        }

        public ImageSizing Sizing
        {
            get { return _sizing; }
            set { _sizing = value; }
        }
        #endregion


        #region StyleRec

        /// <summary>
        /// Cache key for image styles. Sizing is part of equality, so images that share a style but
        /// use different sizing modes get distinct cached styles.
        /// </summary>
        class StyleRec : ReportItemStyleRec
        {
            public ImageSizing Sizing;

            public StyleRec(Image image, IScriptContext context)
                : base(image.Style, context)
            {
                Sizing = image.Sizing;
            }

            public override bool Equals(object obj)
            {
                StyleRec r = obj as StyleRec;
                if (r == null)
                {
                    return false;
                }

                return base.Equals(obj) && Sizing == r.Sizing;
            }

            public override int GetHashCode()
            {
                // Equal records have equal base hashes and equal Sizing, so the XOR keeps hash
                // codes consistent with Equals.
                return base.GetHashCode() ^ ((int)Sizing);
            }

            public override void InitStyle(C1.FenleVel.Style style)
            {
                base.InitStyle(style);

                // Every sizing mode centers the image both horizontally and vertically.
                IImageAlign imageAlign = style.ImageAlign;
                imageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                imageAlign.AlignVert = ImageAlignVertEnum.Center;

                // Clip turns stretching off, Fit stretches to the box and distorts the image,
                // FitProportional stretches but keeps the aspect ratio, and AutoSize adds nothing
                // beyond the centering.
                switch (Sizing)
                {
                    case ImageSizing.Clip:
                        {
                            imageAlign.StretchHorz = false;
                            imageAlign.StretchVert = false;
                        }
                        break;

                    case ImageSizing.Fit:
                        {
                            imageAlign.StretchHorz = true;
                            imageAlign.StretchVert = true;
                            imageAlign.KeepAspectRatio = false;
                        }
                        break;

                    case ImageSizing.FitProportional:
                        {
                            imageAlign.StretchHorz = true;
                            imageAlign.StretchVert = true;
                            imageAlign.KeepAspectRatio = true;
                        }
                        break;

                    case ImageSizing.AutoSize:
                        break;
                }
            }
        }
        #endregion
    }
}
