/*
 * Keeps a named, shareable map of value colors with a falloff mode, and acts as the owner those
 * colors report to for gauge lookup and redraws. Load and Save handle the full definition in a
 * "colorMap" element. LoadView and SaveView handle a "colorMapView" element keyed by view tags,
 * which updates colors already present rather than creating new ones. Each instance gets a fresh
 * view tag when it is built, and Load replaces it with the stored one, which is what lets a later
 * LoadView find the matching items.
 */
namespace C1.Shared.Design.C1Gauge
{
    using System;
    using System.Xml;
    using System.ComponentModel;
    using C1.Win.C1Gauge;

    internal class CommonColorMap : CommonItem, IGaugeElementOwner
    {
        private long _viewTag;
        private ValueColorCollection _valueColors;
        private C1GaugeValueColorFalloff _valueColorFalloff = C1GaugeValueColorFalloff.Linear;

        public CommonColorMap()
        {
            // Load overwrites this tag with the stored one; CopySettingsFrom leaves it alone.
            _viewTag = GaugeUtil.GenerateViewTag();
            // Passing this makes the color map the owner of every value color added, through the
            // IGaugeElementOwner members below.
            _valueColors = new ValueColorCollection(this);
        }

        /// <summary>
        /// Both gauge lookups pass through to the owner of this common item and return null while
        /// it is not attached.
        /// </summary>
        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get
            {
                if (OwnerInner == null)
                {
                    return null;
                }
                return OwnerInner.Gauge;
            }
        }

        GaugeContainer IGaugeElementOwner.GaugeContainer
        {
            get
            {
                if (OwnerInner == null)
                {
                    return null;
                }
                return OwnerInner.GaugeContainer;
            }
        }

        /// <summary>
        /// The invalidateCache flag is dropped, so every child request becomes a plain Redraw of
        /// this item.
        /// </summary>
        void IGaugeElementOwner.Redraw(bool invalidateCache)
        {
            Redraw();
        }

        internal override void Load(XmlNode node)
        {
            Name = XmlUtil.Read(node, "name", string.Empty);
            ViewTag = XmlUtil.ReadViewTag(node);
            string value = XmlUtil.Read(node, "valueColorFalloff", string.Empty);
            if (value.Length > 0)
            {
                ValueColorFalloff = (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff), value);
            }
            else
            {
                ValueColorFalloff = C1GaugeValueColorFalloff.Linear;
            }
            // Clearing first makes Load a full replacement: colors missing from the node are gone,
            // and a node with no valueColors element leaves the collection empty.
            ValueColors.Clear();
            foreach (XmlNode colorNode in node.SelectNodes("valueColors/valueColor"))
            {
                C1GaugeValueColor valueColor = new C1GaugeValueColor();
                // The color is added before it is loaded, so it already has its owner while its
                // own Load runs. Each Add also triggers a redraw through the collection.
                ValueColors.Add(valueColor);
                valueColor.Load(colorNode);
            }
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("colorMap");
            XmlUtil.Write(writer, "name", Name, string.Empty);
            XmlUtil.WriteViewTag(writer, ViewTag);
            if (ValueColorFalloff != C1GaugeValueColorFalloff.Linear)
            {
                writer.WriteAttributeString("valueColorFalloff", ValueColorFalloff.ToString());
            }
            // With no colors the valueColors element is left out entirely, and Load then reads
            // back an empty list because it clears before reading.
            if (ShouldSerializeValueColors())
            {
                writer.WriteStartElement("valueColors");
                foreach (C1GaugeValueColor element in ValueColors)
                {
                    element.Save(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Unlike Load, this neither clears nor adds. Each valueColorView is matched to an existing
        /// color by view tag, and tags with no match are skipped. Name and the map's own view tag
        /// are not read.
        /// </summary>
        internal void LoadView(XmlNode node)
        {
            string value = XmlUtil.Read(node, "valueColorFalloff", string.Empty);
            if (value.Length > 0)
            {
                ValueColorFalloff = (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff), value);
            }
            else
            {
                ValueColorFalloff = C1GaugeValueColorFalloff.Linear;
            }
            foreach (XmlNode colorNode in node.SelectNodes("valueColors/valueColorView"))
            {
                long viewTag = XmlUtil.ReadViewTag(colorNode);
                C1GaugeValueColor valueColor = ValueColors.SearchByViewTag(viewTag);
                if (valueColor != null)
                {
                    valueColor.LoadView(colorNode);
                }
            }
        }

        internal void SaveView(XmlWriter writer)
        {
            writer.WriteStartElement("colorMapView");
            XmlUtil.WriteViewTag(writer, ViewTag);
            if (ValueColorFalloff != C1GaugeValueColorFalloff.Linear)
            {
                writer.WriteAttributeString("valueColorFalloff", ValueColorFalloff.ToString());
            }
            if (ShouldSerializeValueColors())
            {
                writer.WriteStartElement("valueColors");
                foreach (C1GaugeValueColor element in ValueColors)
                {
                    element.SaveView(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        internal override CommonItem CreateInstance()
        {
            return new CommonColorMap();
        }

        /// <summary>
        /// Appends clones of the source colors to whatever this map already holds, without clearing
        /// first, and leaves ViewTag and Name as they are. The falloff field is set directly, so it
        /// raises no redraw, but each added clone does through the collection.
        /// </summary>
        internal override void CopySettingsFrom(CommonItem cbi)
        {
            CommonColorMap commonColorMap = (CommonColorMap)cbi;
            _valueColorFalloff = commonColorMap._valueColorFalloff;
            foreach (C1GaugeValueColor item in commonColorMap._valueColors)
            {
                // A clone is needed because a value color can have only one owner; adding the
                // source's own instance would throw in the collection's owner check.
                _valueColors.Add((C1GaugeValueColor)((ICloneable)item).Clone());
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

        [DefaultValue(C1GaugeValueColorFalloff.Linear)]
        public C1GaugeValueColorFalloff ValueColorFalloff
        {
            get
            {
                return _valueColorFalloff;
            }

            set
            {
                if (_valueColorFalloff != value)
                {
                    _valueColorFalloff = value;
                    Redraw();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ValueColorCollection ValueColors
        {
            get
            {
                return _valueColors;
            }
        }

        /// <summary>
        /// Serves as the designer's ShouldSerialize hook for ValueColors and as the check in both
        /// save methods.
        /// </summary>
        protected bool ShouldSerializeValueColors()
        {
            return _valueColors.Count > 0;
        }
    }
}
