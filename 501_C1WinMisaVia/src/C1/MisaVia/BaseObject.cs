// The base of the named, coloured objects a storage keeps (labels, statuses, resources, contacts,
// categories): written from its callers (those classes, BaseObjectMappingCollection, the exchangers and
// the views that paint with Brush); no part declares it.
using System;
using System.ComponentModel;
#if WINDOWS_UWP
using Windows.UI;
#else
using System.Drawing;
#endif
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml;

namespace C1.MisaVia
{
	/// <summary>
	/// The base class of objects that have a text, a menu caption, a colour and a brush.
	/// </summary>
	[Serializable]
	public class BaseObject : BasePersistableObject
	{
		string _text = string.Empty;
		string _menuCaption = string.Empty;
		Color _color = EmptyColor;
		C1Brush _brush;

#if WINDOWS_UWP // WinRT's Color has no Empty: the all-zero colour stands for it, as the UWP schedule reads it
		static readonly Color EmptyColor = default(Color);
		static Color ParseColor(string s) { return PlatformIndependenceHelper.ParseARGBString(s); }
#else
		static readonly Color EmptyColor = Color.Empty;
		static Color ParseColor(string s) { return ColorUtil.ParseColor(s); }
#endif

		#region ctors
		public BaseObject()
		{
		}

		public BaseObject(string text)
			: this(EmptyColor, text, string.Empty)
		{
		}

		public BaseObject(string text, string menuCaption)
			: this(EmptyColor, text, menuCaption)
		{
		}

		public BaseObject(Color color, string text, string menuCaption)
			: this(color, text, menuCaption, new C1Brush(color))
		{
		}

		public BaseObject(Color color, string text, string menuCaption, C1Brush brush)
		{
			_color = color;
			_text = text ?? string.Empty;
			_menuCaption = menuCaption ?? string.Empty;
			_brush = brush;
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected BaseObject(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_text = info.GetString("text");
			_menuCaption = info.GetString("menuCaption");
			_color = ParseColor(info.GetString("color"));
			_brush = (C1Brush)info.GetValue("brush", typeof(C1Brush));
		}
		#endregion

		#region properties
		/// <summary>Gets or sets the text of the object.</summary>
		public string Text
		{
			get { return _text; }
			set
			{
				if (SetText(value))
					OnPropertyChanged("Text");
			}
		}

		/// <summary>Gets or sets the text shown for the object in menus.</summary>
		public string MenuCaption
		{
			get { return _menuCaption; }
			set
			{
				if (SetMenuCaption(value))
					OnPropertyChanged("MenuCaption");
			}
		}

		/// <summary>Gets or sets the colour of the object.</summary>
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					OnPropertyChanged("Color");
				}
			}
		}

		/// <summary>Gets or sets the brush the object is painted with.</summary>
		[Browsable(false)]
		public C1Brush Brush
		{
			get
			{
				if (_brush == null)
					_brush = new C1Brush(_color);
				return _brush;
			}
			set
			{
				_brush = value;
				OnPropertyChanged("Brush");
			}
		}
		#endregion

		#region setters that report a change (used by the mappings)
		internal bool SetText(string value)
		{
			value = value ?? string.Empty;
			if (_text == value)
				return false;
			_text = value;
			return true;
		}

		internal bool SetMenuCaption(string value)
		{
			value = value ?? string.Empty;
			if (_menuCaption == value)
				return false;
			_menuCaption = value;
			return true;
		}

		internal virtual bool SetColor(Color value)
		{
			if (_color == value)
				return false;
			_color = value;
			_brush = new C1Brush(value);
			return true;
		}
		#endregion

		public override string ToString()
		{
			return string.IsNullOrEmpty(_menuCaption) ? _text : _menuCaption;
		}

		#region xml
		/// <summary>Writes the object as an element named after its class.</summary>
		public override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement(GetType().Name);
			writer.WriteAttributeString("Id", Id.ToString());
			writer.WriteAttributeString("Index", Index.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("Text", _text);
			if (!string.IsNullOrEmpty(_menuCaption))
				writer.WriteElementString("MenuCaption", _menuCaption);
			writer.WriteElementString("Color", C1Brush.GetARGBstring(_color));
			writer.WriteEndElement();
		}

		/// <summary>Reads the object from its element.</summary>
		public override bool FromXml(XmlReader reader)
		{
			if (!reader.Read() || !reader.IsStartElement() || !reader.HasAttributes)
				return false;
			SetId(new Guid(reader.GetAttribute("Id")));
			SetIndex(int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture));
			bool changed = false;
			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				switch (reader.Name)
				{
					case "Text":
						changed |= SetText(XmlStorageFormat.ReadElementText(reader));
						break;
					case "MenuCaption":
						changed |= SetMenuCaption(XmlStorageFormat.ReadElementText(reader));
						break;
					case "Color":
						changed |= SetColor(ParseColor(XmlStorageFormat.ReadElementText(reader)));
						break;
					default:
						reader.Skip();
						break;
				}
			}
			return changed;
		}
		#endregion

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("text", _text);
			info.AddValue("menuCaption", _menuCaption);
			info.AddValue("color", C1Brush.GetARGBstring(_color));
			info.AddValue("brush", Brush);
		}
	}
}
