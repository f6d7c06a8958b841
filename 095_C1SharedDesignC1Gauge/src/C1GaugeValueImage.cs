/*
 * Pairs an image with either a gauge value or a pointer index. It works like C1GaugeValueColor but
 * holds a C1GaugeCustomImage instead of a colour. It acts as that image's owner: Gauge and
 * GaugeContainer lookups and redraw requests are passed on to its own owner, so image edits reach
 * the element that draws it. Load and Save persist value, pointer index and image in a valueImage
 * element. LoadView and SaveView persist only the image, under the ViewTag.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing;

namespace C1.Shared.Design.C1Gauge
{
    internal class C1GaugeValueImage : ICloneable, IDisposable, IGaugeElementOwner
    {
        private double _value = double.NaN;
        private double _innerValue;
        private IGaugeElementOwner _owner;
        private long _viewTag;
        private int _pointerIndex = -1;
        private C1GaugeCustomImage _customImage;
        private C1GaugeCustomImage _innerCustomImage;

        private int _position;

        public C1GaugeValueImage()
        {
            _viewTag = GaugeUtil.GenerateViewTag();
            // The custom image is created once and kept for this object's lifetime; the
            // CustomImage setter and Clone copy settings into it rather than replacing it.
            _customImage = new C1GaugeCustomImage(this);
        }

        /// <summary>
        /// Releases the owned custom image; the explicit IDisposable implementation calls this
        /// method.
        /// </summary>
        internal void Dispose()
        {
            _customImage.Dispose();
        }

        internal void Load(XmlNode node)
        {
            ViewTag = XmlUtil.ReadViewTag(node);
            Value = XmlUtil.Read(node, "value", double.NaN);
            PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);

            CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
        }

        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("valueImage");

            XmlUtil.WriteViewTag(writer, ViewTag);
            XmlUtil.Write(writer, "value", Value, double.NaN);
            XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);
            if (ShouldSerializeCustomImage())
            {
                CustomImage.Save(writer, "customImage");
            }

            writer.WriteEndElement();
        }

        internal void LoadView(XmlNode node)
        {
            CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
        }

        internal void SaveView(XmlWriter writer)
        {
            writer.WriteStartElement("valueImageView");

            XmlUtil.WriteViewTag(writer, ViewTag);
            if (ShouldSerializeCustomImage())
            {
                CustomImage.Save(writer, "customImage");
            }

            writer.WriteEndElement();
        }
       
        /// <summary>
        /// The clone gets a new ViewTag, no owner, no inner values and no InnerCustomImage; only
        /// value, pointer index and image settings are carried over.
        /// </summary>
        object ICloneable.Clone()
        {
            C1GaugeValueImage clone = new C1GaugeValueImage();
            clone._value = this._value;
            clone._pointerIndex = this._pointerIndex;
            clone._customImage.CopySettingsFrom(_customImage);
            return clone;
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }

        /// <summary>
        /// Returns null instead of throwing when no owner is attached; GaugeContainer below behaves
        /// the same way.
        /// </summary>
        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get
            {
                if (_owner != null)
                {
                    return _owner.Gauge;
                }
                else
                {
                    return null;
                }
            }
        }
        GaugeContainer IGaugeElementOwner.GaugeContainer
        {
            get
            {
                if (_owner != null)
                {
                    return _owner.GaugeContainer;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The invalidateCache flag from the image is ignored; Redraw always passes true upward.
        /// </summary>
        void IGaugeElementOwner.Redraw(bool invalidateCache)
        {
            Redraw();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Owner
        {
            get
            {
                return _owner;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public long ViewTag
        {
            get
            {
                return _viewTag;
            }
            set
            {
                _viewTag = value;
            }
        }

        [DefaultValue(double.NaN)]
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Equals treats NaN as equal to NaN, so assigning NaN to a NaN value does not
                // redraw.
                if (!_value.Equals(value))
                {
                    _value = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(-1)]
        public int PointerIndex
        {
            get
            {
                return _pointerIndex;
            }
            set
            {
                if (_pointerIndex != value)
                {
                    _pointerIndex = value;
                    Redraw();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(CustomImageExpandableConverter))]
        public C1GaugeCustomImage CustomImage
        {
            get
            {
                return _customImage;
            }
            set
            {
                // Null is ignored. Otherwise the settings are copied into the existing image,
                // which stays owned by this item.
                if (value != null)
                {
                    _customImage.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }
        protected bool ShouldSerializeCustomImage()
        {
            return GaugeUtil.ShouldSerializeObject(_customImage);
        }
        /// <summary>
        /// Clears only the common image name; all other image settings are left as they were.
        /// </summary>
        protected void ResetCustomImage()
        {
            _customImage.CommonImageName = String.Empty;
        }

        /// <summary>
        /// The label is the common image name if there is one, otherwise "Image" or "Empty"
        /// depending on whether a direct image is set. It is then prefixed as in C1GaugeValueColor,
        /// for example "[25]: Image", "&lt;1&gt;: Empty" or "[NaN]: name".
        /// </summary>
        public override string ToString()
        {
            string s = _customImage.CommonImageName;
            if (s.Length == 0)
            {
                if (_customImage.Image != null)
                {
                    s = "Image";
                }
                else
                {
                    s = "Empty";
                }
            }
            if (!double.IsNaN(_value))
            {
                s = String.Format("[{0}]: {1}", _value, s);
            }
            else if (_pointerIndex >= 0)
            {
                s = String.Format("<{0}>: {1}", _pointerIndex, s);
            }
            else
            {
                s = String.Format("[NaN]: {0}", s);
            }
            return s;
        }

        /// <summary>
        /// Plain storage that requests no redraw; this class itself never reads InnerValue or
        /// Position.
        /// </summary>
        internal double InnerValue
        {
            get
            {
                return _innerValue;
            }
            set
            {
                _innerValue = value;
            }
        }

        /// <summary>
        /// Not created here. It stays null until assigned and is not released by Dispose.
        /// </summary>
        internal C1GaugeCustomImage InnerCustomImage
        {
            get
            {
                return _innerCustomImage;
            }
            set
            {
                _innerCustomImage = value;
            }
        }

        internal int Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        internal IGaugeElementOwner OwnerInner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        internal void Redraw()
        {
            if (_owner != null)
            {
                _owner.Redraw(true);
            }
        }
    }
}
