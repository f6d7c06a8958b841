using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace C1.Win.C1DynamicHelp.Providers
{ 
	/// <summary>
	/// CHM Help Provider.
	/// </summary>
	public class ChmProvider : C1.Win.C1DynamicHelp.IHelpProvider
    {
        string _source = "";
        HelpTopicList _topics = new HelpTopicList();
        Dictionary<int, HelpTopic> _ctxIdMap = new Dictionary<int, HelpTopic>();
        Dictionary<string, HelpTopic> _urlMap = new Dictionary<string, HelpTopic>();

		#region IHelpProvider Implementation
		/// <summary>
		/// Source of the help file (filename for chm).
		/// </summary>
		public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                // Setting the source always rebuilds the topic tree and both maps, even when the
                // same path is assigned again.
                _source = value;
                ReadHelpFile();
            }
        }

        /// <summary>
        /// Returns top-level topics.
        /// </summary>
        /// <returns>Top-level topics.</returns>
        public HelpTopicList GetTopics()
        {
            return _topics;
        }

        /// <summary>
        /// Returns topics map indexed on context id.
        /// </summary>
        /// <returns>Context id map.</returns>
        public Dictionary<int, HelpTopic> GetCtxtIdMap()
        {
            return _ctxIdMap;
        }

        /// <summary>
        /// Returns topics map indexed on URL.
        /// </summary>
        /// <returns>URL map.</returns>
        public Dictionary<string, HelpTopic> GetUrlMap()
        {
            return _urlMap;
        }

        /// <summary>
        /// Returns full URL when given just the path or a link id.
        /// </summary>
        /// <param name="url">URL (with hashtag). E.g. '#12'.</param>
        /// <returns>Full URL.</returns>
        public string GetFullUrl(string url)
        {
            if (url.StartsWith("#"))
            {
                try
                {
                    // A non-numeric id or one missing from the context map is swallowed, and the
                    // unchanged "#12" text is then joined to the file path as a page.
                    var id = int.Parse(url.Substring(1));
                    url = _ctxIdMap[id].Url;
                }
                catch { }
            }
            else if (url.StartsWith("its:", StringComparison.InvariantCultureIgnoreCase) ||
                url.StartsWith("ms-its:", StringComparison.InvariantCultureIgnoreCase))
            {
                // Links that already name a storage are passed through unchanged, apart from
                // spaces being encoded as %20.
                return url.Replace(" ", "%20");
            }

            // Example: source "C:\Help\app.chm" and "a b.htm" give
            // "its:C:\Help\app.chm::a%20b.htm".
            return string.Format("its:{0}::{1}", _source, url).Replace(" ", "%20");
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Show help using external viewer.
        /// </summary>
        /// <param name="tab">Tab to display (TOC, Index, Find, Topic).</param>
        public void ShowExternalHelp(HelpTab tab)
        {
            ShowExternalHelp(tab, null);
        }

        /// <summary>
        /// Show help using external viewer.
        /// </summary>
        /// <param name="tab">Tab to display (TOC, Index, Find, Topic).</param>
        /// <param name="parameter">Parameter depending on the type of the tab.</param>
        public void ShowExternalHelp(HelpTab tab, object parameter)
        {
            HelpNavigator nav;

            if (tab == HelpTab.Index)
            {
                nav = HelpNavigator.Index;
            }
            else if (tab == HelpTab.Find)
            {
                nav = HelpNavigator.Find;
                if (parameter == null)
                {
                    parameter = "";
                }
            }
            else if (tab == HelpTab.Topic)
            {
                nav = HelpNavigator.Topic;
            }
            else
            {
                nav = HelpNavigator.TableOfContents;
            }

            Help.ShowHelp(null, Source, nav, parameter);
        }

        /// <summary>
        /// Correct URL to ensure that it's short and relative to the provider
        /// (path to CHM file can change between builds).
        /// </summary>
        public string CorrectUrl(string url)
        {
            string u = url.ToLower();
            string s = _source.ToLower();
            int indQ = u.LastIndexOf("::");
            // Keep links already rooted at the current source that contain exactly one "::"
            // separator; the comparison is case-insensitive.
            if (u.StartsWith(string.Format("its:{0}::", s)) && u.IndexOf("::") == indQ) return url;
            // Only links that point into a file with the same name as the source are rewritten;
            // links to any other file are left unchanged.
            if (!u.Contains(Path.GetFileName(s) + "::")) return url;
            if (indQ == -1) return url;

            Uri uri;
            bool isUri = Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri);
            // An absolute URI with a scheme other than a help storage scheme is returned as is;
            // storage links and all other links are re-rooted at the current source path.
            if (isUri && uri.IsAbsoluteUri && !u.StartsWith("its:") && !u.StartsWith("ms-its:") && !u.StartsWith("mk:@msitstore:")) return url;
            
            // The part after the last "::" is kept, so "its:old\app.chm::x.htm" becomes
            // "its:<source>::x.htm".
            return string.Format("its:{0}::{1}", _source, url.Substring(indQ + 2)).Replace(" ", "%20");
        }

        #endregion

        #region Private methods
        HelpTopicList ParseTopicList(string contents)
        {
            // Splitting on both angle brackets makes tag bodies and the text between them
            // alternate in the array, so every routine walks the array with one shared index.
            string[] tags = contents.Split(new char[] { '<', '>' });
            int i = 0;
            return ParseTopicList(tags, ref i);
        }

        HelpTopicList ParseTopicList(string[] tags, ref int index)
        {
            while (index < tags.Length)
            {
                // A match on "ul" also matches any tag name that begins with those letters.
                if (tags[index].StartsWith("ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    break;
                }
                index++;
            }

            // if top-level topicList, skip until first ul tag
            if (index >= tags.Length || !tags[index].StartsWith("ul", StringComparison.InvariantCultureIgnoreCase))
            {
                // With no list tag at all, null is returned; ReadHelpFile replaces a null tree
                // with an empty list.
                return null;
            }

            HelpTopicList topics = new HelpTopicList();
            int ulCtn = 0; //count ul tags
            while (index < tags.Length)
            {
                string tag = tags[index];

                // ul opening tag
                if (tag.StartsWith("ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    ulCtn++;
                }
                if (tag.StartsWith("/ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    ulCtn--;
                    // Nested lists raise the counter, so the loop only stops at the close tag that
                    // matches the first open tag.
                    if (ulCtn == 0)
                    {
                        break;
                    }
                }
                if (tag.StartsWith("li", StringComparison.InvariantCultureIgnoreCase))
                {
                    HelpTopic topic = ParseTopic(tags, ref index);
                    topics.Add(topic);
                }
                index++;
            }
            return topics;
        }

        HelpTopic ParseTopic(string[] tags, ref int index)
        {
            string title = string.Empty;
            string url = string.Empty;

            HelpTopicList subTopics = null;

            RegexOptions opts = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
            Regex rgxName = new Regex("name[\\s\\t]*=[\\s\\t]*\"name\"", opts);
            Regex rgxLocal = new Regex("name[\\s\\t]*=[\\s\\t]*\"local\"", opts);
            Regex rgxValue = new Regex("value[\\s\\t]*=[\\s\\t]*\"(.*)\"", opts);
            Regex rgxValueClean = new Regex("\"(.*)\"");

            // Step past the "li" tag itself before reading its params.
            index++;

            while (index < tags.Length)
            {
                string tag = tags[index];
                if (tag.StartsWith("param", StringComparison.InvariantCultureIgnoreCase))
                {
                    Match m = rgxValue.Match(tag);
                    // The greedy value pattern can run past the closing quote, so the quoted part
                    // is matched a second time and the quotes are stripped.
                    Match m2 = m.Success ? rgxValueClean.Match(m.Value) : m;
                    string value = m2.Success ? m2.Value.Replace("\"", "") : "";

                    if (rgxName.Match(tag).Success)
                    {
                        // Entities are decoded with "&amp;" last so that "&amp;lt;" becomes "&lt;"
                        // and not "<".
                        title = value.Replace("&lt;", "<").Replace("&gt;", ">");
                        title = title.Replace("&quot;", "\"");
                        title = title.Replace("&nbsp;", " ");
                        title = title.Replace("&amp;", "&");
                        title = title.Replace("&apos", "'");
                    }
                    else if (rgxLocal.Match(tag).Success)
                    {
                        url = value;
                    }
                }
                else if (tag.StartsWith("ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (subTopics == null)
                    {
                        subTopics = new HelpTopicList();
                    }
                    // The nested call leaves the index on the matching "/ul", which the increment
                    // below then steps past.
                    subTopics.AddRange(ParseTopicList(tags, ref index));
                }
                else if (tag.StartsWith("li", StringComparison.InvariantCultureIgnoreCase) ||
                        tag.StartsWith("/ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Step back so the caller's loop sees this "li" or "/ul" tag and either starts
                    // a sibling topic or closes the list.
                    index--;
                    break;
                }
                index++;
            }
            HelpTopic t = new HelpTopic(title, url, subTopics);

            // When two topics share a URL, the first one parsed keeps the map entry.
            if (!_urlMap.ContainsKey(url))
            {
                _urlMap.Add(url, t);
            }

            return t;
        }

        const char QUOTE_CHAR = '"';
        const string GRT = "&gt;"; 
        const string LST = "&lt;";

        string PreProcessContents(string contents)
        {
            StringBuilder sb = new StringBuilder(contents);

            // replace &lt; and &gt; by sequences that won't break the parser
            bool isPartOfAQuote = false;
            // A single quote toggles the state, so text after an unmatched quote is treated as
            // quoted until the next quote.
            for (var i = 0; i < sb.Length; i++)
            {
                if (sb[i] == QUOTE_CHAR)
                {
                    isPartOfAQuote = !isPartOfAQuote;
                }
                else if (isPartOfAQuote)
                {
                    // we found &lt; or &gt; inside a quoted string -- replace it...
                    if (sb[i] == '<')
                    {
                        sb.Remove(i, 1);
                        // The entity is inserted in place of the bracket and the loop then steps
                        // through its characters, none of which is a quote or bracket.
                        sb.Insert(i, LST);
                    }
                    else if (sb[i] == '>')
                    {
                        sb.Remove(i, 1);
                        sb.Insert(i, GRT);
                    }
                }
            }

            return sb.ToString();
        }

        void ReadHelpFile()
        {
            if (_topics != null)
            {
                _topics.Clear();
            }
            _urlMap.Clear();
            _ctxIdMap.Clear();

            // read CHM into memory and extract contents and index
            if (!string.IsNullOrEmpty(_source))
            {
                using (ChmStorage chm = new ChmStorage(_source))
                {
                    string hhc = chm.GetHHCFilename();
                    string contents = chm.ReadToEnd(hhc);
                    contents = PreProcessContents(contents);
                    _topics = ParseTopicList(contents);

                    // Context ids are read only after the TOC has been parsed, so that they attach
                    // to the topics already in the URL map.
                    _ctxIdMap = chm.ReadContextIds(_urlMap);
                }
            }

            // make sure we return something
            if (_topics == null)
            {
                _topics = new HelpTopicList();
            }
        }
#endregion private methods
    }
}
