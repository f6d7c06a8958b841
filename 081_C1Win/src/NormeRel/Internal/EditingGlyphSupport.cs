using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Xml;

using C1.Win.NormeRel.Internal.HTML;

using namespaces = C1.Win.Xhtml.Const.Namespaces;
using customTag = C1.Win.Xhtml.Const.CustomTags;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Defines a support of editing glyphs.
	/// </summary>
	internal class EditingGlyphSupport : IDisposable
	{
		#region ** fields
		/// <summary>
		/// Placeholders: {0} tag, {1} image path, {2} width, {3} height; the size appears twice.
		/// The two masks differ only in the field after the file URL: 0 here, 1 in the close mask.
		/// For tag "x" with a 16x12 image the entry ends "%%16^^%%12^^%%16^^%%12^^**".
		/// </summary>
		private const string _openTagMask = "%%{0}^^%%file:///{1}^^%%0^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**";
		private const string _closeTagMask = "%%{0}^^%%file:///{1}^^%%1^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**";

		private C1WebBrowserBase _browser;

		private Dictionary<string, string> _tagsResources;
		private string _glyphsInfo;
		private bool _active;
		private string _glyphsPath;
		private bool _bookmarkVisibled;
		private string _bookmarkGlyphFileName = string.Empty;
		#endregion

		#region ** ctor
		/// <summary>
		/// Common constructor.
		/// </summary>
		public EditingGlyphSupport()
		{
			_browser = null;

			_tagsResources = new Dictionary<string, string>();
		}
		#endregion

		#region ** private methods
		/// <summary>
		/// Parses a current value of the Info property.
		/// </summary>
		private void Parse()
		{
			// Runs only once both Info and Path are set, so either may be assigned first. Each
			// rerun replaces the entries of the last one.
			if (string.IsNullOrEmpty(_glyphsInfo) || string.IsNullOrEmpty(_glyphsPath))
				return;

			_tagsResources.Clear();
			XmlDocument doc = new XmlDocument();

			try
			{
				doc.LoadXml(_glyphsInfo);

				XmlNodeList glyphs = doc.SelectNodes("//glyph");

				for (int i = 0; i < glyphs.Count; i++)
				{
					XmlElement tagNameElAny = glyphs[i]["tag-name"];

					if (tagNameElAny != null && !string.IsNullOrEmpty(tagNameElAny.Name))
					{
						// lower-case tag name.
						string tag = tagNameElAny.InnerText.ToLowerInvariant();

						string result = string.Empty;

						XmlElement openTagImageEl = glyphs[i]["open-tag-image"];
						if (openTagImageEl != null)
						{
							string fileName = System.IO.Path.Combine(_glyphsPath, openTagImageEl.InnerText);

							if (File.Exists(fileName))
							{
								Size imageSize = GetImageSize(fileName);

								// Both entries for one tag are joined into one string, so the
								// table receives them together.
								result += string.Format(_openTagMask,
															tag,
															fileName,
															imageSize.Width,
															imageSize.Height);
							}
						}

						XmlElement closeTagImageEl = glyphs[i]["close-tag-image"];
						if (closeTagImageEl != null)
						{
							string fileName = System.IO.Path.Combine(_glyphsPath, closeTagImageEl.InnerText);

							if (File.Exists(fileName))
							{
								Size imageSize = GetImageSize(fileName);

								result += string.Format(_closeTagMask,
															tag,
															fileName,
															imageSize.Width, imageSize.Height);
							}
						}

						// A tag with neither image found gets no entry.
						if (!string.IsNullOrEmpty(result))
							_tagsResources.Add(tagNameElAny.InnerText.ToLowerInvariant(), result);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Gets a size of the image with specified full name.
		/// </summary>
		/// <param name="fileName">A full name of the image file.</param>
		/// <returns>An image size.</returns>
		private Size GetImageSize(string fileName)
		{
			Size result;

			if (File.Exists(fileName))
			{
				using (Image image = Image.FromFile(fileName))
				{
					result = image.Size;
				}
			}
			else
			{
				// A missing file yields 0x0 instead of throwing.
				return new Size(0, 0);
			}

			return result;
		}

		/// <summary>
		/// Sets a current parameters of signle tags.
		/// </summary>
		/// <param name="showCustomGlyphs">Show/hide custom glyphs.</param>
		/// <param name="showBookmarks">Show/hide bookmarks.</param>
		private void SetGlyphTable(bool showCustomGlyphs, bool showBookmarks)
		{
			// Nothing runs until a browser is loaded; LoadBrowser then refreshes. The table is
			// always emptied first, so each call replaces the previous entries rather than
			// appending to them.
			if (_browser == null) return;
			Common.ExecuteCommand(_browser.Document, MSHTML_COMMAND_IDS.IDM_EMPTYGLYPHTABLE);

			if (showCustomGlyphs || showBookmarks)
			{
				StringBuilder data = new StringBuilder();

				if (showCustomGlyphs)
				{
					foreach (string tag in _tagsResources.Values)
                        data.Append(tag);
				}

				if (showBookmarks && File.Exists(_bookmarkGlyphFileName))
				{
					Size imageSize = GetImageSize(_bookmarkGlyphFileName);

					// Bookmarks and hyperlinks share one glyph, and both get only an open-tag
					// entry.
					data.AppendFormat(_openTagMask,
											namespaces.C1Prefix + ":" + customTag.C1Bookmark,
											_bookmarkGlyphFileName,
											imageSize.Width, imageSize.Height);

					data.AppendFormat(_openTagMask,
											namespaces.C1Prefix + ":" + customTag.C1Hyperlink,
											_bookmarkGlyphFileName,
											imageSize.Width, imageSize.Height);
				}

				Common.ExecuteCommand(_browser.Document, MSHTML_COMMAND_IDS.IDM_ADDTOGLYPHTABLE, data.ToString());
			}
		}
		#endregion

		#region ** public
		/// <summary>
		/// Gets or sets additional information about options of rendering specific previously assigned xml-tags.
		/// </summary>
		public string Info
		{
			get
			{
				return _glyphsInfo;
			}

			set
			{
				if (_glyphsInfo != value)
				{
					_glyphsInfo = value;

					Parse();
				}
			}
		}

		/// <summary>
		/// Refreshes a glyph editing internal state.
		/// </summary>
		public void Refresh()
		{
			// Rebuilds from the stored flags. Nothing happens while both are off.
			if (this.Active || this.BookmarkVisibled)
			{
				this.SetGlyphTable(false, false);
				this.SetGlyphTable(_active, _bookmarkVisibled);
			}
		}

		/// <summary>
		/// Gets or sets a flag that indicates if the tag editing glyphs must be rendered.
		/// </summary>
		public bool Active
		{
			get
			{
				return _active;
			}

			set
			{
				if (_active != value)
				{
					// Called with the new value before the field is stored, so the table already
					// reflects the new state.
					SetGlyphTable(value, _bookmarkVisibled);

					_active = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag that indicates if the bookmarks must be rendered.
		/// </summary>
		public bool BookmarkVisibled
		{
			get
			{
				return _bookmarkVisibled;
			}

			set
			{
				if (_bookmarkVisibled != value)
				{
					SetGlyphTable(_active, value);

					_bookmarkVisibled = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a path to the icons and their description file.
		/// </summary>
		public string Path
		{
			get
			{
				return _glyphsPath;
			}

			set
			{
				if (_glyphsPath != value)
				{
					_glyphsPath = value;

					Parse();
				}
			}
		}

		/// <summary>
		/// Gets or sets a glyph file name for bookmarks glyphs.
		/// </summary>
		public string BookmarkGlyphFileName
		{
			get
			{
				return _bookmarkGlyphFileName;
			}

			set
			{
				// The comparison ignores case, so a change of case alone neither stores the name
				// nor refreshes.
				if (string.Compare(_bookmarkGlyphFileName, value, true) != 0)
				{
					_bookmarkGlyphFileName = value;

					this.Refresh();
				}
			}
		}
		#endregion

		#region ** internal
		/// <summary>
		/// Asssigns a basic browser.
		/// </summary>
		/// <param name="browser">A browser object.</param>
		internal void LoadBrowser(C1WebBrowserBase browser)
		{
			_browser = browser;

			this.Refresh();
		}
		#endregion

		#region ** IDisposable implementation
		/// <summary>
		/// Disposes the class instance.
		/// </summary>
		public void Dispose()
		{
		}
		#endregion
	}
}
