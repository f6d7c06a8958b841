/*
 * Keeps a reusable, named collection of value images for a gauge and stores it in two forms. Save
 * and Load handle the full "imageMap" element, while SaveView and LoadView handle an
 * "imageMapView" element keyed by view tags. LoadView matches each view node to an image by that
 * image's own view tag and skips nodes with no match. It therefore has an effect only once Load or
 * other code has filled the collection with images carrying those tags. The item passes itself to
 * its ValueImageCollection, implements IGaugeElementOwner by forwarding gauge and container
 * lookups to its own owner, and turns redraw requests into its Redraw.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Xml;
using C1.Web.UI;

namespace C1.Shared.Design.C1Gauge
{
    internal class CommonImageMap : CommonItem, IGaugeElementOwner
    {
        private long _viewTag;
        private ValueImageCollection _valueImages;

        public CommonImageMap()
        {
            // Each new instance gets a generated tag. Load replaces it with the stored tag, and
            // CopySettingsFrom leaves it alone, so a copy keeps its own tag.
            this._viewTag = GaugeUtil.GenerateViewTag();
            this._valueImages = new ValueImageCollection(this);
        }

        internal override void Dispose()
        {
            this._valueImages.ClearAndDispose();
        }

        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get
            {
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
            this.Redraw();
        }

        internal override void Load(XmlNode node)
        {
            this.Name = XmlUtil.Read(node, "name", string.Empty);
            this.ViewTag = XmlUtil.ReadViewTag(node);

            // Existing images are disposed and removed first, so repeated loads do not pile up
            // entries. Each new image is added before its Load runs, and the order of the XML
            // nodes becomes the order of the collection.
            this.ValueImages.ClearAndDispose();
            foreach (XmlNode n in node.SelectNodes("valueImages/valueImage"))
            {
                C1GaugeValueImage x = new C1GaugeValueImage();
                this.ValueImages.Add(x);
                x.Load(n);
            }
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("imageMap");

            XmlUtil.Write(writer, "name", this.Name, string.Empty);
            XmlUtil.WriteViewTag(writer, this.ViewTag);

            // The valueImages wrapper is omitted for an empty collection; Load then finds no nodes
            // and leaves the collection empty.
            if (this.ShouldSerializeValueImages())
            {
                writer.WriteStartElement("valueImages");
                foreach (C1GaugeValueImage image in this.ValueImages)
                {
                    image.Save(writer);
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        internal void LoadView(XmlNode node)
        {
            foreach (XmlNode n in node.SelectNodes("valueImages/valueImageView"))
            {
                long vt = XmlUtil.ReadViewTag(n);
                // A node whose tag matches no image is skipped without error.
                C1GaugeValueImage vi = this.ValueImages.SearchByViewTag(vt);
                if (vi != null)
                {
                    vi.LoadView(n);
                }
            }
        }

        internal void SaveView(XmlWriter writer)
        {
            writer.WriteStartElement("imageMapView");
            
            XmlUtil.WriteViewTag(writer, this.ViewTag);

            if (this.ShouldSerializeValueImages())
            {
                writer.WriteStartElement("valueImages");
                foreach (C1GaugeValueImage image in this.ValueImages)
                {
                    image.SaveView(writer);
                }
                writer.WriteEndElement();
            }
            
            writer.WriteEndElement();
        }

        internal override CommonItem CreateInstance()
        {
            return new CommonImageMap();
        }

        internal override void CopySettingsFrom(CommonItem cbi)
        {
            CommonImageMap ci = (CommonImageMap)cbi;
            // One clone per source image is appended to the current collection through ICloneable.
            // ViewTag and Name are not copied.
            foreach (C1GaugeValueImage image in ci._valueImages)
            {
                this._valueImages.Add((C1GaugeValueImage)((ICloneable)image).Clone());
            }
        }

        /// <summary>
        /// The property is hidden from the property grid but still serialized by the designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public long ViewTag
        {
            get
            {
                return this._viewTag;
            }

            set
            {
                this._viewTag = value;
            }
        }

        /// <summary>
        /// The property is get-only. Designers serialize its contents, and ASP.NET stores it as a
        /// nested element inside the control's markup.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ValueImageCollection ValueImages
        {
            get
            {
                return this._valueImages;
            }
        }

        protected bool ShouldSerializeValueImages()
        {
            return (this._valueImages.Count > 0);
        }
    }
}
