using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

namespace C1.Win.C1DynamicHelp.Providers
{
    /// <summary>
    /// Provides support for the CHM help file format (Windows Only).
    /// </summary>
    /// <remarks>
    /// A typical CHM help file consists of two types of files; a file for the 
    /// Table of Contents and a CHM file. By design, CHM file has reference for
    /// the help file.
    /// </remarks>
    public class ChmProvider : IHelpProvider
    {
        private string _sourceValue = "";
        /// <summary>
        /// Specifies target URL of the help file to associate with the help provider.
        /// </summary>
        /// <remarks>
        /// This property is used internally by framework.
        /// It is rare that the Source property needs to be set directly. 
        /// Setting Item.Source property in the design-time is the most typical way to 
        /// set this property.
        /// The link 'C1Help' in the below example class is equivalent to the
        /// destination URL. 
        /// <code>c1FlatButton1.Source = "its:Help.chm::/doc/books.html"</code>
        /// Please refer to MSDN about the syntax for the Source property. However, it is 
        /// generally recommended that it is safe to follow this: its:{Binary_Chm_File}::{Topic_Url} 
        /// where 'its' scheme can be excluded.
        /// </remarks>
        public string Source
        {
            get { return _sourceValue; }
            set
            {
                _sourceValue = value;
                ReadHelpFileHeader();
            }
        }

        private HelpTopicList _topicsValue = new HelpTopicList();
        /// <summary>
        /// This method returns Table of Contents provided by the help provider.
        /// </summary>
        /// <returns>Table of Contents</returns>
        public HelpTopicList GetTopics()
        {
            return _topicsValue;
        }

        private Dictionary<int, HelpTopic> _ctxIdMapValue = new Dictionary<int, HelpTopic>();
        /// <summary>
        /// This method returns c_rfLinks portion as C# Dictionary.
        /// </summary>
        /// <returns>c_rfLinks property of the c_rfLinks portion as C# Dictionary</returns>
        public Dictionary<int, HelpTopic> GetCtxtIdMap()
        {
            return _ctxIdMapValue;
        }

        private Dictionary<string, HelpTopic> _topicDicValue = new Dictionary<string, HelpTopic>();
        /// <summary>
        /// This method returns all the topics provided by the help provider.
        /// </summary>
        /// <returns>Returns all the topics provided by the help provider as C# Dictionary.</returns>
        public Dictionary<string, HelpTopic> GetUrlMap()
        {
            return _topicDicValue;
        }

        /// <summary>
        /// This method returns the full url for the help file
        /// </summary>
        /// <param name="url">Src value of the help file or 'Topic' property.</param>
        /// <returns>Returns the string that represents the full url of the help file.</returns>
        public string GetFullUrl(string url)
        {
            if (url.StartsWith("#"))
            {
                try
                {
                    // A "#n" address is looked up in the context-id map. A non-number or an
                    // unknown id is swallowed, so the "#n" text itself is appended after the file
                    // name.
                    int id = Int32.Parse(url.Substring(1));
                    url = _ctxIdMapValue[id].Url;
                }
                catch
                { }
            }
            else if (url.StartsWith("its:", StringComparison.InvariantCultureIgnoreCase) ||
               url.StartsWith("ms-its:", StringComparison.InvariantCultureIgnoreCase))
            {
                // Addresses that already name a file are returned without Source, with only their
                // spaces escaped.
                return url.Replace(" ", "%20");
            }
            // The topic is joined to Source in the its:{file}::{topic} form. Spaces become %20, so
            // "a b.chm" and "/x.htm" give "its:a%20b.chm::/x.htm".
            return string.Format("its:{0}::{1}", _sourceValue, url).Replace(" ", "%20");
        }

        /// <summary>
        /// This method shows external help in the context of this provider.
        /// </summary>
        /// <param name="tab">Help tab to show.</param>
        /// <remarks>
        /// See the HelpTab enum for more description about the possible values.
        /// </remarks>
        public void ShowExternalHelp(HelpTab tab)
        {
            ShowExternalHelp(tab, null);
        }

        /// <summary>
        /// This method shows external help in the context of this provider.
        /// </summary>
        /// <param name="tab">Help tab to show.</param>
        /// <param name="parameter">An additional string required when specific tab is selected.</param>
        /// <remarks>
        /// See the HelpTab enum for more description about the possible values.
        /// </remarks>
        public void ShowExternalHelp(HelpTab tab, object parameter)
        {
            System.Windows.Forms.HelpNavigator navigator;
            switch (tab)
            {
                case HelpTab.Index:
                    navigator = System.Windows.Forms.HelpNavigator.Index;
                    break;
                case HelpTab.Find:
                    navigator = System.Windows.Forms.HelpNavigator.Find;
                    // must provide parameter to avoid an exception
                    if (parameter == null)
                    {
                        parameter = "";
                    }
                    break;
                case HelpTab.Topic:
                    navigator = System.Windows.Forms.HelpNavigator.Topic;
                    break;
                default:
                    navigator = System.Windows.Forms.HelpNavigator.TableOfContents;
                    break;
            }            
            System.Windows.Forms.Help.ShowHelp(null, this.Source, navigator, parameter);
        }

