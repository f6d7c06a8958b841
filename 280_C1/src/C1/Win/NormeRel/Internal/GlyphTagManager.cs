using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using Presentation.Win.Xhtml;


namespace C1.Win.NormeRel.Internal
{
    internal class GlyphTagManager : IDisposable
    {
        /// <summary>
        /// Fields: {0} is the tag, {1} is the image path, and {2} and {3} are the width and height,
        /// repeated. The open and close formats differ only in the third field, 0 versus 1.
        /// </summary>
        private const string OpenTagFormat = "%%{0}^^%%file:///{1}^^%%0^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**";

        private const string CloseTagFormat = "%%{0}^^%%file:///{1}^^%%1^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**";
        /// <summary>
        /// The core of <see cref="C1WebBrowser"/>.
        /// </summary>
        private C1WebBrowserBase _parent;

        private Dictionary<string, string> _tagGlyphs;

        /// <summary>
        /// Glyph settings XML.
        /// </summary>
        private string _glyphsSetting;
        /// <summary>
        /// Whether tag glyphs are shown.
        /// </summary>
        private bool _showGlyphs;
        private string _glyphPath;
        private bool _ignoreGlyphs;
        private string _startPage = string.Empty;

        public GlyphTagManager()
        {
            _parent = null;
            _tagGlyphs = new Dictionary<string, string>();
        }

