/*
 * Keeps a named list of value-to-image entries for a gauge item and stores it in two XML forms:
 * Save and Load handle the full "imageMap" element, while SaveViewImages and LoadViewImages handle
 * per-view "imageMapView" data. LoadViewImages matches view data to entries already in ValueImages
 * by view tag, so Load must fill the collection first. The IGaugeNode methods pass notifications
 * and host lookups up through OwnerInner, and return null when there is no owner.
 */
using System;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Xml;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents a wrapper around native C1GaugeImageMap, for data storage and interaction with design-time UI.
	/// </summary>
	public class CommonImageMap : CommonItem, IGaugeNode
	{
		#region Fields

		/// <summary>
		/// Set from GaugeUtils.NextUniqueId in the constructor; Load replaces it with the stored
		/// tag.
		/// </summary>
		long _viewTag;
        ValueImageCollection _valueImages;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating the number that is used by the C1Gauge control to indicate different views when using it in Compact Framework applications.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public long ViewTag
		{
			get { return _viewTag; }
			set { _viewTag = value; }
		}

		/// <summary>
		/// Gets the collection of values with their associated images.
		/// </summary>
		[C1Category("ImageMap")]
		[C1Description("CommonImageMap.ValueImages", "Collection of values with their associated images.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueImageCollection ValueImages
		{
			get { return _valueImages; }
		}

		/// <summary>
		/// Also used by Save and SaveViewImages, so an empty collection writes no "valueImages"
		/// element at all; loading such XML finds no nodes and leaves the collection empty.
		/// </summary>
		protected bool ShouldSerializeValueImages()
		{
			return _valueImages.Count > 0;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a new instance of the <see cref="CommonImageMap"/> class.
		/// </summary>
		public CommonImageMap()
		{
			_viewTag = GaugeUtils.NextUniqueId();
			_valueImages = new ValueImageCollection(this);
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Disposes of the resources (other than memory) used by the value images.
		/// </summary>
		internal override void Dispose()
		{
			// Entries are disposed as well as removed, so the collection must not be used to hand
			// entries to another owner before this call.
			_valueImages.ClearAndDispose();
		}

        C1GaugeBase IGaugeNode.NotifyOwner()
        {
            if (OwnerInner == null)
            {
                return null;
            }
            return OwnerInner.NotifyOwner();
        }

        GaugeContainer2 IGaugeNode.GetHost()
        {
            if (OwnerInner == null)
            {
                return null;
            }
            return OwnerInner.GetHost();
        }

        /// <summary>
        /// invalidateCache is ignored; the call only forwards a notification through NotifyOwner.
        /// </summary>
        void IGaugeNode.SetVisible(bool invalidateCache)
        {
            NotifyOwner();
        }

		internal override void Load(XmlNode node)
		{
			Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
			ViewTag = GaugeXmlHelper.ReadViewTag(node);
			// Clearing first makes loaded entries replace the current ones instead of being
			// appended, and releases the old entries' resources.
			ValueImages.ClearAndDispose();
			foreach (XmlNode valueImageNode in node.SelectNodes("valueImages/valueImage"))
			{
				C1GaugeValueImage valueImage = new C1GaugeValueImage();
				ValueImages.Add(valueImage);
				valueImage.LoadXml(valueImageNode);
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("imageMap");
			GaugeXmlHelper.WriteStringAttribute(writer, "name", Name, string.Empty);
			GaugeXmlHelper.WriteViewTag(writer, ViewTag);
			if (ShouldSerializeValueImages())
			{
				writer.WriteStartElement("valueImages");
				foreach (C1GaugeValueImage valueImage in ValueImages)
				{
					valueImage.SaveXml(writer);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal void LoadViewImages(XmlNode viewNode)
		{
			foreach (XmlNode valueImageViewNode in viewNode.SelectNodes("valueImages/valueImageView"))
			{
				// View nodes whose tag matches no existing entry are skipped, so view data never
				// creates new entries.
				long tag = GaugeXmlHelper.ReadViewTag(valueImageViewNode);
				C1GaugeValueImage valueImage = ValueImages.FindByViewTag(tag);
				if (valueImage != null)
				{
					valueImage.LoadViewXml(valueImageViewNode);
				}
			}
		}

		internal void SaveViewImages(XmlWriter writer)
		{			
			writer.WriteStartElement("imageMapView");
			GaugeXmlHelper.WriteViewTag(writer, ViewTag);
			if (ShouldSerializeValueImages())
			{
				writer.WriteStartElement("valueImages");
				foreach (C1GaugeValueImage valueImage in ValueImages)
				{
					valueImage.SaveViewXml(writer);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonImageMap();
		}

		/// <summary>
		/// Entries are cloned and appended without clearing this map, so copying a three-entry map
		/// into a two-entry map leaves five entries; Name and ViewTag are not copied. A source that
		/// is not a CommonImageMap throws InvalidCastException at the cast.
		/// </summary>
		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonImageMap commonImgMap = (CommonImageMap)cbi;
			foreach (C1GaugeValueImage valueImage in commonImgMap.ValueImages)
			{
                this.ValueImages.Add((C1GaugeValueImage)((ICloneable)valueImage).Clone());
			}
		}

		#endregion
	}
}
