/*
 * Maps values to colors: a falloff mode plus an ordered collection of value colors whose changes
 * are routed back through this item. There are two XML forms. Load and Save write a full colorMap
 * element with name, view tag, falloff and every item. LoadView and SaveView write a colorMapView
 * element and match children to existing items by view tag. The items must therefore already
 * exist, normally from Load, before LoadView can apply their view state. Each instance gets a
 * generated view tag on construction, and Load overwrites it.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.UI;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
	internal class CommonColorMap : CommonItem, IGaugeElementOwner
	{
		#region Fields

		private long _viewTag;
		private ValueColorCollection _valueColors;
		private C1GaugeValueColorFalloff _valueColorFalloff = C1GaugeValueColorFalloff.Linear;

		#endregion

		#region Constructors

		public CommonColorMap()
		{
			_viewTag = GaugeUtil.GenerateViewTag();
			// The collection gets this map as its owner, so edits to items reach
			// IGaugeElementOwner.Redraw below and then this map's own owner.
			_valueColors = new ValueColorCollection(this);
		}

		#endregion

		#region IGaugeElementOwner implementation

		C1GaugeBase IGaugeElementOwner.Gauge
		{
			// Both lookups return null while the map is not attached to an owner.
			get { return OwnerInner != null ? OwnerInner.Gauge : null; }
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get { return OwnerInner != null ? OwnerInner.GaugeContainer : null; }
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			// The invalidateCache flag is dropped because CommonItem.Redraw always passes true to
			// the owner.
			Redraw();
		}

		#endregion

		#region Methods

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			ViewTag = XmlUtil.ReadViewTag(node);
			string s = XmlUtil.Read(node, "valueColorFalloff", string.Empty);
			if (s.Length > 0)
				ValueColorFalloff = (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff), s);
			else
				ValueColorFalloff = C1GaugeValueColorFalloff.Linear;
			// Clearing first means a repeated Load replaces the items instead of appending
			// duplicates.
			ValueColors.Clear();
			foreach (XmlNode child in node.SelectNodes("valueColors/valueColor"))
			{
				C1GaugeValueColor ci = new C1GaugeValueColor();
				// The item is added, and so gets its owner, before its own Load runs.
				ValueColors.Add(ci);
				ci.Load(child);
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("colorMap");
			XmlUtil.Write(writer, "name", Name, string.Empty);
			XmlUtil.WriteViewTag(writer, ViewTag);
			if (ValueColorFalloff != C1GaugeValueColorFalloff.Linear) writer.WriteAttributeString("valueColorFalloff", ValueColorFalloff.ToString());
			if (ShouldSerializeValueColors())
			{
				writer.WriteStartElement("valueColors");
				foreach (C1GaugeValueColor ci in ValueColors)
				{
					ci.Save(writer);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal void LoadView(XmlNode node)
		{
			// A missing attribute resets the falloff to Linear; unlike Load, the item collection
			// is not cleared here.
			string s = XmlUtil.Read(node, "valueColorFalloff", string.Empty);
			if (s.Length > 0)
				ValueColorFalloff = (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff), s);
			else
				ValueColorFalloff = C1GaugeValueColorFalloff.Linear;
			foreach (XmlNode child in node.SelectNodes("valueColors/valueColorView"))
			{
				long viewTag = XmlUtil.ReadViewTag(child);
				// A view entry whose tag matches no current item is skipped without error.
				C1GaugeValueColor ci = this.ValueColors.SearchByViewTag(viewTag);
				if (ci != null)
					ci.LoadView(child);
			}
		}

		internal void SaveView(XmlWriter writer)
		{
			writer.WriteStartElement("colorMapView");
			// The view form carries only the view tag and view state, not the name.
			XmlUtil.WriteViewTag(writer, ViewTag);
			if (ValueColorFalloff != C1GaugeValueColorFalloff.Linear) writer.WriteAttributeString("valueColorFalloff", ValueColorFalloff.ToString());
			if (ShouldSerializeValueColors())
			{
				writer.WriteStartElement("valueColors");
				foreach (C1GaugeValueColor ci in ValueColors)
				{
					ci.SaveView(writer);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonColorMap();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonColorMap cbcm = (CommonColorMap)cbi;
			this._valueColorFalloff = cbcm._valueColorFalloff;
			// Clones are appended without clearing, so the target should be empty, as it is when
			// reached from Clone via CreateInstance; Name and ViewTag are not copied.
			foreach (C1GaugeValueColor colorItem in cbcm._valueColors)
			{
				this._valueColors.Add((C1GaugeValueColor)((ICloneable)colorItem).Clone());
			}
		}

		#endregion

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		public long ViewTag
		{
			get { return _viewTag; }
			set { _viewTag = value; }
		}

		[DefaultValue(C1GaugeValueColorFalloff.Linear)]
		public C1GaugeValueColorFalloff ValueColorFalloff
		{
			get { return _valueColorFalloff; }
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
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ValueColorCollection ValueColors
		{
			get { return _valueColors; }
		}

		/// <summary>
		/// With no items, both Save and SaveView leave out the valueColors element.
		/// </summary>
		protected bool ShouldSerializeValueColors()
		{
			return _valueColors.Count > 0;
		}

		#endregion
	}
}
