/*
 * Wraps a SellaRex style so that its name, its definition string and its data and image maps can
 * be bound as properties. Load rebuilds a style from an XML node. It reuses the grid style with
 * the same name or adds a new one. Map references are integer indexes into a shared list.
 * GlyphProxy pairs a glyph with its image for the same kind of binding.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Collections;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Class that can create <see cref="SellaRex"/> objects for use in binding.
    /// </summary>
	internal class StyleProxy
	{
		SellaRex _cs;

		internal StyleProxy(SellaRex cs)
		{
			_cs = cs;
		}

		public string Name
		{
			get { return _cs.Name; }
			set { _cs.Name = value; }
		}

		public string Definition
		{
			get { return _cs.BuildString(); }
			set { _cs.ParseString(value); }
		}

		public IDictionary DataMap
		{
			get 
			{ 
				// Returns null unless the style flags the map as defined, even if a map object
				// exists.
				if ((_cs.DefinedElements & StyleElementFlags.DataMap) == 0)
					return null;

				return _cs.DataMap; 
			}
			// The setter always throws NotSupportedException, so maps cannot be assigned through
			// the proxy.
			set { throw new NotSupportedException(); }
		}

		public IDictionary ImageMap
		{
			get 
			{ 
				if ((_cs.DefinedElements & StyleElementFlags.ImageMap) == 0)
					return null;
				
				return _cs.ImageMap; 
			}
			set { throw new NotSupportedException(); }
		}

		internal static SellaRex Load(BrateTraBase flex, IList maps, XmlNode node)
		{
			XmlNode n;

			n = node.SelectSingleNode("Name");
			// A missing or empty Name element gives a null name, which is then passed to Contains
			// and Add.
			string name = (n != null && n.InnerText.Length > 0) ? n.InnerText : null;

			SellaRex cs = (flex.Styles.Contains(name)) ? flex.Styles[name] : flex.Styles.Add(name);
					
			n = node.SelectSingleNode("Definition");
			if (n != null)  cs.ParseString(n.InnerText);

			n = node.SelectSingleNode("DataMap");
			// InnerText is an index into maps, for example "2" selects maps[2]; a non-numeric
			// value makes int.Parse throw.
			if (n != null)  cs.DataMap = (IDictionary)maps[int.Parse(n.InnerText)];
				
			n = node.SelectSingleNode("ImageMap");
			if (n != null)  cs.ImageMap = (IDictionary)maps[int.Parse(n.InnerText)];

			return cs;
		}
	}

    /// <summary>
    /// Class for binding custom glyphs to grid.
    /// </summary>
	internal class GlyphProxy
	{
		GlyphEnum _ge;
		Image _img;

		internal GlyphProxy() { }
		internal GlyphProxy(GlyphEnum ge, Image img) { _ge = ge; _img = img;  }

		public GlyphEnum Glyph
		{
			get	{ return _ge; }
			set { _ge = value; }
		}

		public Image Image
		{
			get	{ return _img; }
			set { _img = value; }
		}
	}
}
