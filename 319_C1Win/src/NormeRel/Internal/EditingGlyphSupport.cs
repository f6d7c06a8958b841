/*
 * Builds glyph definitions from an XML description and a folder of images, then loads them into
 * the glyph table of a web browser document. Setting Info or Path reparses the XML into the info
 * dictionary, keyed by lower-cased tag name. Parsing alone does not touch the browser. Glyphing
 * pushes the dictionary to the browser, with optional bookmark and hyperlink glyphs. It runs from
 * the Active and BookmarkVisibled setters, Refresh and LoadBrowser, and it does nothing until
 * LoadBrowser has supplied a browser.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Drawing;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	internal class EditingGlyphSupport : IDisposable 
	{
		/// <summary>
		/// Both format strings take the tag key, the image path, then width and height, each pair
		/// written twice. They differ in one field, and the second string is used for close-tag
		/// images.
		/// </summary>
		const string ImageFormatString = "%%{0}^^%%file:///{1}^^%%0^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**";
		const string ImageCloseFormatString = "%%{0}^^%%file:///{1}^^%%1^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**";
		private C1WebBrowserBase webBrowser; 

		/// <summary>
		/// Maps a lower-cased tag name to the glyph strings for its open and close images, joined
		/// together.
		/// </summary>
		private Dictionary<string, string> info;
		private string _info;
		private bool _active;
		private string _path;
		private bool _bookmarkVisibled;
		private string _bookmarkGlyphFileName = string.Empty;

		public EditingGlyphSupport()
		{
 			webBrowser = null;
			info = new Dictionary<string, string>(); 
		}

		private void ParseInfo()
		{
			// Both inputs are needed. While either is empty, the dictionary keeps whatever the
			// last full parse stored.
			if (string.IsNullOrEmpty(_info) || string.IsNullOrEmpty(_path))
				return;

			info.Clear();
			Size sz;
			XmlDocument document = new XmlDocument();
			try
			{
				// Any failure here or below, such as malformed XML or an unreadable image, is
				// swallowed, and the entries added before it are kept.
				document.LoadXml(_info);
				XmlNodeList elementList = document.SelectNodes("//glyph");
				for (int i = 0; i < elementList.Count; i++)
				{
					XmlElement elem = elementList[i]["tag-name"];
					if (elem != null && !string.IsNullOrEmpty(elem.Name))
					{
						string key = elem.InnerText.ToLowerInvariant();
						string str = string.Empty;
						//open tag
						XmlElement close = elementList[i]["open-tag-image"];
						// The open-tag-image is formatted with ImageFormatString and the
						// close-tag-image with ImageCloseFormatString, and a missing file drops
						// that half. For tag-name "B" with both files present, the key is "b" and
						// the value is the open string followed by the close string.
						if (close != null)
						{
							string file = System.IO.Path.Combine(_path, close.InnerText);
							if (File.Exists(file))
							{
								sz = GetSizeImage(file);
								str += String.Format(ImageFormatString, key, file, sz.Width, sz.Height);
							}
						}
						XmlElement open = elementList[i]["close-tag-image"];
						if (open != null)
						{
							string file = System.IO.Path.Combine(_path, open.InnerText);
							if (File.Exists(file))
							{
								sz = GetSizeImage(file);
								str += String.Format(ImageCloseFormatString, key, file, sz.Width, sz.Height);
							}
						}
						if (!string.IsNullOrEmpty(str))
						{
							// Add throws on a tag name repeated in the XML. The catch below then
							// ends parsing of the
							// remaining glyphs.
							info.Add(elem.InnerText.ToLowerInvariant(), str);
						}
					}
				}
			}
			catch
			{
			}
		}

		private Size GetSizeImage(string fileName)
		{
			Size sz;
			if (File.Exists(fileName))
			{
				// The image is disposed right after its size is read, so the file is not held
				// open.
				using (Image image = Image.FromFile(fileName))
				{
					sz = image.Size;
				}
			}
			else
				return new Size(0, 0);
			return sz;
		}

		private void Glyphing(bool active, bool bookmarkVisibled)
		{
			// Nothing runs until a browser is set. The browser glyph table is always emptied
			// first, so the table ends up holding exactly the glyphs built here.
			if (webBrowser == null) return;
			Common.ExecuteCommand(webBrowser.Document, MSHTML_COMMAND_IDS.IDM_EMPTYGLYPHTABLE);
			if ((active | bookmarkVisibled))
			{
				StringBuilder str = new StringBuilder();
				if (active)
				{
					foreach (string i in info.Values)
					{
						str.Append(i);
					}
				}
				// The same bookmark image is registered for both the bookmark and the hyperlink
				// custom tags.
				if (bookmarkVisibled && File.Exists(_bookmarkGlyphFileName))
				{
					Size sz = GetSizeImage(_bookmarkGlyphFileName);

					str.AppendFormat(ImageFormatString,
						C1.Win.Xhtml.Const.Namespaces.C1Prefix + ":" + C1.Win.Xhtml.Const.CustomTags.C1Bookmark,
						_bookmarkGlyphFileName, sz.Width, sz.Height);

					str.AppendFormat(ImageFormatString,
						C1.Win.Xhtml.Const.Namespaces.C1Prefix + ":" + C1.Win.Xhtml.Const.CustomTags.C1Hyperlink,
						_bookmarkGlyphFileName, sz.Width, sz.Height);
				}
				Common.ExecuteCommand(webBrowser.Document, MSHTML_COMMAND_IDS.IDM_ADDTOGLYPHTABLE, str.ToString());
			}
		}


		public string Info
		{
			get { return _info; }
			set
			{
				if (_info != value)
				{
					_info = value;
					ParseInfo();
				}
			}
		}

		public void Refresh()
		{
			// Does nothing while both flags are off. The table then stays as the last Glyphing
			// left it, which is empty after a setter has turned off the last flag.
			if(Active || BookmarkVisibled)
			{
				Glyphing(false, false);
				Glyphing(_active, _bookmarkVisibled);
			}
		}

		public bool Active
		{
			get { return _active; }
			set
			{
				if (_active != value)
				{
					// Glyphing works from its arguments, so it can run before the field is stored.
					// If no browser is loaded yet, only the flag changes, and LoadBrowser applies
					// it later.
					Glyphing(value, _bookmarkVisibled);
					_active = value;
				}
			}
		}

		public bool BookmarkVisibled
		{
			get { return _bookmarkVisibled; }
			set
			{
				if (_bookmarkVisibled != value)
				{
					Glyphing(_active, value);
					_bookmarkVisibled = value;
				}
			}
		}

		public string Path
		{
			get { return _path; }
			set
			{
				if (_path != value)
				{
					_path = value;
					ParseInfo();
				}
			}
		}

		public string BookmarkGlyphFileName
		{
			get { return _bookmarkGlyphFileName; }
			set
			{ 
				// The names are compared without regard to case, so changing only the letter case
				// does not trigger a refresh.
				if (string.Compare(_bookmarkGlyphFileName, value, true) != 0)
				{ 
					_bookmarkGlyphFileName = value;
					Refresh();
				} 
			}
		}

		internal void LoadBrowser(C1WebBrowserBase browser)
		{
			webBrowser = browser;
			Refresh();
		}

		#region Dispose
		public void Dispose() { }
		#endregion Dispose
	}
}
