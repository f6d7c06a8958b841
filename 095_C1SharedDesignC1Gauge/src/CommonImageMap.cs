#if MEAS_UI

using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
	#region ** CommonImageMap

	/// <summary>
	/// Represents a common settings for value image.
	/// </summary>
	internal class CommonImageMap : CommonItem, IGaugeElementOwner
	{
		#region ** Fields

		private long _viewTag;
		private ValueImageCollection _valueImages;

		#endregion

		#region ** Lifecycle

		public CommonImageMap()
		{
			_viewTag = GaugeUtil.GenerateViewTag();
			_valueImages = new ValueImageCollection(this);
		}

		// Frees all resources owned by this instance.
		internal override void Dispose()
		{
			_valueImages.ClearAndDispose();
		}

		#endregion

		#region IGaugeElementOwner implementation

		C1GaugeBase IGaugeElementOwner.Gauge
		{
			get
			{
				if (OwnerInner == null)
					return null;
				return OwnerInner.Gauge;
			}
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get
			{
				if (OwnerInner == null)
					return null;
				return OwnerInner.GaugeContainer;
			}
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			Redraw();
		}
		#endregion

		#region ** Serialization

		internal override void Load(System.Xml.XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			ViewTag = XmlUtil.ReadViewTag(node);
			ValueImages.ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("valueImages/valueImage"))
			{
				C1GaugeValueImage vi = new C1GaugeValueImage();
				ValueImages.Add(vi);
				vi.Load(n);
			}
		}

		internal override void Save(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("imageMap");
			XmlUtil.Write(writer, "name", Name, string.Empty);
			XmlUtil.WriteViewTag(writer, ViewTag);
			if (ShouldSerializeValueImages())
			{
				writer.WriteStartElement("valueImages");
				foreach (C1GaugeValueImage vi in ValueImages)
					vi.Save(writer);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		internal void LoadView(System.Xml.XmlNode node)
		{
			foreach (XmlNode n in node.SelectNodes("valueImages/valueImageView"))
			{
				long viewTag = XmlUtil.ReadViewTag(n);
				C1GaugeValueImage vi = ValueImages.SearchByViewTag(viewTag);
				if (vi != null)
					vi.LoadView(n);
			}
		}

		internal void SaveView(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("imageMapView");
			XmlUtil.WriteViewTag(writer, ViewTag);
			if (ShouldSerializeValueImages())
			{
				writer.WriteStartElement("valueImages");
				foreach (C1GaugeValueImage vi in ValueImages)
					vi.SaveView(writer);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		#endregion

		#region ** ICloneable

		internal override CommonItem CreateInstance()
		{
			return new CommonImageMap();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			foreach (C1GaugeValueImage vi in ((CommonImageMap)cbi)._valueImages)
				_valueImages.Add((C1GaugeValueImage)((ICloneable)vi).Clone());
		}
	
		#endregion

		#region ** Serializable Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public long ViewTag
		{
			get { return _viewTag; }
			set { _viewTag = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueImageCollection ValueImages
		{
			get { return _valueImages; }
		}
		protected bool ShouldSerializeValueImages()
		{
			return _valueImages.Count > 0;
		}

		#endregion
	}

	#endregion
}

#endif
