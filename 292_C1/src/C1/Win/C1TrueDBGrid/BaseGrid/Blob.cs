// The grid's property bag (Blob, behind Frame.PropBag, which SaveLayout writes and LoadLayout reads), which stands in
// no part under the grid's namespace (the list's, 103/104, holds the list's frame): written from its callers in
// Frame (PropBag, the selected style's colours). It holds the grid's columns, splits, named styles, split counts and
// layout, and the attributes of every style of the style context. 292's Design/ContextWrapper.cs, which wrote the
// style context for another version (StyleCollection, SellaRex, other border classes), stays out; the styles are
// written here as "name(parent){Flag=value;...}". A bag's columns are read as new columns that take the place of the
// grid's; its splits and named styles are read into the grid's own: the serializer fills their items in place and adds
// what the bag has more.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Styles;
using C1.Win.C1TrueDBGrid.Util.Xml.Serialization;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		/// <summary>The property bag that mirrors this frame (read by PropBag).</summary>
		internal Design.Blob m_blob;
	}
}

namespace C1.Win.C1TrueDBGrid.Design
{
	internal class Blob
	{
		private readonly BaseGrid.Frame m_owner;

		public Blob()
		{
		}

		internal Blob(BaseGrid.Frame owner)
		{
			m_owner = owner;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(C1DataColumn))]
		public C1DataColumnCollection DataCols
		{
			get { return m_loadedCols ?? m_owner.m_gridColumns; }
		}

		/// <summary>While a bag is read: its columns, read as new columns (a bound column's type is its data's).</summary>
		private C1DataColumnCollection m_loadedCols;

