/*
 * Exposes a reusable gauge image as a CommonItem by wrapping a C1GaugeCustomImage created with
 * this item as its owner. Every image property is a pass-through to that wrapped object, so
 * whatever checks its setters make apply here too. These properties are the size, the aspect and
 * size flags, rotate/flip, hue, saturation, lightness, opacity and the image itself. Through
 * IGaugeElementOwner, the item hands the wrapped image the gauge and container of its own owner
 * and turns redraw requests into its own Redraw. Load, Save and CopySettingsFrom all go through
 * the pass-through properties, and Dispose releases the wrapped image.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using C1.Web.UI;

namespace C1.Shared.Design.C1Gauge
{
    internal class CommonImage : CommonItem, IGaugeElementOwner
    {
        /// <summary>
        /// This object is assigned only in the constructor, so it exists for the item's whole
        /// lifetime. All image state lives in it rather than in fields of this class.
        /// </summary>
        private C1GaugeCustomImage _ci;

        public CommonImage()
        {
            // Passing this gives the new image this item as its owner object.
            this._ci = new C1GaugeCustomImage(this);
        }

        internal override void Dispose()
        {
            // Only the wrapped image is disposed, yet every property still forwards to that
            // disposed object afterwards.
            this._ci.Dispose();
        }

        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get
            {
                // An item that is not attached to an owner reports no gauge; the container lookup
                // below does the same.
                if (this.OwnerInner == null)
                {
                    return null;
                }
                return this.OwnerInner.Gauge;
            }
        }

        GaugeContainer IGaugeElementOwner.GaugeContainer
        {
            get
            {
                if (this.OwnerInner == null)
                {
                    return null;
                }

                return this.OwnerInner.GaugeContainer;
            }
        }

        void IGaugeElementOwner.Redraw(bool invalidateCache)
        {
            // The invalidateCache flag is ignored, so every request becomes a plain Redraw of this
            // item.
            this.Redraw();
        }

        internal override void Load(XmlNode node)
        {
            this.Name = XmlUtil.Read(node, "name", string.Empty);
            // Width and Height fall back to NaN, keepAspectRatio to true and keepSize to false,
            // the same defaults Save passes. Each assignment goes through the wrapped image's
            // setter.
            this.Width = XmlUtil.Read(node, "width", double.NaN);
            this.Height = XmlUtil.Read(node, "height", double.NaN);
            this.KeepAspectRatio = XmlUtil.Read(node, "keepAspectRatio", true);
            this.KeepSize = XmlUtil.Read(node, "keepSize", false);

            //load rotateFlipType
            string str = XmlUtil.Read(node, "rotateFlipType", string.Empty);
            if (str.Length > 0)
            {
                // An unknown name makes Enum.Parse throw ArgumentException, so the color
                // adjustments and the image after it are not loaded.
                this.RotateFlipType = (C1GaugeRotateFlipType)Enum.Parse(typeof(C1GaugeRotateFlipType), str);
            }
            else
            {
                this.RotateFlipType = C1GaugeRotateFlipType.RotateNoneFlipNone;
            }

            this.Hue = XmlUtil.Read(node, "hue", (double)0);
            this.Saturation = XmlUtil.Read(node, "saturation", (double)0);
            this.Lightness = XmlUtil.Read(node, "lightness", (double)0);
            this.Opacity = XmlUtil.Read(node, "opacity", (double)1);

            this.Image = XmlUtil.ReadImage(node, "image");
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("commonImage");

            XmlUtil.Write(writer, "name", this.Name, string.Empty);
            XmlUtil.Write(writer, "width", this.Width, double.NaN);
            XmlUtil.Write(writer, "height", this.Height, double.NaN);
            XmlUtil.Write(writer, "keepAspectRatio", this.KeepAspectRatio, true);
            XmlUtil.Write(writer, "keepSize", this.KeepSize, false);
            // RotateFlipType is written only when it differs from RotateNoneFlipNone, which is the
            // value Load uses when the attribute is missing.
            if (this.RotateFlipType != C1GaugeRotateFlipType.RotateNoneFlipNone)
            {
                writer.WriteAttributeString("rotateFlipType", this.RotateFlipType.ToString());
            }
            XmlUtil.Write(writer, "hue", this.Hue, (double)0);
            XmlUtil.Write(writer, "saturation", this.Saturation, (double)0);
            XmlUtil.Write(writer, "lightness", this.Lightness, (double)0);
            XmlUtil.Write(writer, "opacity", this.Opacity, (double)1);
            XmlUtil.WriteImage(writer, "image", this.Image);

            writer.WriteEndElement();
        }

        internal override CommonItem CreateInstance()
        {
            return new CommonImage();
        }

        internal override void CopySettingsFrom(CommonItem cbi)
        {
            // Unlike the other items in these files, this copy goes through the public properties,
            // so each value passes through the wrapped image's setters. Name is not copied, and
            // the Image object is shared with the source.
            CommonImage ci = (CommonImage)cbi;
            this.Width = ci.Width;
            this.Height = ci.Height;
            this.KeepAspectRatio = ci.KeepAspectRatio;
            this.KeepSize = ci.KeepSize;
            this.RotateFlipType = ci.RotateFlipType;
            this.Hue = ci.Hue;
            this.Saturation = ci.Saturation;
            this.Lightness = ci.Lightness;
            this.Opacity = ci.Opacity;
            this.Image = ci.Image;
        }

        /// <summary>
        /// This gives internal code direct access to the wrapped image, bypassing the pass-through
        /// properties.
        /// </summary>
        internal C1GaugeCustomImage CustomImage
        {
            get
            {
                return this._ci;
            }
        }

        [DefaultValue(double.NaN)]
        public double Width
        {
            get
            {
                return this._ci.Width;
            }

            set
            {
                this._ci.Width = value;
            }
        }

        [DefaultValue(double.NaN)]
        public double Height
        {
            get
            {
                return this._ci.Height;
            }

            set
            {
                this._ci.Height = value;
            }
        }

        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Image
        {
            get
            {
                return this._ci.Image;
            }

            set
            {
                this._ci.Image = value;
            }
        }

        [DefaultValue("")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string ImageBase64
        {
            get
            {
                // The current Image is encoded again on every read. The setter decodes the string
                // and assigns the result through Image, so the wrapped image receives the change.
                return GaugeUtil.ImageToString(this.Image);
            }

            set
            {
                this.Image = GaugeUtil.ImageFromString(value);
            }
        }

        [DefaultValue(true)]
        public bool KeepAspectRatio
        {
            get
            {
                return this._ci.KeepAspectRatio;
            }

            set
            {
                this._ci.KeepAspectRatio = value;
            }
        }

        [DefaultValue(false)]
        public bool KeepSize
        {
            get
            {
                return this._ci.KeepSize;
            }

            set
            {
                this._ci.KeepSize = value;
            }
        }

        [DefaultValue(C1GaugeRotateFlipType.RotateNoneFlipNone)]
        public C1GaugeRotateFlipType RotateFlipType
        {
            get
            {
                return this._ci.RotateFlipType;
            }

            set
            {
                this._ci.RotateFlipType = value;
            }
        }

        [DefaultValue((double)0)]
        public double Hue
        {
            get
            {
                return this._ci.Hue;
            }

            set
            {
                this._ci.Hue = value;
            }
        }

        [DefaultValue((double)0)]
        public double Saturation
        {
            get
            {
                return this._ci.Saturation;
            }

            set
            {
                this._ci.Saturation = value;
            }
        }

        [DefaultValue((double)0)]
        public double Lightness
        {
            get
            {
                return this._ci.Lightness;
            }

            set
            {
                this._ci.Lightness = value;
            }
        }

        [DefaultValue((double)1)]
        public double Opacity
        {
            get
            {
                return this._ci.Opacity;
            }

            set
            {
                this._ci.Opacity = value;
            }
        }
    }
}
