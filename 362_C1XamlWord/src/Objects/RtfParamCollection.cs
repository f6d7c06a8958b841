using System;
#if WINDOWS_UWP
using C1.Xaml.Word;
using C1.Xaml.Word.Canvas;
using Windows.Foundation;
using Windows.UI;
#else
using C1.ElbeLio;
using C1.ElbeLio.Canvas;
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
using Colors = System.Drawing.Color;
#endif
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
	/// <summary>
	/// Shape properties are stored by name. _hash maps each name to its position in _list.
	/// </summary>
	public class RtfParamCollection : RtfObject, System.Collections.IEnumerable
	{
		private List<object> _list;
		private Dictionary<string, int> _hash;

		internal RtfParamCollection(RtfObject owner): base(owner)
		{
            _hash = new Dictionary<string, int>();
            _list = new List<object>();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((System.Collections.IEnumerable)_list).GetEnumerator();
        public int Count
        {
            get { return _list.Count; }
        }
        public virtual string this[int index]
        {
            get
            {
                // Lookup by index is a linear scan of the names, with an empty string when no name
                // has that index.
                foreach (string name in _hash.Keys)
                {
                    if (_hash[name] == index)
                        return name;
                }
                return string.Empty;
            }
        }
		public virtual object this[string name]
		{
			get
			{
				if (_hash.ContainsKey(name))
				{
					int index = _hash[name];
					if (index >= 0 && index < _list.Count)
						return _list[index];
				}
				return null;
			}
			set
			{
				if (_hash.ContainsKey(name))
				{
					int index = _hash[name];
					if (index >= 0 && index < _list.Count)
					{
						_list[index] = value;
						return;
					}
				}
				else
				{
					// A new name is appended, and its index is the list position just before the
					// add.
					int index = _list.Count;
					_list.Add(value);
					_hash.Add(name, index);
				}
			}
		}

		public virtual void Clear()
		{
			 _list.Clear();
			 _hash.Clear();
		}

		public bool Contains(string name)
		{
			return _hash.ContainsKey(name);
		}

		public int IndexOf(string name)
		{
			if (_hash.ContainsKey(name))
				return _hash[name];
			return -1;
		}

		public void Remove(string name)
		{
			if (_hash.ContainsKey(name))
			{
				int index = _hash[name];
				if (index >= 0 && index < _list.Count)
					_list.RemoveAt(index);
				_hash.Remove(name);
			}
		}

		internal override void Read(RtfReader reader)
		{
			string name = null;

			int depth = reader.Depth;
			bool readName = false, readValue = false;
			while (reader.Read(false, false))
			{
				switch (reader.ElementType)
				{
					case RtfElementType.TextAttribute:
						if (reader.Value != string.Empty)
						{
							if (readName)
								name = reader.Value;
							else if (readValue)
							{
								// A value is only valid after a non-empty "sn" name has been read.
								ElbeLioDocument.RtfTest(name != null && name.Length > 0);
								this[name] = RtfParamCollection. Parse(name, reader.Value);
								readValue = false;
							}
							else
								RtfInnerDocument.RtfFormat(reader);
						}
						readName = false;
						break;
					case RtfElementType.NameAttribure:
						switch(reader.Name)
						{
							case "sp": // Специальное имя  "шейпа"
								break;
							case "sn": // собственно Имя атрибута
								readName = true;
								break;
							case "sv": // собственно Значение атрибута
								readValue = true;
								// A "pib" value holds a picture and is read as an RtfPicture
								// instead of text.
								if (string.IsNullOrEmpty(name) || name != "pib")
									break;
								RtfPicture pic = new RtfPicture(Owner);
								pic.Read(reader);
								this[name] = pic;
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.NumberAttribure:
						RtfNumberElement number = (RtfNumberElement)reader.Element;
						switch(reader.Name)
						{
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.OrdinaryGroup:
						RtfGroupElement group = (RtfGroupElement)reader.Element;
						if (depth > reader.Depth && group.Closed)
							return;
						break;
					case RtfElementType.NewLine:
						break;
					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}

		internal override void Write(RtfWriter writer)
		{
			for (int i = 0; i < Count; i++)
			{
				// Each entry is written as {\sp{\sn name}{\sv value}}.
				string name = this[i];
				object obj = this[name];
				if (string.IsNullOrEmpty(name) || obj == null)
					continue;

				writer.WriteStartGroup();
				writer.WriteName("sp");
				writer.WriteStartGroup();
				writer.WriteName("sn");
                writer.WriteText(name, true, false);
                writer.WriteEndGroup();

				writer.WriteStartGroup();
				writer.WriteName("sv");
				if (obj is RtfObject)
					((RtfObject)obj).Write(writer);
				else if (obj is byte[])
					writer.WriteRtfCode((byte[])obj);
				else
					writer.WriteText(ToString(obj), true, false);
				writer.WriteEndGroup();

				writer.WriteEndGroup();
			}
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
		}

		internal override void Reset()
		{
			base.Reset();
			this.Clear();
		}

		internal static string ToString(object obj)
		{
			if (obj == null)
				return string.Empty;
			else if (obj is bool)
				return (bool)obj ? "1" : "0";
			else if (obj is ShapeType)
				return ((int)obj).ToString();
			else if (obj is RtfCanvasFlowEnum)
				return ((int)obj).ToString();
			else if (obj is RtfCanvasRelationEnum)
				return ((int)obj).ToString();
			else if (obj is Color)
			{
				Color c = (Color)obj;
				// RTF shape colours pack the bytes as BGR. For example, R=255,G=0,B=0 gives 255,
				// and B=255 gives 16711680.
				return ((c.B << 16) + (c.G << 8) + c.R).ToString();
			}
			else if (obj is float)
				return ((int)Math.Round(20 * (float)obj)).ToString();
			else if (obj is double)
				return ((int)Math.Round(20 * (double)obj)).ToString();
			else if (obj is int[])
			{
				StringBuilder sb = new StringBuilder();
				int length = ((int[])obj).Length;
				// The array form is "2;count;v1;v2...", which Parse reads back as int[].
				sb.Append("2;").Append(length);
				for (int i = 0; i < length; i++)
					sb.Append(';').Append(((int[])obj)[i].ToString());
				return sb.ToString();
			}
			else if (obj is int[,])
			{
				StringBuilder sb = new StringBuilder();
				int length = ((int[,])obj).GetLength(0);
				// The point-pair form is "8;count;(x,y);...", which Parse reads back as int[,].
				sb.Append("8;").Append(length);
				for (int i = 0; i < length; i++)
				{
					sb.Append(';').Append('(');
					sb.Append(((int[,])obj)[i, 0].ToString());
					sb.Append(',');
					sb.Append(((int[,])obj)[i, 1].ToString());
					sb.Append(')');
				}
				return sb.ToString();
			}
			return obj.ToString();
		}

		internal static object Parse(string name, string value)
		{
			// This is true when the value is all digits, including the empty string. Such values
			// become bool, Color or int below.
			bool hidden = true;
			for (int i = 0; i < value.Length; i++)
			{
				if (!char.IsDigit(value, i))
				{
					hidden = false;
					break;
				}
			}

			if (!hidden)
			{
				if (value.StartsWith("2;"))
				{
					int pos = 1;
					string[] s = value.Split(';');
					int count = s.Length - 1;
					// A second field without a comma is the explicit count. Otherwise values start
					// right after the type prefix.
					if (!s[1].Contains(","))
					{
						count = Convert.ToInt32(s[1]);
						pos++;
					}
					// The count is clamped to the number of fields present, so a count that is too
					// large does not overrun.
					count = Math.Max(0, Math.Min(count, s.Length - pos));
					int[] result = new int[count];
					for (int i = 0; i < count; i++)
						result[i] = Convert.ToInt32(s[i + pos], 10);
					return result;
				}
				else if (value.StartsWith("8;"))
				{
					int pos = 1;
					string[] s = value.Split(';');
					int count = s.Length - 1;
					if (!s[1].Contains(","))
					{
						count = Convert.ToInt32(s[1]);
						pos++;
					}
					count = Math.Max(0, Math.Min(count, s.Length - pos));
					int[,] result = new int[count, 2];
					for (int i = 0; i < count; i++)
					{
						string[] p = s[i + pos].Split(',');
						result[i, 0] = Convert.ToInt32(p[0].TrimStart('('));
						result[i, 1] = Convert.ToInt32(p[1].TrimEnd(')'));
					}
					return result;
				}
			}

			// Names like "fFilled" (f plus a non-lowercase letter) with a value of 0 or 1 are
			// flags read as bool.
			if (name.Length > 1 && name[0] == 'f' && !char.IsLower(name, 1))
				if (value == "0" || value == "1")
					return value == "1" ? true : false;

			if (hidden && name.EndsWith("Color"))
			{
				// Digit-only values for names ending in "Color" are unpacked as BGR, the reverse
				// of ToString.
				int rgb = Convert.ToInt32(value, 10);
				byte red = (byte)(rgb & 0xFF);
				byte green = (byte)((rgb >> 8) & 0xFF);
				byte blue = (byte)((rgb >> 16) & 0xFF);
				return Color.FromArgb(255, red, green, blue);
			}
			if (hidden)
				return Convert.ToInt32(value, 10);
			return value;
		}
	}
}