        /// <summary>
        /// Parse the XML structure and create the list of tags with a corresponding images.
        /// </summary>
        private void ReloadImages()
        {
            // Nothing is loaded until both the XML and the base directory are set. Either setter
            // triggers the load.
            if (string.IsNullOrEmpty(_glyphsSetting) || string.IsNullOrEmpty(_glyphPath))
            {
                return;
            }

            Size imageSize;
            _tagGlyphs.Clear();
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(_glyphsSetting); 
                XmlNodeList nodes = doc.SelectNodes("//glyph");

                for (int i = 0; i < nodes.Count; i++)
                {
                    XmlElement tagName = nodes[i]["tag-name"];
                    // The tag name is matched without regard to case. A glyph is stored only if at
                    // least one of the image files exists.
                    if (tagName != null && !string.IsNullOrEmpty(tagName.Name))
                    {
                        string tag = tagName.InnerText.ToLowerInvariant();
                        string glyph = string.Empty;
                        XmlElement openTagImageNode = nodes[i]["open-tag-image"];
                        if (openTagImageNode != null)
                        {
                            string openTagImage = Path.Combine(_glyphPath, openTagImageNode.InnerText);
                            if (File.Exists(openTagImage))
                            {
                                imageSize = GetImageSize(openTagImage);
                                glyph += string.Format(OpenTagFormat, tag, openTagImage, imageSize.Width, imageSize.Height);
                            }
                        }
                        XmlElement closeTagImageNode = nodes[i]["close-tag-image"];
                        if (closeTagImageNode != null)
                        {
                            string closeTagImage = Path.Combine(_glyphPath, closeTagImageNode.InnerText);
                            if (File.Exists(closeTagImage))
                            {   
                                imageSize = GetImageSize(closeTagImage);
                                glyph += string.Format(CloseTagFormat, tag, closeTagImage, imageSize.Width, imageSize.Height);
                            }
                        }

                        if (!string.IsNullOrEmpty(glyph))
                        {
                            _tagGlyphs.Add(tagName.InnerText.ToLowerInvariant(), glyph);
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Return the image instance size. If image couldn't be loaded, return default.
        /// </summary>
        /// <param name="path">Image URL.</param>
        /// <returns>Image size.</returns>
        private Size GetImageSize(string path)
        {
            if (File.Exists(path))
            {
                using (Image img = Image.FromFile(path))
                {
                    return img.Size;
                }
            }
            // A missing file gives a size of 0 by 0.
            return new Size(0, 0);
        }

        /// <summary>
        /// Refresh all settings.
        /// </summary>
        /// <param name="refreshGlyphSetting">
        /// Indicates whether glyphs setting must be refreshed. If glyphs were show/hide only this setting doesn't need to refresh.
        /// </param>
        /// <param name="refreshStartPage">
        /// Indicates whether start page must be refreshed. If images were turned on/off only dynamic setting doesn't need to refresh.
        /// </param>
        private void RefreshSettings(bool refreshGlyphSetting, bool refreshStartPage)
        {
            // Nothing runs until a browser is attached. The first command clears the current
            // glyph settings. The second one is sent only when glyphs or the start page are included.
            if (_parent == null) return;
            ComHelper.ExecCommand(_parent.Document, ResourceId.V2336);
            if (refreshGlyphSetting | refreshStartPage)
            {
                // if any setting that was changed info sent to UnmanagedHandler request
                StringBuilder builder = new StringBuilder();

                if (refreshGlyphSetting)
                {
                    foreach (string e in _tagGlyphs.Values)
                    {
                        builder.Append(e);
                    }
                }
                if (refreshStartPage && File.Exists(_startPage))
                {
                    Size size = GetImageSize(_startPage);
                    // The same start-page image is registered for both the bookmark tag and the
                    // hyperlink tag.
                    builder.AppendFormat("%%{0}^^%%file:///{1}^^%%0^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**", XhtmlConstants.XmlNamespaces.C1Prefix + ":" + XhtmlConstants.CustomTagNames.BookmarkTag, _startPage, size.Width, size.Height);
                    builder.AppendFormat("%%{0}^^%%file:///{1}^^%%0^^%%3^^%%0^^%%4^^%%{2}^^%%{3}^^%%{2}^^%%{3}^^**", XhtmlConstants.XmlNamespaces.C1Prefix + ":" + XhtmlConstants.CustomTagNames.HyperlinkTag, _startPage, size.Width, size.Height);
                }
                ComHelper.ExecCommand(_parent.Document, ResourceId.V2337, builder.ToString());
            }
        }
        #region Public properties and methods.
        /// <summary>
        /// Glyph whitespace setting.
        /// </summary>
        public string GlyphXml
        {
            get { return _glyphsSetting; }
            set
            {
                if (_glyphsSetting != value)
                {
                    _glyphsSetting = value;
                    ReloadImages();
                }
            }
        }

        /// <summary>
        /// Refresh settings.
        /// </summary>
        public void Refresh()
        {
            // First clears the settings, then sends the current ones again.
            if (IncludeGlyphs || IncludeFile)
            {
                RefreshSettings(false, false);
                RefreshSettings(_showGlyphs, _ignoreGlyphs);
            }
        }
        /// <summary>
        /// Show/hide glyphs for tags.
        /// </summary>
        public bool IncludeGlyphs
        {
            get { return _showGlyphs; }
            set
            {
                if (_showGlyphs != value)
                {
                    // The new value is passed in before the field is assigned, because
                    // RefreshSettings reads its parameters and not the fields.
                    RefreshSettings(value, _ignoreGlyphs);
                    _showGlyphs = value;
                }
            }
        }
        /// <summary>
        /// Indicates whether the image file is included when settings are refreshed.
        /// </summary>
        public bool IncludeFile
        {
            get { return _ignoreGlyphs; }
            set
            {
                if (_ignoreGlyphs != value)
                {
                    RefreshSettings(_showGlyphs, value);
                    _ignoreGlyphs = value;
                }
            }
        }
        /// <summary>
        /// Path to images location.
        /// </summary>
        public string BaseDirectory
        {
            get { return _glyphPath; }
            set
            {
                if (_glyphPath != value)
                {
                    _glyphPath = value;
                    ReloadImages();
                }
            }
        }
        /// <summary>
        /// Path with filename to image to use as start page.
        /// </summary>
        public string ImagePath
        {
            get { return _startPage; }
            set
            {
                // Paths that differ only in case count as unchanged.
                if (string.Compare(_startPage, value, true) != 0)
                {
                    _startPage = value;
                    Refresh();
                }
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Must be called before any setter that refreshes, because RefreshSettings uses
        /// _parent.Document.
        /// </summary>
        internal void Attach(C1WebBrowserBase parent)
        {
            _parent = parent;
            Refresh();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
