/*
 * Builds, from glyph XML and an image folder, a table of image codes per tag name, and sends them
 * to an attached browser document so tags can be shown as images. Setting GlyphXml or ImageFolder
 * rebuilds the table, while ShowTagImages, ShowCustomImage and CustomImagePath push the display
 * through ApplyTagImages, which runs one command and, when a flag is set, a second one carrying
 * the joined codes. Nothing reaches the document until AttachBrowser supplies the browser, and
 * attaching triggers a refresh.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;

using System.Text;
using System.Xml;

using C1.Win.NormeRel.Internal;

#region . Class DocumentWatcher .

/// <summary>
/// A utility class for internal use to show tag images in the document
/// </summary>
internal class DocumentWatcher : IDisposable
{
	#region . Fields .

	/// <summary>
	/// Both templates are filled with tag name, image path, width and height, in that order.
	/// </summary>
	private const string OpenTagImageTemplate = "%%{0}^^%%file:///{1}^^%%0^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**";
	private const string CloseTagImageTemplate = "%%{0}^^%%file:///{1}^^%%1^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**";

	private string _sGlyphsFilePath;

	private C1WebBrowserBase m_parent = null;

	/// <summary>
	/// Keyed by lower-cased tag name; each value is the open-tag code followed by the close-tag
	/// code for that tag.
	/// </summary>
	private Dictionary<string, string> _glyphDictionary = null;

	private bool _showTagImages = false;
	private bool _showCustomImage = false;

	private string _RootPath;

	private string _customImagePath = string.Empty;

	#endregion

	public DocumentWatcher()
		: base()
	{
		this.m_parent = null;
		_glyphDictionary = new Dictionary<string, string>();
	}

	#region . Glyps Support .

	#region . Private Members .

	private void LoadGlyphInfo()
	{
		// Both GlyphXml and ImageFolder must be set before anything loads, so whichever of the two
		// is set last does the real load.
		if (string.IsNullOrEmpty(_sGlyphsFilePath) || string.IsNullOrEmpty(_RootPath)) return;

		_glyphDictionary.Clear();
		Size sz = Size.Empty;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		try
		{
			// The GlyphXml value is parsed as XML content by LoadXml, not opened as a file.
			doc.LoadXml(_sGlyphsFilePath);
			XmlNodeList gliphNodes = doc.SelectNodes("//glyph");
			for (int i = 0; i < gliphNodes.Count; i++)
			{
				XmlElement tagNameElem = gliphNodes[i]["tag-name"];
				if (tagNameElem != null && !string.IsNullOrEmpty(tagNameElem.Name))
				{
					string tagName = tagNameElem.InnerText.ToLowerInvariant();
					string tagCode = string.Empty;

					//	Get the open-tag image
					XmlElement openTagElem = gliphNodes[i]["open-tag-image"];
					if (openTagElem != null)
					{
						// Image names are resolved against ImageFolder; a missing file adds no
						// code, so a glyph with neither image never enters the table.
						string filePath = Path.Combine(_RootPath, openTagElem.InnerText);
						if (System.IO.File.Exists(filePath))
						{
							sz = GetImageSize(filePath);
							tagCode += string.Format(
							  OpenTagImageTemplate, new object[] { tagName, filePath, sz.Width, sz.Height });
						}
					}

					//	Get the close-tag image
					XmlElement closeTagElem = gliphNodes[i]["close-tag-image"];
					if (closeTagElem != null)
					{
						string filePath = Path.Combine(_RootPath, closeTagElem.InnerText);
						if (System.IO.File.Exists(filePath))
						{
							sz = GetImageSize(filePath);
							tagCode += string.Format(
								CloseTagImageTemplate, new object[] { tagName, filePath, sz.Width, sz.Height });
						}
					}

					// A second glyph with the same tag name makes Add throw, and the empty catch
					// ends loading there, keeping the entries added so far.
					if (!string.IsNullOrEmpty(tagCode))
					{
						//	must convert tags to lower-case because script engine looks for lower-case names
						_glyphDictionary.Add(tagNameElem.InnerText.ToLowerInvariant(), tagCode);
					}
				}
			}
		}
		catch { }
	}

	private Size GetImageSize(string path)
	{
		Size sz;
		if (System.IO.File.Exists(path))
		{
			// Disposing the image releases the file; a path that does not exist yields a 0 by 0
			// size instead.
			using (Image img = System.Drawing.Image.FromFile(path))
			{
				sz = img.Size;
			}
		}
		else
		{
			return new Size(0, 0);
		}

		return sz;
	}

	private void ApplyTagImages(bool showTagImages, bool showCustomImage)
	{
		// Nothing runs until m_parent is attached; AttachBrowser then refreshes. This command runs on
		// every call; the second runs only when a flag is set.
		if (this.m_parent == null) return;
		ComHelper.ExecuteCommand(this.m_parent.Document, StatusCode.Value2336);

		if (showTagImages || showCustomImage)
		{
			StringBuilder effectString = new StringBuilder();
			if (showTagImages)
			{
				foreach (string code in _glyphDictionary.Values)
				{
					effectString.Append(code);
				}
			}

			// Both marker entries use the open-tag template with the same image and size; a
			// missing custom file adds nothing.
			if (showCustomImage && System.IO.File.Exists(_customImagePath))
			{
				Size sz = GetImageSize(_customImagePath);
				effectString.AppendFormat(OpenTagImageTemplate,
					new object[] { AttributeKeys.NamespaceNames.Editor + ":" + AttributeKeys.ElementNames.Marker,
								   _customImagePath, sz.Width, sz.Height });
				effectString.AppendFormat(OpenTagImageTemplate,
					new object[] { AttributeKeys.NamespaceNames.Editor + ":" + AttributeKeys.ElementNames.MarkerEnd,
								   _customImagePath, sz.Width, sz.Height });
			}
			ComHelper.ExecuteCommand(this.m_parent.Document, StatusCode.Value2337, effectString.ToString());
		}
	}
	#endregion

	#region . Properties .

	#region GlyphXml

	public string GlyphXml
	{
		get { return _sGlyphsFilePath; }
		set
		{
			if (_sGlyphsFilePath != value)
			{
				_sGlyphsFilePath = value;
				// Only the table is rebuilt here; the document keeps its old codes until
				// RefreshTagImages or a flag change sends them.
				LoadGlyphInfo();
			}
		}
	}

	public void RefreshTagImages()
	{
		if (ShowTagImages || ShowCustomImage)
		{
			// When either flag is on, the first call sends only the first command, then the second
			// call sends it again followed by the current codes; with both flags off nothing is
			// sent.
			ApplyTagImages(false, false);
			ApplyTagImages(_showTagImages, _showCustomImage);
		}
	}

	/// <summary>
	/// Tag images On/Off
	/// </summary>
	public bool ShowTagImages
	{
		get { return _showTagImages; }
		set
		{
			if (_showTagImages != value)
			{
				// The new value goes to ApplyTagImages as an argument before the field is stored,
				// since that method reads its flags from its parameters.
				ApplyTagImages(value, _showCustomImage);
				_showTagImages = value;
			}
		}
	}
	#endregion

	#region ShowCustomImage

	public bool ShowCustomImage
	{
		get { return _showCustomImage; }
		set
		{
			if (_showCustomImage != value)
			{
				this.ApplyTagImages(_showTagImages, value);
				_showCustomImage = value;
			}
		}
	}
	#endregion

	#region ImageFolder/CustomImagePath

	public string ImageFolder
	{
		get { return _RootPath; }
		set
		{
			if (_RootPath != value)
			{
				_RootPath = value;
				this.LoadGlyphInfo();
			}
		}
	}

	public string CustomImagePath
	{
		get { return _customImagePath; }
		set
		{
			// The comparison ignores case and accepts null, so changing "a.png" to "A.PNG" stores
			// nothing and does not refresh.
			if (string.Compare(_customImagePath, value, true) != 0)
			{
				_customImagePath = value;
				this.RefreshTagImages();
			}
		}
	}
	#endregion

	#endregion

	#endregion

	#region Internal method
	internal void AttachBrowser(C1WebBrowserBase parent)
	{
		// Flags set before attaching take effect here, because RefreshTagImages now has a document
		// to send to.
		this.m_parent = parent;
		RefreshTagImages();
	}
	#endregion

	public void Dispose()
	{
	}
}
#endregion
