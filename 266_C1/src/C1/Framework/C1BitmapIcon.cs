/*
 * Defines an icon whose picture comes either from an Image in Source or from an entry in an image
 * list, chosen by ImageIndex or by ImageKey. ImageKey is simply the base Key. Each property setter
 * raises OnPropertyChanged only when the value actually changes. WriteXml and ReadXml move the
 * settings to and from a "bitmapIcon" element, with the image stored through XmlUtil. Clone and
 * Equals treat the image by content: the copy gets its own Image, and two icons are compared by
 * their encoded image data.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Util;


namespace C1.Framework
{
    public class C1BitmapIcon : C1Icon
    {
        private Stretch _stretch = Stretch.Fill;
        private ShowAsMonochrome _showAsMonochrome = ShowAsMonochrome.Auto;
        private Image _source;
        private object _imageList;
        /// <summary>
        /// The value -1 means that no image-list entry is chosen. This matches the DefaultValue of
        /// ImageIndex and the default used in the XML.
        /// </summary>
        private int _imageListIndex = -1;


        public C1BitmapIcon()
            : base()
        { }

        public C1BitmapIcon(string key)
            : base(key)
        {
        }

        public C1BitmapIcon(string key, Size size, Color color, Image image)
            : base(key, size, color)
        {
            Source = image;
        }

        /// <summary>
        /// The image list is kept as an object, and the constructor stores it as given without
        /// checking it.
        /// </summary>
        public C1BitmapIcon(string key, Size size, Color color, object imageList, int imageIndex)
            : base(key, size, color)
        {
            ImageList = imageList;
            ImageIndex = imageIndex;
        }

        [DefaultValue(null)]
        public Image Source
        {
            get
            {
                return _source;
            }

            // Changes are compared by reference, so assigning the same Image again raises no
            // notification.
            set
            {
                if (_source != value)
                {
                    _source = value;
                    OnPropertyChanged("Source");
                }
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(null)]
        public object ImageList
        {
            get
            {
                return _imageList;
            }

            set
            {
                if (_imageList != value)
                {
                    _imageList = value;
                    OnPropertyChanged("ImageList");
                }
            }
        }

        [RelatedImageList("ImageList")]
        [TypeConverter(typeof(System.Windows.Forms.ImageKeyConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(true)]
        public virtual string ImageKey
        {
            get
            {
                // Reads and writes the base Key, so ImageKey and Key are always the same value.
                // Only a real change raises "ImageKey".
                return Key;
            }
            set
            {
                if (Key != value)
                {
                    Key = value;
                    OnPropertyChanged("ImageKey");
                }
            }
        }

        [RelatedImageList("ImageList")]
        [TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(-1)]
        [Localizable(true)]
        public virtual int ImageIndex
        {
            get
            {
                return _imageListIndex;
            }
            set
            {
                if (_imageListIndex != value)
                {
                    _imageListIndex = value;
                    OnPropertyChanged("ImageIndex");
                }
            }
        }

        [DefaultValue(ShowAsMonochrome.Auto)]
        public ShowAsMonochrome ShowAsMonochrome
        {
            get
            {
                return _showAsMonochrome;
            }

            set
            {
                if (_showAsMonochrome != value)
                {
                    _showAsMonochrome = value;
                    OnPropertyChanged("ShowAsMonochrome");
                }
            }
        }

        [DefaultValue(Stretch.Fill)]
        public Stretch Stretch
        {
            get { return _stretch; }
            set
            {
                if (_stretch != value)
                {
                    _stretch = value;
                    OnPropertyChanged("Stretch");
                }
            }
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("bitmapIcon");

            // The image list is written only when it is a string. Any other image-list object is
            // left out of the XML.
            string imageList = ImageList as string;
            if (imageList != null)
                XmlUtil.Write(writer, "imageList", imageList, string.Empty);

            XmlUtil.Write(writer, "imageIndex", ImageIndex, -1);
            XmlUtil.Write(writer, "key", Key, string.Empty);

            // The colour is written as eight hex digits of its ARGB value. For example, opaque red
            // becomes "FFFF0000".
            if (!IsEmptyColor)
                writer.WriteAttributeString("color0x", Color.ToArgb().ToString("X8"));
            if (ShowAsMonochrome != ShowAsMonochrome.Auto)
                writer.WriteAttributeString("showAsMonochrome", ShowAsMonochrome.ToString());
            if (Stretch != Stretch.Fill)
                writer.WriteAttributeString("stretch", Stretch.ToString());
            // Each XmlUtil.Write call is given the property's default value, matching the defaults
            // that ReadXml passes to XmlUtil.Read.
            XmlUtil.Write(writer, "size", Size, Size.Empty);
            XmlUtil.Write(writer, "padding", Padding, C1.Framework.Thickness.Empty);
            XmlUtil.WriteImage(writer, "image", Source);

            writer.WriteEndElement();
        }

        public override void ReadXml(System.Xml.XmlNode node)
        {
            // Missing or empty imageList, key and color attributes leave the current values in
            // place.
            string str = XmlUtil.Read(node, "imageList", string.Empty);
            if (str.Length > 0)
                ImageList = str;

            str = XmlUtil.Read(node, "key", string.Empty);
            if (str.Length > 0)
                Key = str;

            str = XmlUtil.Read(node, "color0x", string.Empty);
            // With AllowHexSpecifier, "FFFF0000" parses to a negative Int32, and Color.FromArgb
            // reads it back as opaque red.
            if (str.Length > 0)
                Color = Color.FromArgb(Int32.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier));
            ImageIndex = XmlUtil.Read(node, "imageIndex", -1);

            // Unlike key or color, a missing showAsMonochrome or stretch resets the property to
            // its default. Enum.Parse throws if the text is not a member name.
            str = XmlUtil.Read(node, "showAsMonochrome", string.Empty);
            if (str.Length > 0)
                ShowAsMonochrome = (ShowAsMonochrome)Enum.Parse(typeof(ShowAsMonochrome), str);
            else
                ShowAsMonochrome = ShowAsMonochrome.Auto;

            str = XmlUtil.Read(node, "stretch", string.Empty);
            if (str.Length > 0)
                Stretch = (Stretch)Enum.Parse(typeof(Stretch), str);
            else
                Stretch = Stretch.Fill;

            Size = XmlUtil.Read(node, "size", Size.Empty);
            Padding = XmlUtil.Read(node, "padding", Framework.Thickness.Empty);

            Source = XmlUtil.ReadImage(node, "image");
        }

        public override object Clone()
        {
            // Source is cloned so that the copy owns a separate Image. ImageList is copied by
            // reference and is shared with the original.
            C1BitmapIcon clone = new C1BitmapIcon()
            {
                Color = Color,
                Key = Key,
                Padding = Padding,
                Size = Size,
                ImageIndex = ImageIndex,
                ImageList = ImageList,
                ShowAsMonochrome = ShowAsMonochrome,
                Source = (Image)this.Source?.Clone(),
                Stretch = Stretch,

            };

            return clone;
        }

        public override bool Equals(object obj)
        {
            C1BitmapIcon icon = obj as C1BitmapIcon;
            if ((icon != null) && Color.Equals(icon.Color) &&
                (((Key == null) && (icon.Key == null)) || ((Key != null) && Key.Equals(icon.Key))) &&
                Padding.Equals(icon.Padding) && Size.Equals(icon.Size) && ImageIndex.Equals(icon.ImageIndex) &&
                ((ImageList == null) && (icon.ImageList == null) || (ImageList != null) && ImageList.Equals(icon.ImageList)) &&
                ShowAsMonochrome.Equals(icon.ShowAsMonochrome) && Stretch.Equals(icon.Stretch))
            {
                // After every other property matches, two null images count as equal. Two non-null
                // images are compared through their Base64 encodings, so two separate objects with
                // the same image data are equal. If only one image is null, the method falls
                // through to false.
                if (Source == null && icon.Source == null)
                {
                    return true;
                }
                else if (Source != null && icon.Source != null)
                {
                    string s1 = BinarySerializer.ImageToBase64String(Source);
                    string s2 = BinarySerializer.ImageToBase64String(icon.Source);
                    return s1.Equals(s2);
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