		/// <summary>The columns read take the place of the grid's (before the splits' display columns are read).</summary>
		private void ApplyLoadedColumns()
		{
			C1DataColumnCollection cols = m_loadedCols;
			m_loadedCols = null;
			if (cols == null || cols.Count == 0)
				return;
			m_owner.m_gridColumns.Clear();
			foreach (C1DataColumn dc in new ArrayList(cols))
				m_owner.m_gridColumns.Add(dc);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(Split))]
		[TypeSerialization(TypeSerialization.Custom)]
		public SplitCollection Splits
		{
			get
			{
				ApplyLoadedColumns();
				return m_owner.m_splits;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(Style))]
		public GridStyleCollection NamedStyles
		{
			get { return m_owner.m_namedStyles; }
		}

		public int vertSplits
		{
			get { return m_owner.m_splits.m_rowCount; }
			set { m_owner.m_splits.m_rowCount = value; }
		}

		public int horzSplits
		{
			get { return m_owner.m_splits.m_colCount; }
			set { m_owner.m_splits.m_colCount = value; }
		}

		public LayoutEnum Layout
		{
			get { return m_owner.m_layout; }
			set { m_owner.m_layout = value; }
		}

		public Rectangle ClientArea
		{
			get { return m_owner.ClientRectangle; }
			set { m_owner.m_serializedRect = value; }
		}

		/// <summary>The styles of the context, parents first: "name(parent){Flag=value;...}".</summary>
		public string Styles
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (BaseStyle s in Ordered(m_owner.m_styles))
				{
					BaseStyle parent = s.GetParent();
					sb.Append(s.GetName()).Append('(').Append(parent == null ? "" : parent.GetName()).Append("){");
					foreach (DictionaryEntry e in s.m_Atts)
					{
						string text = ValueText(e.Value);
						if (text != null)
							sb.Append(e.Key).Append('=').Append(text.Replace(";", "\\;")).Append(';');
					}
					sb.Append('}');
				}
				return sb.ToString();
			}
			set
			{
				StyleContext ctx = m_owner.m_styles;
				int at = 0;
				while (at < value.Length)
				{
					int open = value.IndexOf('(', at), close = value.IndexOf("){", at, StringComparison.Ordinal);
					if (open < 0 || close < 0)
						break;
					string name = value.Substring(at, open - at), parentName = value.Substring(open + 1, close - open - 1);
					// a style the loading grid lacks (another split's) is added
					BaseStyle parent = parentName.Length > 0 && ctx.HasStyle(parentName) ? ctx.GetStyle(parentName) : null;
					BaseStyle style = ctx.HasStyle(name) ? ctx.GetStyle(name) : ctx.AddStyle(name, parent);
					if (parent != null && style.GetParent() != parent)
						style.SetParent(parent, false);
					at = close + 2;
					while (at < value.Length && value[at] != '}')
					{
						int eq = value.IndexOf('=', at);
						int end = eq;
						while (end < value.Length && !(value[end] == ';' && value[end - 1] != '\\'))
							end++;
						AttributeFlags flag = (AttributeFlags)Enum.Parse(typeof(AttributeFlags), value.Substring(at, eq - at));
						object v = TextValue(flag, style.HasAttribute(flag) ? style.GetAttribute(flag) : null, value.Substring(eq + 1, end - eq - 1).Replace("\\;", ";"));
						if (v != null)
							style.SetAttribute(flag, v);
						at = end + 1;
					}
					at++;
				}
			}
		}

		/// <summary>The context's styles with every parent before its children.</summary>
		private static ArrayList Ordered(StyleContext ctx)
		{
			ArrayList all = new ArrayList(ctx.m_Styles.Values), done = new ArrayList();
			all.Sort(new NameOrder());
			while (done.Count < all.Count)
			{
				int before = done.Count;
				foreach (BaseStyle s in all)
					if (!done.Contains(s) && (s.GetParent() == null || done.Contains(s.GetParent()) || !all.Contains(s.GetParent())))
						done.Add(s);
				if (done.Count == before)
					break;
			}
			return done;
		}

		private class NameOrder : IComparer
		{
			public int Compare(object a, object b)
			{
				return string.CompareOrdinal(((BaseStyle)a).GetName(), ((BaseStyle)b).GetName());
			}
		}

		/// <summary>A style value as text: a solid brush as its colour, else what its type converter writes (null:
		/// not written, e.g. a border or an image).</summary>
		private static string ValueText(object value)
		{
			if (value == null || value is Image)
				return null;
			if (value is SolidBrush)
				value = ((SolidBrush)value).Color;
			TypeConverter tc = TypeDescriptor.GetConverter(value);
			if (!tc.CanConvertTo(typeof(string)) || !tc.CanConvertFrom(typeof(string)) || tc.GetType() == typeof(TypeConverter))
				return null;
			return tc.ConvertToString(null, CultureInfo.InvariantCulture, value);
		}

		private static object TextValue(AttributeFlags flag, object current, string text)
		{
			if (flag == AttributeFlags.BackColor || flag == AttributeFlags.ForeColor || flag == AttributeFlags.BackColor2 || current is SolidBrush)
				return new SolidBrush((Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(null, CultureInfo.InvariantCulture, text));
			Type t = current != null ? current.GetType() : null;
			if (t == null)
				return null;
			return TypeDescriptor.GetConverter(t).ConvertFromString(null, CultureInfo.InvariantCulture, text);
		}

		/// <summary>The frame's bag as XML.</summary>
		internal string Props
		{
			get
			{
				using (MemoryStream stream = new MemoryStream())
				{
					Serializer serializer = new Serializer();
					serializer.NonPublic = true;
					serializer.Serialize(stream, this, null, null);
					return Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF');
				}
			}
		}

		/// <summary>Reads a bag (as Props wrote it) into the frame; null or empty leaves the frame as it is.</summary>
		internal void Load(string props)
		{
			if (string.IsNullOrEmpty(props))
				return;
			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(props)))
			{
				Serializer serializer = new Serializer();
				serializer.NonPublic = true;
				System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
				reader.XmlResolver = null;
				reader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
				reader.MoveToContent();
				m_loadedCols = new C1DataColumnCollection();
				serializer.Deserialize(reader, this, typeof(Blob), null);
				ApplyLoadedColumns();
			}
			foreach (Style s in m_owner.m_namedStyles)
				if (s.m_owner == null)
					s.Attach(m_owner);
			m_owner.m_namedStyles.Attach(m_owner);
			if (m_owner._shouldAttach)
				m_owner.Attach();
		}
	}
}
