/*
 * Holds a named color map: a falloff mode plus a collection of value/color entries. It can be
 * saved in full through Load and Save on a colorMap element, or as view data only through LoadView
 * and SaveView on a colorMapView element. Each map gets a long view tag from
 * GaugeUtils.NextUniqueId when it is built. The view methods use that tag and the entries' own
 * view tags to match saved view data to objects that already exist. The map implements IGaugeNode
 * by forwarding owner and host lookups to its own owner, and it passes itself to the
 * ValueColorCollection it creates.
 */
using System;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

using System.Resources;
using System.Xml;
using C1.Win.C1Gauge.Localization;
using System.ComponentModel;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Specifies the collection of colors and corresponding values used for coloring various elements.
    /// </summary>
    public class CommonColorMap : CommonItem, IGaugeNode
    {
        /// <summary>
        /// Identifies this map in view data. The constructor sets it to a fresh unique id, and Load
        /// overwrites it with the tag read from XML.
        /// </summary>
        private long _viewTag;
        private C1GaugeValueColorFalloff _valueColorFalloff = C1GaugeValueColorFalloff.Linear;
        private ValueColorCollection _valueColors;

        /// <summary>
        /// Creates new instance of <see cref="CommonColorMap"/> class.
        /// </summary>
        public CommonColorMap() : base()
        {
            this._viewTag = GaugeUtils.NextUniqueId();
            // The collection is created once here and never replaced, because ValueColors has no
            // setter. Loads and copies change its contents instead.
            this._valueColors = new ValueColorCollection(this);
        }

        #region Implementation of IGaugeNode

        /// <summary>
        /// Returns null while the map has no owner; otherwise it returns whatever the owner's
        /// NotifyOwner returns.
        /// </summary>
        C1GaugeBase IGaugeNode.NotifyOwner()
        {
            if (this.OwnerInner == null)
                return null;
            return OwnerInner.NotifyOwner();
        }

        GaugeContainer2 IGaugeNode.GetHost()
        {
            if (this.OwnerInner == null)
                return null;
            return OwnerInner.GetHost();
        }

        /// <summary>
        /// The invalidateCache argument is not passed on. NotifyOwner calls the owner's SetVisible
        /// with true in every case.
        /// </summary>
        void IGaugeNode.SetVisible(bool invalidateCache)
        {
            this.NotifyOwner();
        }

        #endregion

        #region Persistence

        /// <summary>
        /// Loads this <see cref="CommonColorMap"/> instance.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            // A full load reads the name, view tag and falloff, then rebuilds the entry list from
            // the valueColors/valueColor children.
            this.Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
            this.ViewTag = GaugeXmlHelper.ReadViewTag(node);
            string valueColorFalloff = GaugeXmlHelper.ReadStringAttribute(node, "valueColorFalloff", string.Empty);
            // An unknown falloff name makes Enum.Parse throw before the Clear below runs, so the
            // entries from before the call stay in place.
            if (valueColorFalloff.Length > 0)
                this.ValueColorFalloff = (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff), valueColorFalloff);
            else
                this.ValueColorFalloff = C1GaugeValueColorFalloff.Linear;
            // Clearing first makes Load replace the entries instead of adding to them. New entries
            // are added in document order.
            this.ValueColors.Clear();
            foreach (XmlNode childNode in node.SelectNodes("valueColors/valueColor"))
            {
                // Each entry is added to the collection first, and LoadXml then reads its
                // settings.
                C1GaugeValueColor valueColor = new C1GaugeValueColor();
                this.ValueColors.Add(valueColor);
                valueColor.LoadXml(childNode);
            }

        }

        /// <summary>
        /// Serializes this <see cref="CommonColorMap"/> instance.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("colorMap");
            
            GaugeXmlHelper.WriteStringAttribute(writer, "name", this.Name, string.Empty);
            GaugeXmlHelper.WriteViewTag(writer, this.ViewTag);
            if (this.ValueColorFalloff != C1GaugeValueColorFalloff.Linear)
                writer.WriteAttributeString("valueColorFalloff", this.ValueColorFalloff.ToString());

            // An empty collection writes no valueColors element; Load then finds no children and
            // leaves the list empty.
            if (this.ShouldSerializeValueColors())
            {
                writer.WriteStartElement("valueColors");
                foreach (C1GaugeValueColor valueColor in this.ValueColors)
                    valueColor.SaveXml(writer);
                writer.WriteEndElement();
            }
            
            writer.WriteEndElement();
        }

        /// <summary>
        /// Applies view data to entries that already exist. Unlike Load, it does not clear the
        /// collection, it does not read the map's own view tag, and it skips any valueColorView
        /// whose tag matches no entry.
        /// </summary>
        internal void LoadView(XmlNode node)
        {
            string valueColorFalloff = GaugeXmlHelper.ReadStringAttribute(node, "valueColorFalloff", string.Empty);
            if (valueColorFalloff.Length > 0)
                this.ValueColorFalloff = (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff), valueColorFalloff);
            else
                this.ValueColorFalloff = C1GaugeValueColorFalloff.Linear;
            foreach (XmlNode childNode in node.SelectNodes("valueColors/valueColorView"))
            {
                long valueColorViewTag = GaugeXmlHelper.ReadViewTag(childNode);
                // Matching is by view tag, so entries must already carry the tags that SaveView
                // wrote for them, or their view data is skipped.
                C1GaugeValueColor valueColor = this.ValueColors.FindByViewTag(valueColorViewTag);
                if (valueColor != null)
                {
                    valueColor.LoadViewXml(childNode);
                }
            }
        }

        /// <summary>
        /// Writes the map's view tag, its falloff and each entry's view data, which LoadView reads
        /// back. The name is not written.
        /// </summary>
        internal void SaveView(XmlWriter writer)
        {
            writer.WriteStartElement("colorMapView");

            GaugeXmlHelper.WriteViewTag(writer, this.ViewTag);
            if (this.ValueColorFalloff != C1GaugeValueColorFalloff.Linear)
                writer.WriteAttributeString("valueColorFalloff", this.ValueColorFalloff.ToString());

            if (this.ShouldSerializeValueColors())
            {
                writer.WriteStartElement("valueColors");
                foreach (C1GaugeValueColor valueColor in this.ValueColors)
                    valueColor.SaveViewXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        #endregion

        internal override CommonItem CreateInstance()
        {
            return new CommonColorMap();
        }

        /// <summary>
        /// Adds a clone of each source entry to this map's collection, so the two maps do not share
        /// entry objects. The view tag is not copied, so the copy keeps the unique tag from its own
        /// constructor. Name is not copied either.
        /// </summary>
        internal override void CopySettingsFrom(CommonItem cbi)
        {
            CommonColorMap cm = (CommonColorMap)cbi;
            this._valueColorFalloff = cm._valueColorFalloff;
            foreach (C1GaugeValueColor valueColor in cm._valueColors)
                this._valueColors.Add((C1GaugeValueColor)((ICloneable)valueColor).Clone());
        }

        #region Public Properties

        /// <summary>
        /// Associated unique view tag for this common control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public long ViewTag
        {
            get
            {
                return this._viewTag;
            }
            // Assigning a new tag does not call NotifyOwner.
            set
            {
                this._viewTag = value;
            }
        }

        /// <summary>
        /// Gets or sets falloff of value colors.
        /// </summary>
        [C1Category("ColorMap")]
        [DefaultValue(C1GaugeValueColorFalloff.Linear)]
        [C1Description("CommonColorMap.ValueColorFalloff", "Specifies the blending mode for value colors.")]
        public C1GaugeValueColorFalloff ValueColorFalloff
        {
            get
            {
                return this._valueColorFalloff;
            }
            set
            {
                if (this._valueColorFalloff != value)
                {
                    this._valueColorFalloff = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Contains a set of colors with their corresponding values.
        /// </summary>
        [C1Category("ColorMap")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("CommonColorMap.ValueColors", "Collection of values with their associated colors.")]
        public ValueColorCollection ValueColors
        {
            get
            {
                return this._valueColors;
            }
        }
        #endregion

        #region Designer Serialization

        /// <summary>
        /// Indicates whether ValueColors property should be serialized.
        /// </summary>
        protected bool ShouldSerializeValueColors()
        {
            // Count decides whether Save and SaveView write a valueColors element at all.
            return this._valueColors.Count > 0;
        }
        #endregion
    }
}
