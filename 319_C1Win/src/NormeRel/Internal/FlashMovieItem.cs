/*
 * Supports a Flash movie item in an HTML editor. FlashMovieSize reads the frame-size rectangle
 * from an SWF file's header, inflating the body first when the signature marks it as compressed,
 * and reports width and height in pixels, or zero if anything fails. HTMLFlashMovieItem loads an
 * object element, or a p element wrapping one, into editable size, source, playback and title
 * properties through LoadXml. BuildXml then writes those properties back to the object's
 * attributes, its param children and an embed child, creating any that are missing. LoadXml must
 * run first, because BuildXml edits the node it stored.
 */
using System;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	#region ** FlashMovieSize

	internal class FlashMovieSize
	{
		public FlashMovieSize(string fileName)
		{
			// Seventeen bytes (136 bits) always cover the rectangle: a 5-bit length field plus
			// four values of at most 31 bits each needs at most 129 bits.
			byte[] buffer = new byte[17];

			try
			{
				using (System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
				{
					// The first signature byte says whether the body after the 8-byte header is
					// compressed.
					int signature = fs.ReadByte();
					// skip SWF header
					fs.Seek(8, System.IO.SeekOrigin.Begin);
					// The 8-byte seek skips the signature, the version byte and the 4-byte file
					// length, leaving the stream at the rectangle or at the zlib data that
					// contains it.
					if (signature == 'C')
					{
						// the body is a zlib stream: skip its 2-byte header and inflate
						fs.Seek(2, System.IO.SeekOrigin.Current);
						// leaveOpen is true because the file stream is disposed by the enclosing
						// using block.
						using (System.IO.Compression.DeflateStream ds = new System.IO.Compression.DeflateStream(fs, System.IO.Compression.CompressionMode.Decompress, true))
						{
							int n = 0, r;
							// Read may return fewer bytes than requested, so reading repeats until
							// 17 bytes are filled or the stream ends.
							while (n < 17 && (r = ds.Read(buffer, n, 17 - n)) > 0)
								n += r;
						}
					}
					else
						fs.Read(buffer, 0, 17);
				}
				Calculate(buffer);
			}
			catch
			{
				// Any failure, such as a missing file or a short header, leaves all four values at
				// zero, so Width and Height report 0.
				int i = 0;
				while (i < _r.Length)
					_r[i++] = 0;
			}
		}

		public int Width
		{
			// Width is Xmax minus Xmin in pixels, clamped to 0 when the rectangle is empty or
			// inverted; Height uses Ymax and Ymin in the same way.
			get { return _r[1] > _r[0] ? _r[1] - _r[0] : 0; }
		}

		public int Height
		{
			get { return _r[3] > _r[2] ? _r[3] - _r[2] : 0; }
		}

		/// <summary>
		/// Returns exactly eight binary digits, most significant bit first; for example, 5 becomes
		/// 00000101.
		/// </summary>
		private string ToBin(byte v)
		{
			string s = Convert.ToString(v, 2);
			return new string('0', 8 - s.Length) + s;
		}

		/// <summary>
		/// Concatenates the buffer into one bit string. The first 5 bits give the field width len,
		/// then four signed len-bit fields follow: Xmin, Xmax, Ymin, Ymax. Each value is in twips
		/// and is divided by 20 to get pixels; for example, an Xmax of 11000 twips becomes 550.
		/// </summary>
		private void Calculate(byte[] buffer)
		{
			string s = string.Empty;
			int len, i;

			for (i = 0; i < buffer.Length; i++)
				s += ToBin(buffer[i]);

			len = Convert.ToInt32(s.Substring(0, 5), 2);

			for (i = 0; i < _r.Length; i++)
			{
				// Field i starts after the 5-bit length prefix and i earlier fields, at bit 5 +
				// len * i.
				string ss = s.Substring(5 + len * i, len);

				// numbers are signed!!!
				if (ss[0] == '1')
					ss = new string('1', 32 - ss.Length) + ss;

				// After sign extension the 32-digit string parses as a two's complement int, so
				// negative coordinates come out negative; the division by 20 truncates toward
				// zero.
				_r[i] = Convert.ToInt32(ss, 2) / 20;
			}
		}

		/// <summary>
		/// Holds Xmin, Xmax, Ymin and Ymax in that order, in pixels.
		/// </summary>
		private int[] _r = new int[4];
	}

	#endregion

	internal class HTMLFlashMovieItem
	{
		private static class HTMLTag
		{
			public const string P = "p";
			public const string Object = "object";
			public const string Param = "param";
			public const string Embed = "embed";
		}

		private static class HTMLAttributeName
		{
			public const string Width = "width";
			public const string Height = "height";
			public const string Name = "name";
			public const string Value = "value";
			public const string Type = "type";
			public const string Source = "src";
			public const string Play = "play";
			public const string Loop = "loop";
			public const string Classid = "classid";
			public const string Pluginspage = "pluginspage";
			public const string Codebase = "codebase";
			// HTML5
			public const string Title = "title";
		}

		private static class HTMLNameAttributeValue
		{
			public const string Play = "play";
			public const string Loop = "loop";
			public const string Movie = "movie";
		}

		/// <summary>
		/// Format string whose argument is placed inside an XML comment ahead of an empty object
		/// element.
		/// </summary>
		public const string DefaultXml = "<!-- {0} --><object></object>";
		/// <summary>
		/// XPath to the value attribute of the child param element whose name attribute equals the
		/// argument.
		/// </summary>
		private const string TagNameFormat = "child::param[@name='{0}']/@value";
		private const string htmlTypeAttributeValue = "application/x-shockwave-flash";
		private const string htmlClassidAttributeValue = "clsid:D27CDB6E-AE6D-11CF-96B8-444553540000";
		private const string htmlPluginspageAttributeValue = "http://www.adobe.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash";
		private const string htmlCodebaseAttributeValue = "http://fpdownload.adobe.com/pub/shockwave/cabs/flash/swflash.cab#version=9,0,0,0";

		/// <summary>
		/// The object element being read and edited; when LoadXml receives a p element, this
		/// becomes its object child.
		/// </summary>
		private System.Xml.XmlNode soureceXmlNode = null;
		private string soureceXMLString = null;

		#region ** public properties

		public System.Xml.XmlNode SourceNode
		{
			get { return soureceXmlNode; }
		}

		public bool UseWidth
		{
			get { return enableWidth; }
			set { enableWidth = value; }
		}

		public bool UseHeight
		{
			get { return enableHeight; }
			set { enableHeight = value; }
		}

		public HtmlSizeType WidthType
		{
			get { return widthType; }
			set { widthType = value; }
		}

		public HtmlSizeType HeightType
		{
			get { return heightType; }
			set { heightType = value; }
		}

		public int WidthValue
		{
			get { return widthValue; }
			set { widthValue = value; }
		}

		public int HeightValue
		{
			get { return heightValue; }
			set { heightValue = value; }
		}

		public string Data
		{
			get { return data; }
			set { data = value; }
		}

		public bool Autoplay
		{
			get { return autoplay; }
			set { autoplay = value; }
		}

		public bool Loop
		{
			get { return loop; }
			set { loop = value; }
		}

		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		#endregion

		#region ** private fields

		/// <summary>
		/// A size is written out only while its flag is set; LoadXml sets it when the attribute
		/// exists and parses as a number.
		/// </summary>
		private bool enableWidth;
		private bool enableHeight;

		private HtmlSizeType widthType;
		private int widthValue;
		
		private HtmlSizeType heightType;
		private int heightValue;

		// param name="movie"
		private String data = String.Empty;

		/// <summary>
		/// Stays true unless a play param is read with a value other than true.
		/// </summary>
		private bool autoplay = true;
		// HTML5
		private string title = String.Empty;

		// param name="loop"
		private bool loop;

		#endregion

		/// <summary>
		/// Reads width and height (with percent or pixel units), title, and the movie, play and
		/// loop params. Sizes or params that are absent keep their current values, while the title
		/// falls back to an empty string.
		/// </summary>
		public void LoadXml(System.Xml.XmlNode sourceNode)
		{
			this.soureceXmlNode = sourceNode;
			this.soureceXMLString = soureceXmlNode.OuterXml;

			if (this.soureceXmlNode.Name.Equals(HTMLTag.P))
			{
				this.soureceXmlNode = this.soureceXmlNode.SelectSingleNode(HTMLTag.Object);
			}

			System.Xml.XmlAttributeCollection attrs = this.soureceXmlNode.Attributes;
			for (int i = 0; i < attrs.Count; i++)
			{
				ReadSizeAttribute(attrs[i], HTMLAttributeName.Width,
					ref enableWidth, ref widthType, ref widthValue);
				ReadSizeAttribute(attrs[i], HTMLAttributeName.Height,
					ref enableHeight, ref heightType, ref heightValue);
			}
			title = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(attrs, HTMLAttributeName.Title, String.Empty);

			System.Xml.XmlNode node = null;

			// param - "movie", "play" and "loop"
			node = this.soureceXmlNode.SelectSingleNode(string.Format(TagNameFormat, HTMLNameAttributeValue.Movie));
			if (node != null)
				this.data = node.Value;

			node = this.soureceXmlNode.SelectSingleNode(string.Format(TagNameFormat, HTMLNameAttributeValue.Play));
			// The comparison ignores case: "TRUE" gives true, while any other text such as "1"
			// gives false.
			if (node != null)
				this.autoplay = node.Value.ToLowerInvariant().Equals("true");

			node = this.soureceXmlNode.SelectSingleNode(string.Format(TagNameFormat, HTMLNameAttributeValue.Loop));
			if (node != null)
				this.loop = node.Value.ToLowerInvariant().Equals("true");
		}

		/// <summary>
		/// Writes the properties back into the loaded node. Width and height are written as, for
		/// example, "300" or "50%", and are removed when not enabled; an empty title removes the
		/// title attribute. The movie, play and loop params are updated or created, and the embed
		/// child mirrors source, size and playback so both forms carry the same values.
		/// </summary>
		public void BuildXml()
		{
			// object element
			this.SetAttributeValue(HTMLAttributeName.Classid, htmlClassidAttributeValue, false);
			this.SetAttributeValue(HTMLAttributeName.Codebase, htmlCodebaseAttributeValue, false);
			this.SetAttributeValue(HTMLAttributeName.Width,
				string.Format("{0:d}{1:s}",
					this.widthValue, this.widthType == HtmlSizeType.Percent ? "%" : ""),
				!this.enableWidth);
			this.SetAttributeValue(HTMLAttributeName.Height,
				string.Format("{0:d}{1:s}",
					this.heightValue, this.heightType == HtmlSizeType.Percent ? "%" : ""),
				!this.enableHeight);
			// HTML5
			this.SetAttributeValue(HTMLAttributeName.Title, Title, String.IsNullOrEmpty(Title));

			// param element
			System.Xml.XmlNode node = null;

			node = this.GetParamNode(HTMLNameAttributeValue.Movie);
			this.SetAttributeValue(node, HTMLAttributeName.Value, this.data);

			node = this.GetParamNode(HTMLNameAttributeValue.Play);
			this.SetAttributeValue(node, HTMLAttributeName.Value, this.autoplay ? "true" : "false");

			node = this.GetParamNode(HTMLNameAttributeValue.Loop);
			this.SetAttributeValue(node, HTMLAttributeName.Value, this.loop ? "true" : "false");

			// embed element
			node = this.GetEmbedNode();
			this.SetAttributeValue(node, HTMLAttributeName.Pluginspage, htmlPluginspageAttributeValue, false);
			this.SetAttributeValue(node, HTMLAttributeName.Type, htmlTypeAttributeValue, false);
			this.SetAttributeValue(node, HTMLAttributeName.Width,
				string.Format("{0:d}{1:s}",
					this.widthValue, this.widthType == HtmlSizeType.Percent ? "%" : ""),
				!this.enableWidth);
			this.SetAttributeValue(node, HTMLAttributeName.Height,
				string.Format("{0:d}{1:s}",
					this.heightValue, this.heightType == HtmlSizeType.Percent ? "%" : ""),
				!this.enableHeight);
			this.SetAttributeValue(node, HTMLAttributeName.Source, this.data, false);
			// bool.ToString gives "True" or "False", so it is lowercased to match the
			// "true"/"false" text written to the params.
			this.SetAttributeValue(node, HTMLAttributeName.Play, autoplay.ToString().ToLowerInvariant(), false);
			this.SetAttributeValue(node, HTMLAttributeName.Loop, loop.ToString().ToLowerInvariant(), false);
		}

		#region ** private functions

		/// <summary>
		/// Applies only when the attribute's name matches. For example, "50%" gives Percent and 50,
		/// "300" gives Pixels and 300, and "abc" clears enable. A '%' anywhere marks the value as a
		/// percentage, and the last character is dropped before parsing.
		/// </summary>
		private void ReadSizeAttribute(System.Xml.XmlAttribute xa,
			string name, ref bool enable, ref HtmlSizeType unit, ref int size)
		{
			if (xa.Name.Equals(name))
			{
				enable = true;

				string s = xa.Value;
				unit = s.IndexOf('%') < 0 ? HtmlSizeType.Pixels : HtmlSizeType.Percent;
				try
				{
					size = Convert.ToInt32(unit == HtmlSizeType.Percent ? s.Substring(0, s.Length - 1) : s);
				}
				catch
				{
					enable = false;
				}
			}
		}

		/// <summary>
		/// SetNamedItem replaces an existing attribute of the same name, so repeated builds do not
		/// duplicate attributes.
		/// </summary>
		private void SetAttributeValue(string name, string attributeValue, bool isDelete)
		{
			if (isDelete)
			{
				this.soureceXmlNode.Attributes.RemoveNamedItem(name);
			}
			else
			{
				System.Xml.XmlAttribute attr = this.soureceXmlNode.OwnerDocument.CreateAttribute(name);
				attr.Value = attributeValue;
				this.soureceXmlNode.Attributes.SetNamedItem(attr);
			}
		}

		private void SetAttributeValue(System.Xml.XmlNode elementNode, string name, string attributeValue, bool isDelete)
		{
			if (isDelete)
			{
				elementNode.Attributes.RemoveNamedItem(name);
			}
			else
			{
				this.SetAttributeValue(elementNode, name, attributeValue);
			}
		}

		private void SetAttributeValue(System.Xml.XmlNode elementNode, string name, string attributeValue)
		{
			System.Xml.XmlAttribute attr = elementNode.OwnerDocument.CreateAttribute(name);
			attr.Value = attributeValue;
			elementNode.Attributes.SetNamedItem(attr);
		}
		/// <summary>
		/// Gets the param node - <c>param</c> element with attribute <c>name</c>.
		/// </summary>
		/// <param name="nameAttributeValue">The <c>name</c> attribute value.</param>
		/// <returns>An instance of <c>param</c> element (new or existing one).</returns>
		private System.Xml.XmlNode GetParamNode(string nameAttributeValue)
		{
			// Returns the existing param child with the given name, or creates one, gives it that
			// name and appends it to the object element.
			System.Xml.XmlNode node = this.soureceXmlNode.SelectSingleNode(String.Format(
				"child::{0}[@{1}='{2}']", HTMLTag.Param, HTMLAttributeName.Name, nameAttributeValue));
			if (node == null)
			{
				node = this.soureceXmlNode.OwnerDocument.CreateElement(HTMLTag.Param);
				this.SetAttributeValue(node, HTMLAttributeName.Name, nameAttributeValue);
				this.soureceXmlNode.AppendChild(node);
			}
			return node;
		}

		private System.Xml.XmlNode GetEmbedNode()
		{
			// Returns the first embed child, or creates an empty one appended as the object's last
			// child.
			System.Xml.XmlNode node = this.soureceXmlNode.SelectSingleNode(String.Format(
				"child::{0}", HTMLTag.Embed));
			if (node == null)
			{
				node = this.soureceXmlNode.OwnerDocument.CreateElement(HTMLTag.Embed);
				this.soureceXmlNode.AppendChild(node);
			}
			return node;
		}
		#endregion
	}

}
