// Written from its callers (413's C1HelpSource picks it for a help source ending in .htm or .html): no part
// declares it. It reads the main page of an HTML help system that lies as plain files beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace C1.Win.C1DynamicHelp.Providers
{
    /// <summary>
    /// The help provider of an HTML help system: <see cref="Source"/> names its main page, whose links to the
    /// other pages of the system form the table of contents.
    /// </summary>
    public class NetHelpProvider : IHelpProvider
    {
        private static readonly Regex _link = new Regex("<a\\s[^>]*?href\\s*=\\s*[\"']([^\"'#]+)(?:#[^\"']*)?[\"'][^>]*>(.*?)</a>",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex _tag = new Regex("<[^>]*>");

        private string _source = "";
        private HelpTopicList _topics = new HelpTopicList();
        private Dictionary<int, HelpTopic> _ctxtIdMap = new Dictionary<int, HelpTopic>();
        private Dictionary<string, HelpTopic> _urlMap = new Dictionary<string, HelpTopic>();

        /// <summary>
        /// Gets or sets the main page of the help system; setting it reads the pages it links to.
        /// </summary>
        public string Source
        {
            get { return _source; }
            set
            {
                _source = value;
                ReadMainPage();
            }
        }

        /// <summary>
        /// Returns the table of contents: one topic for each page the main page links to, in the order of the links.
        /// </summary>
        public HelpTopicList GetTopics()
        {
            return _topics;
        }

        /// <summary>
        /// Returns the map of context IDs; the main page gives none, so it stays empty.
        /// </summary>
        public Dictionary<int, HelpTopic> GetCtxtIdMap()
        {
            return _ctxtIdMap;
        }

        /// <summary>
        /// Returns the topics by their URL.
        /// </summary>
        public Dictionary<string, HelpTopic> GetUrlMap()
        {
            return _urlMap;
        }

        /// <summary>
        /// Returns the full path of a topic: a "#n" context ID is looked up in the map, an absolute URL is kept and
        /// a relative one is taken from the folder of the main page.
        /// </summary>
        public string GetFullUrl(string url)
        {
            HelpTopic topic;
            int id;
            if (url.StartsWith("#") && int.TryParse(url.Substring(1), out id) && _ctxtIdMap.TryGetValue(id, out topic))
                url = topic.Url;
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) || string.IsNullOrEmpty(_source))
                return url;
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(_source)), url.Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Shows the main page of the help system (or the topic given as parameter) in the system's viewer.
        /// </summary>
        public void ShowExternalHelp(HelpTab tab)
        {
            ShowExternalHelp(tab, null);
        }

        /// <summary>
        /// Shows the main page of the help system (or the topic given as parameter) in the system's viewer.
        /// </summary>
        public void ShowExternalHelp(HelpTab tab, object parameter)
        {
            string url = (tab == HelpTab.Topic && parameter is string) ? GetFullUrl((string)parameter) : _source;
            System.Windows.Forms.Help.ShowHelp(null, url);
        }

        /// <summary>
        /// Returns the URL as it is: the pages of an HTML help system lie as plain files, in no container.
        /// </summary>
        public string CorrectUrl(string url)
        {
            return url;
        }

        private void ReadMainPage()
        {
            _topics = new HelpTopicList();
            _urlMap.Clear();
            _ctxtIdMap.Clear();
            if (string.IsNullOrEmpty(_source))
                return;
            // As for a .chm, a missing main page throws from the assignment of Source.
            string html = File.ReadAllText(_source);
            foreach (Match m in _link.Matches(html))
            {
                string url = m.Groups[1].Value.Trim();
                Uri uri;
                if (_urlMap.ContainsKey(url) || Uri.TryCreate(url, UriKind.Absolute, out uri))
                    continue;
                string title = System.Net.WebUtility.HtmlDecode(_tag.Replace(m.Groups[2].Value, "")).Trim();
                HelpTopic topic = new HelpTopic(title.Length > 0 ? title : url, url);
                _topics.Add(topic);
                _urlMap.Add(url, topic);
            }
        }
    }
}
