/*
 * Maps an img element to image properties. ParseSourceNode reads width, height, src and alt; when
 * either dimension is absent, it loads the image file once and fills that dimension from the
 * file's pixel size. BuildXml writes the values back, and with Embedded set it replaces src with a
 * base64 data URI built from the file. StateEqual compares alt, source and the dimensions that are
 * in use.
 */
namespace C1.Win.NormeRel.UICustomization
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Resources;
    using System.Xml;
    using C1.Win.NormeRel;
    using System.IO;

    /// <summary>
    /// Image item represents image in the document.
    /// </summary>
    public class XHTMLImageItem : XHTMLItemBase
    {
        private SizeType widthType = SizeType.Pixel;
        private int widthValue = 0;
        private SizeType heightType = SizeType.Pixel;
        private int heightValue = 0;
        private bool useWidth = false;
        private bool useHeight = false;
        private string source = string.Empty;
        private string alternate = string.Empty;
        /// <summary>
        /// Set true the first time a dimension is found missing, so later parses of the same item
        /// do not read the file again.
        /// </summary>
        private bool originalDimensionsNotGiven;
        /// <summary>
        /// Never read from the document and not part of StateEqual; it only changes what BuildXml
        /// writes for src.
        /// </summary>
        private bool isEmbedded;

        internal XHTMLImageItem(NormeRel editor)
            : base(editor)
        {
        }
        /// <summary>
        /// Gets or sets type of the image width.
        /// </summary>
        public SizeType WidthType
        {
            get { return widthType; }
            set { widthType = value; }
        }

        /// <summary>
        /// Gets or sets type of the image height.
        /// </summary>
        public SizeType HeightType
        {
            get { return heightType; }
            set { heightType = value; }
        }

        /// <summary>
        /// Gets or sets width of the image.
        /// </summary>
        public int WidthValue
        {
            get { return widthValue; }
            set { widthValue = value; }
        }

        /// <summary>
        /// Gets or sets height of the image.
        /// </summary>
        public int HeightValue
        {
            get { return heightValue; }
            set { heightValue = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether width of the image is used.
        /// </summary>
        public bool UseWidth
        {
            get { return useWidth; }
            set { useWidth = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether height of the image is used.
        /// </summary>
        public bool UseHeight
        {
            get { return useHeight; }
            set { useHeight = value; }
        }

        /// <summary>
        /// Gets or sets the image location.
        /// </summary>
        public string Source
        {
            get { return source; }
            set { source = value; }
        }
        /// <summary>
        /// Gets or sets an alternate text for the image.
        /// </summary>
        public string Alternate
        {
            get { return alternate; }
            set { alternate = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether specified image should be saved embedded in the 
        /// document.
        /// </summary>
        public bool Embedded
        {
            get { return isEmbedded; }
            set { isEmbedded = value; }
        }

        /// <summary>
        /// Returns false when the base state differs. Sizes count only when their Use flag is on.
        /// Embedded is not compared.
        /// </summary>
        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (!base.StateEqual(item))
            {
                return false;
            }

            XHTMLImageItem imageItemItem = item as XHTMLImageItem;
            if (this.Alternate == imageItemItem.Alternate &&
                this.Source == imageItemItem.Source &&
                this.UseWidth == imageItemItem.UseWidth &&
                (!this.UseWidth || (this.WidthType == imageItemItem.WidthType && this.WidthValue == imageItemItem.WidthValue)) &&
                this.UseHeight == imageItemItem.UseHeight &&
                (!this.UseHeight || (this.HeightType == imageItemItem.HeightType && this.HeightValue == imageItemItem.HeightValue)))
            {
                return true;
            }
            return false;
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            XmlAttributeCollection attributes = _sourceNode.Attributes;

            //get width/height attributes
            ReadSizeAttribute(attributes, "width", ref useWidth, ref widthType, ref widthValue);
            ReadSizeAttribute(attributes, "height", ref useHeight, ref heightType, ref heightValue);

            source = DomHelper.ReadStringAttribute(attributes, "src", string.Empty);
            alternate = DomHelper.ReadStringAttribute(attributes, "alt", string.Empty);

            // load image to get it real dimensions if it is need.
            if (!originalDimensionsNotGiven)
            {
                // For example, width="200" with no height keeps the width and takes the height in
                // pixels from the file.
                if (!useWidth || !useHeight)
                {
                    originalDimensionsNotGiven = true;
                    ReadRealImageSize();
                }
            }

            CheckMinValue(ref widthValue, 0);
            CheckMinValue(ref heightValue, 0);
        }

        protected override void BuildXml()
        {
            base.BuildXml();

            // add width/height.
            WriteAttribute("width", string.Format("{0:d}{1:s}", widthValue, widthType == SizeType.Percent ? "%" : ""), !useWidth);
            WriteAttribute("height", string.Format("{0:d}{1:s}", heightValue, heightType == SizeType.Percent ? "%" : ""), !useHeight);

            // save the embedded image as base64 instead of the local URL
            string localPath = TryGetLocalPath(this.source);
            // Embedding starts from the local path when TryGetLocalPath gives one, otherwise from
            // source. If the file cannot be read, the path comes back unchanged.
            if (isEmbedded)
            {
                localPath = GetEmbeddedImageData(localPath ?? this.source);
            }
            WriteAttribute("src", localPath ?? this.source, false);
            // alt is always written, even when empty, because its last argument is false.
            WriteAttribute("alt", alternate, false);
        }

        protected override void SetCustomSelection(C1TextRange range)
        {
            if (range != null)
            {
                try
                {
                    range.MoveTo(_sourceNode);
                    range.Start.MoveTo(range.End);
                    range.Select();
                }
                catch
                { 
                    
                }
            }
        }

        protected override XmlNode GetNodeTemplate()
        {
            XmlDocument doc = _editor.Document;
            string ns = doc.DocumentElement == null ? null : doc.DocumentElement.NamespaceURI;
            return doc.CreateElement("img", ns);
        }

        /// <summary>
        /// First tries to turn the URI into a local path; a failure there is ignored and the input
        /// is used as given. An existing file is loaded, and GetBase64EncodedImage returns the data
        /// and an extension, giving "data:image/png;base64,...". Any failure returns the best path
        /// found so far. The using block disposes the image, so the file is released.
        /// </summary>
        private string GetEmbeddedImageData(string imageURI)
        {
            string src = imageURI;
            try
            {
                Uri uri = new Uri(imageURI, UriKind.RelativeOrAbsolute);
                src = uri.LocalPath;
            }
            catch
            {
            }
            try
            {
                if (File.Exists(src))
                {
                    string imageExt;
                    string data64;
                    using (Image img = Image.FromFile(src))
                    {
                        data64 = ComHelper.GetBase64EncodedImage(img, out imageExt);
                    }
                    src = "data:image/" + imageExt + ";base64," + data64;
                }
            }
            catch
            {
            }
            return src;
        }

        // Reads the actual image size.
        private void ReadRealImageSize()
        {
            string oldCWD = Directory.GetCurrentDirectory();
            if (DocumentName != null)
            {
                string path = Path.GetDirectoryName(DocumentName);
                Directory.SetCurrentDirectory(path);
            }

            try
            {
                string localPath = ShellPathUtilities.UriToLocalPath(source);
                if (File.Exists(localPath))
                {
                    try
                    {
                        using (Image pic = Image.FromFile(localPath))
                        {
                            if (!useWidth)
                            {
                                widthValue = pic.Width;
                                widthType = SizeType.Pixel;
                            }
                            if (!useHeight)
                            {
                                heightValue = pic.Height;
                                heightType = SizeType.Pixel;
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The finally block still runs after this return, restoring the directory.
                    return;
                }
            }
            finally
            {
                // The directory is restored only when it was changed, that is when DocumentName is
                // not null.
                if (DocumentName != null)
                {
                    Directory.SetCurrentDirectory(oldCWD);
                }
            }
        }
    }
}
