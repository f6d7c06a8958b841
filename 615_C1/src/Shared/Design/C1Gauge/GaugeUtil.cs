/*
 * Reads and writes gauge shape settings as XML attributes, and holds the abstract base class
 * shared by gauge shapes. XmlUtil writes an attribute only when its value differs from a given
 * default, and its Read overloads return that same default when the attribute is missing, so a
 * save and load round trip restores omitted values. C1GaugeBaseShape loads its attributes and then
 * its child elements, and saves in the same order inside one element named by the subclass. Its
 * state changes reach the display through its owner's Redraw. Its clipping and hot spot helpers
 * also go through the owner, so they need an owner to be set first.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.Serialization;
using System.Web.UI;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Image = System.Drawing.Image;

namespace C1.Shared.Design.C1Gauge
{
	internal static class XmlUtil
	{
		private const string FileAttSuffix = "File";
		private const string Base64AttSuffix = "Base64";

		/// <summary>
		/// Shared element with no attributes or children, handed out in place of a missing sub-node
		/// so callers can read from it and get every default.
		/// </summary>
		private static XmlElement _emptyNode;

		static XmlUtil()
		{
			_emptyNode = (new XmlDocument()).CreateElement("dummy");
		}

		internal static XmlElement EmptyNode
		{
			get { return _emptyNode; }
		}

		internal static XmlNode GetSubNode(XmlNode node, string subNodeName)
		{
			XmlNode subNode = node.SelectSingleNode(subNodeName);
			if (subNode == null) subNode = _emptyNode;
			return subNode;
		}

		/// <summary>
		/// Missing attributes yield defVal; a present but malformed value makes Parse throw rather
		/// than fall back to the default.
		/// </summary>
		internal static bool Read(XmlNode node, string attName, bool defVal)
		{
			XmlAttribute att = node.Attributes[attName];
			return (att != null) ? bool.Parse(att.Value) : defVal;
		}

		/// <summary>
		/// Parses with the current culture, which matches the culture the Write overloads use
		/// through ToString().
		/// </summary>
		internal static double Read(XmlNode node, string attName, double defVal)
		{
			XmlAttribute att = node.Attributes[attName];
			return (att != null) ? double.Parse(att.Value) : defVal;
		}

		internal static float Read(XmlNode node, string attName, float defVal)
		{
			XmlAttribute att = node.Attributes[attName];
			return (att != null) ? float.Parse(att.Value) : defVal;
		}

		internal static int Read(XmlNode node, string attName, int defVal)
		{
			XmlAttribute att = node.Attributes[attName];
			return (att != null) ? int.Parse(att.Value) : defVal;
		}

		internal static string Read(XmlNode node, string attName, string defVal)
		{
			XmlAttribute att = node.Attributes[attName];
			return (att != null) ? att.Value : defVal;
		}

		/// <summary>
		/// A file reference is tried first; a relative path is resolved against the directory of
		/// the node's BaseURI. If no such file exists, the Base64 attribute is tried next, and null
		/// comes back when neither gives an image.
		/// </summary>
		internal static Image ReadImage(XmlNode node, string prefix)
		{
			XmlAttribute att;

			att = node.Attributes[prefix + FileAttSuffix];
			if (att != null)
			{
				string fileName = att.Value;
				if (!Path.IsPathRooted(fileName) && node.BaseURI.Length > 0)
				{
					string baseDirName = Path.GetDirectoryName(node.BaseURI);
					// oddly, node.BaseURI starts with "file:\\", which causes Path.Combine to do something odd.
					if (baseDirName.StartsWith(@"file:\")) baseDirName = baseDirName.Substring(6);
					// For example, a BaseURI directory of C:\gauges with "face.png" resolves to
					// C:\gauges\face.png.
					fileName = Path.Combine(baseDirName, fileName);
				}
				if (File.Exists(fileName))
				{
					return Image.FromFile(fileName);
				}
			}

			att = node.Attributes[prefix + Base64AttSuffix];
			if (att != null)
			{
				byte[] bytes = Convert.FromBase64String(att.Value);
				System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes);
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f =
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				// The binder limits deserialization to Bitmap and Metafile; any other type name
				// throws SerializationException, and a non-Image result becomes null through the
				// cast.
				f.Binder = new ImageOnlyBinder();
				return f.Deserialize(ms) as Image;
			}
			return null;
		}

		/// <summary>
		/// Matches on the full type name only and ignores assemblyName.
		/// </summary>
		private sealed class ImageOnlyBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(Bitmap).FullName) return typeof(Bitmap);
				if (typeName == typeof(System.Drawing.Imaging.Metafile).FullName) return typeof(System.Drawing.Imaging.Metafile);
				throw new SerializationException(typeName);
			}
		}

		/// <summary>
		/// Reads the tag as hexadecimal, so "FF" gives 255. A missing or empty attribute gets a
		/// newly generated tag instead.
		/// </summary>
		internal static long ReadViewTag(XmlNode node)
		{
			XmlAttribute att = node.Attributes["viewTag"];
			if (att != null && att.Value.Length > 0)
			{
				return long.Parse(att.Value, System.Globalization.NumberStyles.HexNumber);
			}
			return GaugeUtil.GenerateViewTag();
		}

		internal static void Write(XmlWriter writer, string attName, bool value, bool defVal)
		{
			if (value != defVal)
			{
				writer.WriteAttributeString(attName, value.ToString());
			}
		}

		internal static void Write(XmlWriter writer, string attName, double value, double defVal)
		{
			if (!value.Equals(defVal))
			{
				writer.WriteAttributeString(attName, value.ToString());
			}
		}

		internal static void Write(XmlWriter writer, string attName, float value, float defVal)
		{
			if (!value.Equals(defVal))
			{
				writer.WriteAttributeString(attName, value.ToString());
			}
		}

		internal static void Write(XmlWriter writer, string attName, int value, int defVal)
		{
			if (value != defVal)
			{
				writer.WriteAttributeString(attName, value.ToString());
			}
		}

		/// <summary>
		/// Null is treated as empty, so a null value with an empty default writes nothing.
		/// </summary>
		internal static void Write(XmlWriter writer, string attName, string value, string defVal)
		{
			if (value == null) value = String.Empty;
			if (value != defVal)
			{
				writer.WriteAttributeString(attName, value);
			}
		}

		/// <summary>
		/// Only the Base64 form is written, never the file form; a null image writes no attribute
		/// at all.
		/// </summary>
		internal static void WriteImage(System.Xml.XmlWriter writer, string prefix, Image image)
		{
			if (image != null)
			{
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f =
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				f.Serialize(ms, image);
				// GetBuffer returns the whole internal buffer, which can be longer than the data,
				// so the encoded range is cut to ms.Length.
				string contents = Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
				writer.WriteAttributeString(prefix + Base64AttSuffix, contents);
			}
		}

		internal static void WriteViewTag(XmlWriter writer, long value)
		{
			// Uppercase hex, for example 255 becomes "FF", the form ReadViewTag parses back.
			writer.WriteAttributeString("viewTag", value.ToString("X"));
		}
	}

	internal abstract class C1GaugeBaseShape : ICloneable, IDisposable, IGaugeHitTestableItem, IGaugeElementOwner
	{
		internal const string Name_AttName = "name";
		internal const string Visible_AttName = "visible";
		internal const string HitTestable_AttName = "hitTestable";
		internal const string CenterPointX_AttName = "centerPointX";
		internal const string CenterPointY_AttName = "centerPointY";
		internal const string Viewport_SubNodeName = "viewport";
		internal const bool Visible_Default = true;
		internal const bool HitTestable_Default = true;
		internal const double CenterPointX_Default = 0.5;
		internal const double CenterPointY_Default = 0.5;

		private IFaceCoverOwner _owner;
		private double _centerPointX = CenterPointX_Default;
		private double _centerPointY = CenterPointY_Default;
		private C1GaugeViewport _viewport;
		private ClippingCollection _clippings;
		private string _name = String.Empty;
		private bool _visible = true;
		private bool _hitTestable = true;

		/// <summary>
		/// Every shape owns one viewport and one clipping collection for its whole lifetime; both
		/// properties are read-only.
		/// </summary>
		public C1GaugeBaseShape()
		{
			_viewport = new C1GaugeViewport(this);
			_clippings = new ClippingCollection(this);
		}

		internal virtual void Dispose()
		{
			// nop. virtual.
		}

		#region XML load/save

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Load(XmlDocument doc)
		{
			// If the document has no root element named by the subclass, the shape is left
			// unchanged.
			XmlNode mainNode = doc.SelectSingleNode(GetXmlNodeName());
			if (mainNode != null) Load(mainNode);
		}

		internal void Load(XmlNode node)
		{
			LoadAttributes(node);
			LoadElements(node);
		}

		/// <summary>
		/// A missing attribute resets its property to the default rather than keeping the current
		/// value. Going through the setters can trigger redraws while loading.
		/// </summary>
		internal virtual void LoadAttributes(XmlNode node)
		{
			Name = XmlUtil.Read(node, Name_AttName, String.Empty);
			Visible = XmlUtil.Read(node, Visible_AttName, Visible_Default);
			HitTestable = XmlUtil.Read(node, HitTestable_AttName, HitTestable_Default);
			CenterPointX = XmlUtil.Read(node, CenterPointX_AttName, CenterPointX_Default);
			CenterPointY = XmlUtil.Read(node, CenterPointY_AttName, CenterPointY_Default);
		}

		internal virtual void LoadElements(XmlNode node)
		{
			// When there is no viewport node, the empty shared element is passed, so the viewport
			// loads all of its defaults.
			this.Viewport.Load(XmlUtil.GetSubNode(node, Viewport_SubNodeName));
			// Existing clippings are dropped so the loaded list replaces the old one instead of
			// adding to it. Each new clipping is added to the collection before its settings are
			// loaded.
			this.Clippings.Clear();
			foreach (XmlNode clippingNode in node.SelectNodes("clippings/clipping"))
			{
				C1GaugeClipping clipping = new C1GaugeClipping();
				this.Clippings.Add(clipping);
				clipping.Load(clippingNode);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Save(XmlWriter writer)
		{
			writer.WriteStartElement(GetXmlNodeName());
			SaveAttributes(writer);
			SaveElements(writer);
			writer.WriteEndElement();
		}

		internal virtual void SaveAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, Name_AttName, this.Name, String.Empty);
			XmlUtil.Write(writer, Visible_AttName, this.Visible, Visible_Default);
			XmlUtil.Write(writer, HitTestable_AttName, this.HitTestable, HitTestable_Default);
			XmlUtil.Write(writer, CenterPointX_AttName, this.CenterPointX, CenterPointX_Default);
			XmlUtil.Write(writer, CenterPointY_AttName, this.CenterPointY, CenterPointY_Default);
		}

		internal virtual void SaveElements(XmlWriter writer)
		{
			// The viewport and clippings elements are left out when they hold nothing to save, and
			// LoadElements then falls back to defaults and an empty list.
			if (this.ShouldSerializeViewport())
			{
				this.Viewport.Save(writer, Viewport_SubNodeName);
			}
			if (this.ShouldSerializeClippings())
			{
				writer.WriteStartElement("clippings");
				foreach (C1GaugeClipping clipping in this.Clippings)
				{
					clipping.Save(writer);
				}
				writer.WriteEndElement();
			}
		}
		#endregion

		#region ICloneable, IDisposable
		object ICloneable.Clone()
		{
			// CreateInstance supplies a fresh object of the concrete type. Settings are then
			// copied field by field, so no setter and no redraw runs during the copy.
			C1GaugeBaseShape cloned = this.CreateInstance();
			cloned.CopySettingsFrom(this);
			return cloned;
		}

		internal virtual void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			this._visible = shape._visible;
			this._hitTestable = shape._hitTestable;
			this._centerPointX = shape._centerPointX;
			this._centerPointY = shape._centerPointY;
			this._viewport.CopySettingsFrom(shape._viewport);
			// Each clipping is cloned before it is appended, so the copy never shares clipping
			// objects with the source.
			foreach (C1GaugeClipping clipping in shape._clippings)
			{
				this._clippings.Add((C1GaugeClipping)((ICloneable)clipping).Clone());
			}
		}

		void IDisposable.Dispose()
		{
			this.Dispose();
		}
		#endregion

		#region IGaugeHitTestableItem

		bool IGaugeHitTestableItem.IsHitTestable()
		{
			// True only when the shape's own flag is set and the owner is either a GaugeContainer
			// or an enabled C1GaugeBase; a shape with no owner is never hit-testable.
			return ((_owner is GaugeContainer || _owner is C1GaugeBase && ((C1GaugeBase)_owner).IsEnabled()) && _hitTestable);
		}

		#endregion

		#region IGaugeElementOwner

		C1GaugeBase IGaugeElementOwner.Gauge
		{
			get { return _owner == null ? null : _owner.Gauge; }
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get { return _owner == null ? null : _owner.GaugeContainer; }
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			// Forwards to Redraw(), which always invalidates the cache whatever invalidateCache
			// says.
			Redraw();
		}
		#endregion

		#region Public properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
		{
			// For a container owner, the hosting object is returned instead of the container;
			// otherwise the raw owner, which may be null.
			get
			{
				if (_owner is GaugeContainer)
				{
					return ((GaugeContainer)_owner).Host;
				}
				return _owner;
			}
		}

		[DefaultValue(true)]
		public bool HitTestable
		{
			get { return _hitTestable; }
			set { _hitTestable = value; }
		}

		[DefaultValue("")]
		public string Name
		{
			get { return _name; }
			// Null becomes empty, and a redraw happens only when the name actually changes.
			set
			{
				if (value == null) value = String.Empty;
				if (!_name.Equals(value))
				{
					_name = value;
					Redraw();
				}
			}
		}

		[DefaultValue(CenterPointX_Default)]
		public double CenterPointX
		{
			get { return _centerPointX; }
			set
			{
				// NaN is ignored and the range is not checked. The value is a fraction of the
				// paint width, see GetCenterX.
				if (_centerPointX != value && !double.IsNaN(value))
				{
					_centerPointX = value;
					Redraw();
				}
			}
		}

		[DefaultValue(CenterPointY_Default)]
		public double CenterPointY
		{
			get { return _centerPointY; }
			set
			{
				if (_centerPointY != value && !double.IsNaN(value))
				{
					_centerPointY = value;
					Redraw();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public C1GaugeViewport Viewport
		{
			get { return _viewport; }
		}

		protected bool ShouldSerializeViewport()
		{
			return GaugeUtil.ShouldSerializeObject(_viewport);
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ClippingCollection Clippings
		{
			get { return _clippings; }
		}

		protected bool ShouldSerializeClippings()
		{
			return _clippings.Count > 0;
		}

		[DefaultValue(true)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					if (_owner != null)
					{
						// Calls the owner directly instead of Redraw(), because Redraw() does
						// nothing while the shape is hidden and hiding it would then never
						// repaint.
						_owner.Redraw(true);
					}
				}
			}
		}

		/// <summary>
		/// Builds a label from the short type name, for example "Needle [main]
		/// [gauge1.FaceShapes(2)]" for a shape named main at index 2 of gauge1's face shapes.
		/// </summary>
		public override string ToString()
		{
			string s = this.GetType().ToString();
			s = s.Substring(s.LastIndexOf('.') + 1);

			string name = this.Name;
			string gaugeName = string.Empty;
			string faceOrCover = string.Empty;
			int idx = -1;

			if (_owner is C1GaugeBase)
			{
				C1GaugeBase gauge = (C1GaugeBase)_owner;
				gaugeName = gauge.Name;
				// Without a gauge name no index is looked up, so only the name, if any, is
				// appended.
				if (gaugeName.Length > 0)
				{
					idx = gauge.FaceShapes.IndexOf(this);
					if (idx >= 0)
					{
						faceOrCover = ".FaceShapes";
					}
					else
					{
						// If the shape is in neither list, idx stays -1 and the label falls back
						// to the name alone.
						idx = gauge.CoverShapes.IndexOf(this);
						faceOrCover = ".CoverShapes";
					}
				}
			}
			else if (_owner is GaugeContainer)
			{
				GaugeContainer container = (GaugeContainer)_owner;
				IComponent comp = (container.Host as IComponent);
				// A container's name comes from the host component's site, which exists only when
				// the host is sited.
				if (comp != null && comp.Site != null)
				{
					gaugeName = comp.Site.Name;
				}
				if (gaugeName.Length > 0)
				{
					idx = container.FaceShapes.IndexOf(this);
					if (idx >= 0)
					{
						faceOrCover = ".FaceShapes";
					}
					else
					{
						idx = container.CoverShapes.IndexOf(this);
						faceOrCover = ".CoverShapes";
					}
				}
			}
			if (idx >= 0)
			{
				if (name.Length > 0)
				{
					s = string.Format("{0} [{1}] [{2}{3}({4})]", s, name, gaugeName, faceOrCover, idx);
				}
				else
				{
					s = string.Format("{0} [{1}{2}({3})]", s, gaugeName, faceOrCover, idx);
				}
			}
			else if (name.Length > 0)
			{
				s = string.Format("{0} [{1}]", s, name);
			}
			return s;
		}
		#endregion

		#region Internal properties

		internal IFaceCoverOwner OwnerInner
		{
			// The only place in this class where the owner is assigned.
			get { return _owner; }
			set { _owner = value; }
		}

		internal float GetCenterX(BasePaintInfo spi)
		{
			// For example, a width of 200, a CenterPointX of 0.5 and an OffsetX of 10 give 110.
			return (float)(spi.Width * CenterPointX + spi.OffsetX);
		}

		internal float GetCenterY(BasePaintInfo spi)
		{
			return (float)(spi.Height * CenterPointY + spi.OffsetY);
		}
		#endregion

		#region Abstract methods

		internal abstract string GetXmlNodeName();

		internal abstract C1GaugeBaseShape CreateInstance();

		internal abstract void DrawShape(Graphics g, BasePaintInfo spi);
		#endregion

		#region Utility methods

		internal void UpdateClipping(Graphics g)
		{
			// Requires an owner with a container; with no owner this throws. Shapes that are not
			// C1GaugeFilledShape pass null as the filled shape.
			_owner.GaugeContainer.UpdateClipping(g, _owner, this as C1GaugeFilledShape, _clippings);
		}

		internal void ResetClipping(Graphics g)
		{
			_owner.GaugeContainer.ResetClipping(g);
		}

		internal void AddSpot(HitTestSpot spot)
		{
			// Registers the spot in the container's shared hot spot list, so it needs an owner in
			// the same way.
			_owner.GaugeContainer.HotSpotList.Add(spot);
		}

		/// <summary>
		/// Does nothing while there is no owner or the shape is hidden; otherwise it asks the owner
		/// to redraw with the cache invalidated.
		/// </summary>
		internal void Redraw()
		{
			if (_owner != null && this.Visible)
			{
				_owner.Redraw(true);
			}
		}
		#endregion
	}
}
