/*
 * Edits an img element. ParseSourceNode reads width, height, src and alt into fields, BuildXml
 * writes them back, and StateEqual compares them between two items. When width or height is
 * missing from the element, parsing falls back to the image file's own pixel size, resolving the
 * source path against the document's folder. GetNodeTemplate creates a bare img element for a new
 * image, and SetCustomSelection puts the caret just after it.
 */
using System;
using System.Xml;
using System.IO;
using System.Drawing;

namespace C1.Win.NormeRel.UICustomization
{
    public class XHTMLImageItem : XHTMLItemBase
    {
        private string _sourceValue = string.Empty;
        private string _alternateValue = string.Empty;
        private SizeType _widthType;
        private int _widthValue;
        private SizeType _heightType;
        private int _heightValue;
        private bool _useWidth = false;
        private bool _useHeight = false;

        /// <summary>
        /// Set before the first size lookup, so the image file is opened at most once per item,
        /// even if ParseSourceNode runs again.
        /// </summary>
        private bool _checkedImageSize = false;


        internal XHTMLImageItem(NormeRel editor) : base(editor)
        {
        }


        #region Public Properties

        public SizeType WidthType
        {
            get { return _widthType; }
            set { _widthType = value; }
        }

        public SizeType HeightType
        {
            get { return _heightType; }
            set { _heightType = value; }
        }

        public int WidthValue
        {
            get { return _widthValue; }
            set { _widthValue = value; }
        }

        public int HeightValue
        {
            get { return _heightValue; }
            set { _heightValue = value; }
        }

        public bool UseWidth
        {
            get { return _useWidth; }
            set { _useWidth = value; }
        }

        public bool UseHeight
        {
            get { return _useHeight; }
            set { _useHeight = value; }
        }

        public string Source
        {
            get { return _sourceValue; }
            set { _sourceValue = value; }
        }

        public string Alternate
        {
            get { return _alternateValue; }
            set { _alternateValue = value; }
        }

        #endregion Public Properties

        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (base.StateEqual(item) == false)
            {
                return false;
            }

            XHTMLImageItem imageItem = item as XHTMLImageItem;

            // Alt and src must match exactly. Width and height count only when they are used, so
            // widths of 50 and 80 are ignored while UseWidth is false on both items.
            bool retVal = Alternate == imageItem.Alternate
                && Source == imageItem.Source
                && UseWidth == imageItem.UseWidth;
            if (retVal == false ||
                (UseWidth && (WidthType != imageItem.WidthType || WidthValue != imageItem.WidthValue)) ||
                UseHeight != imageItem.UseHeight ||
                (UseHeight && (HeightType != imageItem.HeightType || HeightValue != imageItem.HeightValue)))
            {
                return false;
            }

            return true;
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            XmlAttributeCollection srcAttributes = _sourceNode.Attributes;
            ReadSizeAttribute(srcAttributes, HTMLAttribute.Width, ref _useWidth, ref _widthType, ref _widthValue);
            ReadSizeAttribute(srcAttributes, HTMLAttribute.Height, ref _useHeight, ref _heightType, ref _heightValue);
            _sourceValue = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(srcAttributes, HTMLAttribute.Source, string.Empty);
            _alternateValue = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(srcAttributes, HTMLAttribute.Alt, string.Empty);

            // The file is measured only when at least one dimension has no attribute. When both
            // are set, the file is never opened.
            if (!_checkedImageSize)
            {
                if (!_useWidth || !_useHeight)
                {
                    _checkedImageSize = true;
                    DetermineImageWidth();
                }
            }

            CheckMinValue(ref _widthValue, 0);
            CheckMinValue(ref _heightValue, 0);
        }

        protected override void BuildXml()
        {
            base.BuildXml();

            // Each dimension is written as its number plus the percentage suffix for Percent, or
            // plus HTMLValue.Empty otherwise. The remove flag is set when that dimension is not
            // used.
            WriteAttribute(HTMLAttribute.Width,
                String.Format("{0:d}{1:s}", _widthValue, _widthType == SizeType.Percent ? HTMLValue.Percentage : HTMLValue.Empty),
                !_useWidth);

            WriteAttribute(HTMLAttribute.Height,
                String.Format("{0:d}{1:s}", _heightValue, _heightType == SizeType.Percent ? HTMLValue.Percentage : HTMLValue.Empty),
                !_useHeight);

            // src gets the local path when TryGetLocalPath returns one, and otherwise the text as
            // entered. alt is written even when it is empty.
            string path = TryGetLocalPath(_sourceValue);
            WriteAttribute(HTMLAttribute.Source, path ?? _sourceValue, false);

            WriteAttribute(HTMLAttribute.Alt, _alternateValue, false);
        }

        /// <summary>
        /// Collapses the range to the end of the image so the caret follows it. Exceptions are
        /// swallowed.
        /// </summary>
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
            XmlDocument contentDoc = _editor.Document;
            // The element takes the root element's namespace, or none when the document has no
            // root yet.
            string ns = contentDoc.DocumentElement == null ? null : contentDoc.DocumentElement.NamespaceURI;

            XmlNode imgNode = contentDoc.CreateElement(HTMLTag.Img, ns);
            return imgNode;
        }


        /// <summary>
        /// Fills in only the missing dimensions, in pixels, from the image file. The working
        /// directory is switched to the document's folder so a relative src resolves against it,
        /// and the finally block restores it. For example, with width 50% set, height missing and a
        /// 200 by 100 image, height becomes 100 Pixel and width stays 50%. UseHeight is not changed
        /// here, so BuildXml still removes the height unless a caller turns UseHeight on.
        /// </summary>
        private void DetermineImageWidth()
        {
            string directory = Directory.GetCurrentDirectory();
            if (this.DocumentName != null)
            {
                Directory.SetCurrentDirectory(Path.GetDirectoryName(this.DocumentName));
            }

            try
            {
                string filePath = C1.Win.NormeRel.Internal.IO.GetLocalPath(_sourceValue);
                // If the file does not exist, the fields are left untouched.
                if (File.Exists(filePath))
                {
                    try
                    {
                        // The image is disposed after its size is read. Exceptions from loading an
                        // unreadable file are swallowed.
                        using (Image image = Image.FromFile(filePath))
                        {
                            if (!_useWidth)
                            {
                                _widthValue = image.Width;
                                _widthType = SizeType.Pixel;
                            }

                            if (!_useHeight)
                            {
                                _heightValue = image.Height;
                                _heightType = SizeType.Pixel;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                // The directory is restored only when it was changed above.
                if (this.DocumentName != null)
                {
                    Directory.SetCurrentDirectory(directory);
                }
            }
        }
    }
}