        /// <summary>
        /// This method corrects the faulty url so that 
        /// the internal help navigation can be operated correctly.
        /// </summary>
        /// <param name="url">c_vcPath of c_hmLink element associated with a topic.</param>
        /// <remarks>
        /// If you use sitemap file with chm help file and have the sitemap file
        /// in the same directory with the help file, the url generated from
        /// sitemap file can be wrong in the some cases.
        /// For example, the url for the topic 'doc/sunglasses.html' in 'Help.chm'
        /// with 'Help.hhc' will be wrongly shown as 'its:Help.hhc::/doc/sunglasses.html'.
        /// </remarks>
        /// <returns></returns>
        public string CorrectUrl(string url)
        {
            string urlLower = url.ToLower();
            string sourceLower = _sourceValue.ToLower();

            int lastColonPos = urlLower.LastIndexOf("::");
            // Another consideration. based on c_rfLinks. With TOC.hhc in cs shader demo, 
            // C1.Win.4.chm pattern isn't used at all probably for hashing algorithm. 
            // they use full path for c_vModuleName attribute instead.
            if (urlLower.StartsWith(string.Format("its:{0}::", sourceLower)) &&
                urlLower.IndexOf("::") == lastColonPos)
            {
                // if file name component of Source property is included but it's complete unnecessary.
                // don't have to remove the same chm file name when it's for one-file chm.
                return url;
            }

            // Only an address that names the help file's own file name with "::" is rewritten. All
            // other addresses pass through.
            if (!urlLower.Contains(System.IO.Path.GetFileName(sourceLower) + "::"))
            {
                return url;
            }

            if (lastColonPos == -1)
            {
                // safety check. just in case.
                return url;
            }

            Uri uriResult;
            bool resultUri = Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uriResult);

            // Absolute URIs with a scheme other than a help storage scheme are kept as they are;
            // storage links such as "its:old\Help.chm::/doc/x.html" and relative forms such as
            // "Help.chm::/doc/x.html" are rebuilt from the part after the last "::".
            if (resultUri && uriResult.IsAbsoluteUri && !urlLower.StartsWith("its:") && !urlLower.StartsWith("ms-its:") && !urlLower.StartsWith("mk:@msitstore:"))
            {
                return url;
            }

            // The example "its:Help.hhc::/doc/sunglasses.html" keeps "/doc/sunglasses.html" and
            // becomes "its:{Source}::/doc/sunglasses.html".
            return string.Format("its:{0}::{1}", _sourceValue, url.Substring(lastColonPos + 2)).Replace(" ", "%20");
        }

        #region internal

        private HelpTopicList GenerateTocFromString(string rawString)
        {
            // Splitting on '<' and '>' turns tags and text into one flat token list. This is why
            // Preprocess has to escape brackets inside quoted values first.
            string[] lineTokens = rawString.Split(new char[] { '<', '>' });
            int n = 0;
            return GenerateTocFromString(lineTokens, ref n);
        }

