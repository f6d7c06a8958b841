// Miscellaneous preferences regarding the viewer program, as defined by the PDF format (PDF 32000-1-2008.pdf, Section 12.2).

using System;
using System.Collections.Generic;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Holds the viewer settings a document writes into its catalog. Page layout and page mode go
    /// straight into the root dictionary, while the four boolean flags go into a separate
    /// ViewerPreferences object. WriteDictionary must run before WriteRootEntries, because the root
    /// entry can reference that object only after WriteDictionary has stored its id in _objID.
    /// </summary>
    public class PdfViewerPreferences
    {
        /// <summary>
        /// Default value of each supported flag. It also fixes the set of valid names, since
        /// GetValue and SetValue index it directly and an unknown name throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> s_props = new Dictionary<string, string>{
            { "HideToolbar"  ,  "false" },
            { "HideMenubar"  ,  "false" },
            { "FitWindow"    ,  "false" },
            { "CenterWindow" ,  "false" },
        };
    
        #region fields
        private TorveRexDocumentBase _doc;

        private PageLayout _pageLayout;
        private PageMode _pageMode;
        /// <summary>
        /// Holds only the flags whose value differs from the default in s_props. An empty map means
        /// no ViewerPreferences object is written.
        /// </summary>
        private Dictionary<string, string> _props = new Dictionary<string, string>();
        /// <summary>
        /// Object id from the last WriteDictionary call, or -1 when no object was written.
        /// </summary>
        private int _objID = -1;
        #endregion

        #region ctors
        internal PdfViewerPreferences()
        {
            _pageLayout = PageLayout.ViewerDefault;
            _pageMode = PageMode.Automatic;
        }

        /// <summary>
        /// The document must be set before either Write method runs, since both call into it.
        /// </summary>
        internal PdfViewerPreferences(TorveRexDocumentBase doc) : this()
        {
            this.PdfDocument = doc;
        }
        #endregion

        #region protected/internal methods
        /// <summary>
        /// Returns the stored override when there is one, otherwise the default.
        /// </summary>
        private string GetValue(string name)
        {
            string value;
            if (_props.TryGetValue(name, out value))
                return value;
            return s_props[name];
        }

        /// <summary>
        /// Setting a flag back to its default drops the override, so HideToolBar = true followed by
        /// false leaves _props empty. Returns true only when an override is stored.
        /// </summary>
        private bool SetValue(string name, string value)
        {
            if (s_props[name].Equals(value, StringComparison.Ordinal))
            {
                _props.Remove(name);
                return false;
            }
            _props[name] = value;
            return true;
        }

        /// <summary>
        /// Maps the stored text to a tri-state. Anything other than "true" or "false" gives null,
        /// such as the empty string SetBool stores for a null value.
        /// </summary>
        private bool? GetBool(string name)
        {
            switch (this.GetValue(name))
            {
                case "true":
                    return true;
                case "false":
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A null tri-state reads as false.
        /// </summary>
        private bool GetBoolValue(string name)
        {
            bool? val = this.GetBool(name);
            return val != null && val.Value;
        }

        private bool SetBool(string name, bool? value)
        {
            string v;
            if (value != null)
                v = value.Value ? "true" : "false";
            else
                v = string.Empty;
            return this.SetValue(name, v);
        }

        /// <summary>
        /// Works from the PageMode property. Automatic resolves to /UseOutlines when the document
        /// has at least one valid bookmark, and to /UseNone otherwise. FullScreen and
        /// UseAttachments throw when nonFullScreen is set. As a side effect, UseOC raises the
        /// document's minimum PDF version to 1.5 and UseAttachments raises it to 1.6.
        /// </summary>
        private string PageModeToString(PageMode pageMode, bool nonFullScreen)
        {
            switch (this.PageMode)
            {
                case PageMode.Automatic:
                    if (_doc.Bookmarks._valid.Count > 0)
                        goto case PageMode.UseOutlines;
                    goto case PageMode.UseNone;
                case PageMode.UseNone:
                    return "/UseNone";
                case PageMode.UseOutlines:
                    return "/UseOutlines";
                case PageMode.UseThumbs:
                    return "/UseThumbs";
                case PageMode.FullScreen:
                    if (nonFullScreen)
                        throw new Exception("Cannot set FullScreen for NonFullScreenPageMode.");
                    return "/FullScreen";
                case PageMode.UseOC:
                    _doc.SetMinPdfVersion("1.5");
                    return "/UseOC";
                case PageMode.UseAttachments:
                    if (nonFullScreen)
                        throw new Exception("Cannot set UseAttachments for NonFullScreenPageMode.");
                    _doc.SetMinPdfVersion("1.6");
                    return "/UseAttachments";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reverse mapping from text to PageMode. Unknown text falls back to UseNone, as do
        /// FullScreen and UseAttachments when nonFullScreen is set.
        /// </summary>
        private PageMode PageModeFromString(string value, bool nonFullScreen)
        {
            switch (value)
            {
                case "/UseNone":
                    return PageMode.UseNone;
                case "/UseOutlines":
                    return PageMode.UseOutlines;
                case "/UseThumbs":
                    return PageMode.UseThumbs;
                case "/FullScreen":
                    if (!nonFullScreen)
                        return PageMode.FullScreen;
                    break;
                case "/UseAttachments":
                    if (!nonFullScreen)
                        return PageMode.UseAttachments;
                    break;
                case "/UseOC":
                    return PageMode.UseOC;
            }
            return PageMode.UseNone;
        }

        internal TorveRexDocumentBase PdfDocument
        {
            set { _doc = value; }
        }

        /// <summary>
        /// Writes an indirect object with a /Type entry followed by one entry per override; for
        /// example, setting HideToolBar adds /HideToolbar true.
        /// </summary>
        internal void WriteDictionary()
        {
            if (_props.Count == 0)
            {
                _objID = -1;
                return;
            }
            _objID = _doc.BeginObj("ViewerPreferences");
            _doc.BeginDict();
            _doc.AddDictEntry("Type", "/ViewerPreferences");
            foreach (var p in _props)
                _doc.AddDictEntry(p.Key, p.Value);
            _doc.EndDict();
            _doc.EndObj();
        }

        /// <summary>
        /// Adds PageLayout, PageMode and ViewerPreferences entries to the dictionary the document
        /// currently has open. Each entry is skipped when it would carry nothing.
        /// </summary>
        internal void WriteRootEntries()
        {
            string v;
            switch (this.PageLayout)
            {
                case PageLayout.ViewerDefault:
                    v = string.Empty;
                    break;
                case PageLayout.SinglePage:
                    v = "/SinglePage";
                    break;
                case PageLayout.OneColumn:
                    v = "/OneColumn";
                    break;
                case PageLayout.TwoColumnLeft:
                    v = "/TwoColumnLeft";
                    break;
                case PageLayout.TwoColumnRight:
                    v = "/TwoColumnRight";
                    break;
                // The two-page layouts need PDF 1.5, so the document's minimum version is raised.
                case PageLayout.TwoPageLeft:
                    v = "/TwoPageLeft";
                    _doc.SetMinPdfVersion("1.5");
                    break;
                case PageLayout.TwoPageRight:
                    v = "/TwoPageRight";
                    _doc.SetMinPdfVersion("1.5");
                    break;
                default:
                    v = string.Empty;
                    break;
            }
            if (v.Length > 0)
                _doc.AddDictEntry("PageLayout", v);
            v = this.PageModeToString(this.PageMode, false);
            // /UseNone is left out because it is the PDF default page mode. Passing nonFullScreen
            // as false means FullScreen and UseAttachments cannot throw here.
            if (!string.IsNullOrEmpty(v) && v != "/UseNone")
                _doc.AddDictEntry("PageMode", v);
            // The reference is only present when WriteDictionary wrote an object.
            if (_objID > -1)
                _doc.AddDictEntry("ViewerPreferences", _doc.FmtReference(_objID));
        }
        #endregion
        
        #region public properties
        public PageMode PageMode
        {
            get { return _pageMode; }
            set { _pageMode = value; }
        }

        public PageLayout PageLayout
        {
            get { return _pageLayout; }
            set { _pageLayout = value; }
        }

        /// <summary>
        /// The four flags share one scheme: setting true stores an override, setting false removes
        /// it, and each getter reads false unless the override is "true".
        /// </summary>
        public bool HideToolBar
        {
            get { return this.GetBoolValue("HideToolbar"); }
            set { this.SetBool("HideToolbar", value); }
        }

        public bool HideMenuBar
        {
            get { return this.GetBoolValue("HideMenubar"); }
            set { this.SetBool("HideMenubar", value); }
        }

        public bool FitWindow
        {
            get { return this.GetBoolValue("FitWindow"); }
            set { this.SetBool("FitWindow", value); }
        }

        public bool CenterWindow
        {
            get { return this.GetBoolValue("CenterWindow"); }
            set { this.SetBool("CenterWindow", value); }
        }
        #endregion
    }
}