        private HelpTopicList GenerateTocFromString(string[] lineTokens, ref int n)
        {
            // find ul tag
            while (n < lineTokens.Length)
            {
                if (lineTokens[n].StartsWith("ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    break;
                }
                n++;
            }
            // There is no list tag in the text, so the result is null. ReadHelpFileHeader replaces
            // null with an empty list.
            if (n >= lineTokens.Length ||
                !lineTokens[n].StartsWith("ul", StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }

            HelpTopicList list = new HelpTopicList();
            int ulLevel = 0;

            while (n < lineTokens.Length)
            {
                string s = lineTokens[n];
                if (s.StartsWith("ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    ulLevel++;
                }
                if (s.StartsWith("/ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    ulLevel--;
                    // The counter starts at 0 and counts the opening tag itself, so the loop ends
                    // at the matching closing tag. n is left on that token, and the caller's n++
                    // moves past it.
                    if (ulLevel == 0)
                    {
                        break;
                    }
                }
                if (s.StartsWith("li", StringComparison.InvariantCultureIgnoreCase))
                {
                    HelpTopic li = Parse(lineTokens, ref n);
                    list.Add(li);
                }
                n++;
            }

            return list;
        }

        private HelpTopic Parse(string[] lineTokens, ref int n)
        {
            string topicTitle = string.Empty;
            string topicUrl = string.Empty;
            HelpTopicList subitemList = null;

            RegexOptions rgOptioins = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
            Regex rgName = new Regex("name[\\s\\t]*=[\\s\\t]*\"name\"", rgOptioins);
            Regex rgLocal = new Regex("name[\\s\\t]*=[\\s\\t]*\"local\"", rgOptioins);
            Regex rgValue = new Regex("value[\\s\\t]*=[\\s\\t]*\"(.*)\"", rgOptioins);
            Regex rgQuotedValue = new Regex("\"(.*)\"");
            // The caller leaves n on the "li" token, so reading starts with the token after it.
            n++; // starting point should be from 'li'
            while (n < lineTokens.Length)
            {
                string s = lineTokens[n];
                if (s.StartsWith("param", StringComparison.InvariantCultureIgnoreCase))
                {
                    // can't expect always the order of the attributes.
                    // i.e. < name = "<attr>" value = "<value>" >
                    // ie < value = "<value>" name = "<attr>" >
                    Match tokenMatchValue = rgValue.Match(s);
                    // The greedy value pattern may cover several quoted attributes. Matching
                    // quotes again only keeps the span between the first and last quote, and then
                    // all quotes are removed.
                    tokenMatchValue = tokenMatchValue.Success ? rgQuotedValue.Match(tokenMatchValue.Value) : tokenMatchValue;
                    string paramValue = tokenMatchValue.Success ? tokenMatchValue.Value.Replace("\"", "") : "";
                    if (rgName.Match(s).Success)
                    {
                        topicTitle = paramValue.Replace("&lt;", "<").Replace("&gt;", ">");
                        topicTitle = topicTitle.Replace("&quot;", "\"");
                        topicTitle = topicTitle.Replace("&nbsp;", " ");
                        // "&amp;" is decoded after the other entities, so text like "&amp;lt;"
                        // becomes "&lt;" and not "<".
                        topicTitle = topicTitle.Replace("&amp;", "&");
                        topicTitle = topicTitle.Replace("&apos;", "'");
                    }
                    else if (rgLocal.Match(s).Success)
                    {
                        topicUrl = paramValue;
                    }
                }
                else if (s.StartsWith("ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (subitemList == null)
                    {
                        subitemList = new HelpTopicList();
                    }
                    // A nested list returns with n on its closing tag, so the items join this
                    // topic's children. A null result would make AddRange throw.
                    subitemList.AddRange(GenerateTocFromString(lineTokens, ref n));
                }
                else if (s.StartsWith("li", StringComparison.InvariantCultureIgnoreCase) ||
                    s.StartsWith("/ul", StringComparison.InvariantCultureIgnoreCase))
                {
                    // add one more topic
                    n--;
                    break;
                }
                n++;
            }

            HelpTopic item = new HelpTopic(topicTitle, topicUrl, subitemList);
            // When two topics share a URL, the first one in TOC order stays in the URL map.
            if (!_topicDicValue.ContainsKey(topicUrl))
            {
                _topicDicValue.Add(topicUrl, item);
            }
            return item;
        }

        private string Preprocess(string rawTocString)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(rawTocString);
            int n = 0;
            bool tagArtifact = false;

            // this doesn't even consider '<' or '>' appear before '"'. such as
            // colpos="<td><strong>@Model.Title</strong></td>"
            for (; n < sb.Length; n++)
            {
                // Every '"' toggles the inside-quotes state, so an unpaired quote turns escaping
                // on for the rest of the text.
                if (sb[n] == '\"')
                {
                    tagArtifact = !tagArtifact;
                }
                else if (tagArtifact == true)
                {
                    if (sb[n] == '<')
                    {
                        sb.Remove(n, 1);
                        // One character becomes four. The loop continues inside the inserted
                        // entity, which has no brackets or quotes, so the index stays correct.
                        sb.Insert(n, "&lt;");
                    }
                    else if (sb[n] == '>')
                    {
                        sb.Remove(n, 1);
                        sb.Insert(n, "&gt;");
                    }
                }
            }
            return sb.ToString();
        }

        private void ReadHelpFileHeader()
        {
            if (_topicsValue != null)
            {
                _topicsValue.Clear();
            }
            // All three maps are cleared before parsing, so Source set to null or empty leaves the
            // provider with no topics.
            _topicDicValue.Clear();
            _ctxIdMapValue.Clear();

            if (!string.IsNullOrEmpty(_sourceValue))
            {
                // Reading happens during the Source setter, so a missing or unreadable help file
                // throws from the assignment.
                using (ChmReader chmr = new ChmReader(_sourceValue))
                {
                    string h = chmr.FindTocFileName();

                    string htmlString = chmr.GetPageText(h);
                    htmlString = Preprocess(htmlString);

                    _topicsValue = GenerateTocFromString(htmlString);
                    // The URL map must be filled by the TOC parse above before it is handed to the
                    // context-id lookup.
                    _ctxIdMapValue = chmr.MapContextIds(_topicDicValue);
                }
            }

            // to avoid null pointer exception.
            if (_topicsValue == null)
            {
                _topicsValue = new HelpTopicList();
            }
        }
        #endregion
    }
}
