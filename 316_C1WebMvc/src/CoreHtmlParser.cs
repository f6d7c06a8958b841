/*
 * Parses one HTML-like tag helper element into an MVCControl tree by scanning a StringReader one
 * character at a time. GetControlSetting checks for the opening '<' and the tag name. ReadAControl
 * then walks attributes, text and nested elements, recursing for each child, and returns at the
 * element's matching closing tag or '/>'. Attribute names become PascalCase property names, a
 * 'for' attribute becomes the control's Binding, and runs of same-named child tags are gathered
 * into collection properties. All helpers read from the shared Reader set by GetControlSetting, so
 * they only work after that call and in the order the text is consumed.
 */
namespace C1.Web.Mvc
{
    using System;
    using System.Text;

    /// <summary>
    /// parser reader core lib static html file
    /// </summary>
    internal class CoreHtmlParser : BaseHtmlParser
    {
        /// <summary>
        /// Reads a custom tag helper element and returns its control settings.
        /// </summary>
        public override MVCControl GetControlSetting(string textHtml) 
        {
            // Each call replaces the Reader that every helper reads from. Peek returns -1 at the
            // end of input, and the ushort casts in this class turn that into 65535.
            this.Reader = new System.IO.StringReader(textHtml);
            string tmpTag = "";
            ushort temp = (ushort)Reader.Peek();
            string originText = string.Empty;
            MVCControl resultObject = null;
            char mark = (char)temp;
            // Input that does not start with '<' yields null, and that includes input with leading
            // whitespace.
            if (mark == '<')
            {
                this.Reader.Read();
                // ReadTag stops before a space, '>', '<' or '='. For "<c1-flex-grid id=..." tmpTag
                // is "c1-flex-grid". An empty result means a '/' came first, so a closing tag is
                // never parsed as a control.
                tmpTag = ReadTag();
                if (!string.IsNullOrEmpty(tmpTag))
                {
                    originText = "<" + tmpTag;
                    resultObject = new MVCControl(BlockCodeType.HTMLNode);
                    resultObject.Name = GetPropertyName(tmpTag);
                    // ReadAControl returns null when the input ends before the element closes, so
                    // an unclosed element yields null here.
                    resultObject = ReadAControl(tmpTag,ref originText);
                }
            }
            return resultObject;                        
        }

        /// <summary>
        /// Parses the rest of one element after its tag name and returns the control once its
        /// closing tag or '/&gt;' is read, or null if input runs out first. originText accumulates
        /// the element's full source text. variableText holds the piece being built (attributes,
        /// inner text or a child's text) and is flushed into originText at each child start and at
        /// the close. Children receive the parent's variableText by ref, so their full text lands
        /// in the parent's buffer.
        /// </summary>
        private MVCControl ReadAControl(string tagName,ref string originText)
        {
            MVCControl resultObject = new MVCControl(BlockCodeType.HTMLNode);
            resultObject.Name = GetPropertyName(tagName);
            char markut;
            string attrName = "";
            string attrValue = "";
            bool isCSExp = false;
            // referenceCollection gathers consecutive child elements with the same tag.
            // originCollectionText holds their source text joined by line breaks and becomes the
            // collection property's RenderedText.
            MVCControlCollection referenceCollection = null;
            string tmpStr = "";
            string variableText = "";
            string originCollectionText = "";
            // 65535 is Peek's -1 after the ushort cast, meaning end of input.
            while (65535 != (ushort)Reader.Peek())
            {
                markut = (char)Reader.Peek();
                switch (markut.ToString())
                {
                    case "<":
                        this.Reader.Read();
                        // A non-empty name means a child start tag. An empty one means "</", which
                        // is left for the '/' case to handle.
                        tmpStr = ReadTag();
                        if (!string.IsNullOrEmpty(tmpStr))
                        {
                            originText = originText + variableText;
                            variableText = "<" + tmpStr;
                            // A child with a different tag ends the current run. For example, two
                            // <c1-flex-grid-column> children followed by <c1-flex-grid-filter>
                            // commit a Columns collection of two before a Filters collection is
                            // started.
                            if (referenceCollection != null && !referenceCollection.VarialbeName.Equals(tmpStr))
                            {
                                attrValue = GetCollectionsName(referenceCollection.VarialbeName);
                                // For these four names, runs split by other tags are merged into
                                // one property: its RenderedText gains a line break plus the new
                                // text, and the items are appended. Any other name replaces an
                                // earlier property with the same key, so only the latest run
                                // survives.
                                if (attrValue.Equals("AppendedSheets") || 
                                    attrValue.Equals("DotnetCoreSeries") ||
                                    attrValue.Equals("SplitTiles") ||
                                    attrValue.Equals("SplitGroups"))
                                {
                                    if (resultObject.Properties.ContainsKey(attrValue))
                                    {
                                        var collection = resultObject.Properties[attrValue].Value as MVCControlCollection;
                                        resultObject.Properties[attrValue].RenderedText += "\r\n" + originCollectionText;
                                        collection.Items.AddRange(referenceCollection.Items);
                                    }
                                    else
                                    {
                                        var collectionProperty = new MVCProperty(attrValue, referenceCollection, originCollectionText);
                                        resultObject.Properties.Add(attrValue, collectionProperty);
                                    }
                                }
                                else
                                {
                                    var collectionProperty = new MVCProperty(attrValue, referenceCollection, originCollectionText);
                                    if (resultObject.Properties.ContainsKey(attrValue))
                                    {
                                        resultObject.Properties.Remove(attrValue);
                                    }
                                    resultObject.Properties.Add(attrValue, collectionProperty);
                                }
                                
                                referenceCollection = null;
                            }
                            if (referenceCollection == null)
                            {
                                referenceCollection = new MVCControlCollection();
                                referenceCollection.VarialbeName = tmpStr;
                                referenceCollection.Items = new System.Collections.Generic.List<MVCControl>();
                                originCollectionText = "";
                            }
                            // The recursive call consumes the child through its closing tag and,
                            // through the ref, leaves the child's full text in variableText.
                            var childControl=ReadAControl(tmpStr,ref variableText);
                            if (childControl != null)
                            {
                                originText = originText + variableText;
                                // The line break goes only between items, never before the first
                                // one.
                                if (referenceCollection.Items.Count > 0)
                                {
                                    originCollectionText += "\r\n";
                                }
                                originCollectionText += variableText;
                                variableText = "";
                                referenceCollection.Items.Add(childControl);
                            }
                        }
                        else
                        {
                            // Restores the '<' already consumed, so the '/' case can rebuild
                            // "</name>" in variableText.
                            variableText += "<";
                        }
                        break;
                    case ">":
                        tmpStr = "";
                        Reader.Read();
                        // ReadContent takes text up to the next '<' without consuming it, which
                        // keeps inner text in the rendered output. Clearing tmpStr stops a stray
                        // word before '>' from being used as an attribute name.
                        variableText = variableText + ">"+ReadContent();
                        break;
                    // Spaces and '=' are dropped here; the '"' case rebuilds the attribute text
                    // with one space on each side of '='.
                    case " ":
                    case "=":
                        Reader.Read();
                        break;
                    case "\"":
                        // tmpStr still holds the attribute name read by the default case. For
                        // example, items-source="@Model" gives property ItemsSource and the text '
                        // items-source = "@Model"'.
                        attrValue = GetPropertyName(tmpStr);
                        attrName = " " + tmpStr + " = \"";
                        Reader.Read();
                        tmpStr = ReadAttributeValue(ref isCSExp);
                        attrName = attrName + tmpStr + "\"";
                        // Consumes the closing quote, which ReadAttributeValue leaves unread.
                        Reader.Read();
                        object valueObject = TryGetCorrectType(tmpStr);
                        // A 'for' attribute becomes the Binding instead of a property. "Item.Name"
                        // splits into ("Item", "Name"), and "Name" becomes ("", "Name"). Three or
                        // more parts set no Binding.
                        if (attrValue.Equals("For"))
                        {
                            string[] bindingExp = valueObject.ToString().Split(new char[] { '.' });
                            if (bindingExp.Length == 2)
                            {
                                resultObject.Binding = new MVCProperty(bindingExp[0],bindingExp[1],attrName);
                            }
                            else if (bindingExp.Length == 1)
                            {
                                resultObject.Binding = new MVCProperty("", bindingExp[0], attrName);
                            }
                        }
                        else {
                            var attrPropert = new MVCProperty(attrValue, valueObject, attrName);
                            // When an attribute repeats, the last value wins.
                            if (resultObject.Properties.ContainsKey(attrValue))
                            {
                                resultObject.Properties.Remove(attrValue);
                            }
                            resultObject.Properties.Add(attrValue, attrPropert);
                        }
                         variableText += attrName;
                        attrName = "";
                        attrValue = "";
                        tmpStr = "";
                        break;
                    case "/":
                        // Peek is '/' here, reached either after the '<' of a closing tag or
                        // inside a start tag before '>'.
                        this.Reader.Read();
                        variableText += markut.ToString();
                        tmpStr = ReadTag();
                        bool containsSlashInTag = false;
                        // An empty name followed by '>' is the '/>' of a self-closing tag.
                        if (tmpStr == "")
                        {
                            markut = (char)Reader.Peek();
                            if (markut == '>')
                            {
                                containsSlashInTag = true;
                            }
                        }
                        // Closing names are compared after PascalCase mapping, so </c1-flex-grid>
                        // closes the element named FlexGrid. A closing tag with any other name
                        // does not end this element, and scanning continues.
                        if (GetPropertyName(tmpStr) == resultObject.Name || containsSlashInTag)
                        {
                            variableText = variableText + tmpStr +">";
                            // A run still open at the close is committed under the same merge and
                            // replace rules as above, except that merged text is appended without
                            // a line break.
                            if (referenceCollection != null)
                            {
                                attrValue = GetCollectionsName(referenceCollection.VarialbeName);
                                if (attrValue.Equals("AppendedSheets") ||
                                    attrValue.Equals("SplitTiles") ||
                                    attrValue.Equals("DotnetCoreSeries")||
                                    attrValue.Equals("SplitGroups"))
                                {
                                    if (resultObject.Properties.ContainsKey(attrValue))
                                    {
                                        var collection = resultObject.Properties[attrValue].Value as MVCControlCollection;
                                        resultObject.Properties[attrValue].RenderedText += originCollectionText;
                                        collection.Items.AddRange(referenceCollection.Items);
                                    }
                                    else {
                                        var collectionProperty = new MVCProperty(attrValue, referenceCollection, originCollectionText);
                                        resultObject.Properties.Add(attrValue, collectionProperty);
                                    }
                                    
                                }
                                else
                                {
                                    var collectionProperty = new MVCProperty(attrValue, referenceCollection, originCollectionText);
                                    if (resultObject.Properties.ContainsKey(attrValue))
                                    {
                                        resultObject.Properties.Remove(attrValue);
                                    }
                                    resultObject.Properties.Add(attrValue, collectionProperty);
                                }
                            }
                            // Consumes the final '>' so the parent resumes just after this
                            // element.
                            Reader.Read();
                            originText = originText + variableText;
                            variableText = "";
                            tmpStr = "";
                            resultObject.RenderedText = originText;
                            return resultObject;
                        }
                        break;
                    default:
                        // Reads an attribute name into tmpStr for the '"' case, or some other run
                        // of text. A line break between attributes arrives as "\r\n" when a space
                        // follows it, and it is kept in the rendered text; other runs are dropped.
                        tmpStr=ReadTag();
                        if (tmpStr.Equals("\r\n"))
                        {
                            variableText += tmpStr;
                        }
                        break;
                }
            }            
            // Reached only when input ends before this element's closing tag.
            return null;
        }

        /// <summary>
        /// Maps a child tag to the property name of its collection. Unlisted tags use their last
        /// dash-separated word, capitalised and ending in "s". For example "bratetra-column"
        /// gives "Columns" and "c1-items" stays "Items".
        /// </summary>
        private string GetCollectionsName(string tag)
        {
            // Listed tags map to fixed names and skip the trailing-'s' rule, so c1-funnel-options
            // gives "Funnel". All the chart series kinds below share "DotnetCoreSeries", so they
            // fall into one merged collection.
            if (tag.Equals("c1-multi-row-cell-group"))
                return  "LayoutDefinition";
            if (tag.Equals("c1-bound-sheet") || tag.Equals("c1-unbound-sheet"))
                return "AppendedSheets";
            if (tag.Equals("c1-odata-source"))
                return "OdataSources";
            if (tag.Equals("c1-odata-virtual-source"))
                return "OdataVirtualSources";
            if (tag.Equals("c1-funnel-options"))
                return "Funnel";
            if (tag.Equals("c1-flow-tile"))
                return "FlowTiles";
            if (tag.Equals("c1-split-tile"))
                return "SplitTiles";
            if (tag.Equals("c1-split-group"))
                return "SplitGroups";
            if (tag.Equals("c1-flex-chart-series") ||
                tag.Equals("c1-flex-chart-trendline") ||
                tag.Equals("c1-flex-chart-movingaverage") ||
                tag.Equals("c1-flex-chart-yfunction") ||
                tag.Equals("c1-flex-chart-parameterfunction") ||
                tag.Equals("c1-flex-chart-waterfall") ||
                tag.Equals("c1-flex-chart-boxwhisker") || 
                tag.Equals("c1-flex-chart-error-bar"))
                return "DotnetCoreSeries";
            // Only the last word counts: c1-flex-grid-filter gives "Filters" and c1-items-source
            // gives "Sources".
            var wordArry = tag.Split(new char[] { '-' });
            var str = GetCamelString(wordArry[wordArry.Length - 1]);
            if (!str.EndsWith("s"))
            {
                str = str + "s";
            }
            return str;
        }

        /// <summary>
        /// Turns a dashed tag or attribute name into PascalCase. A leading "c1" is dropped, so
        /// "bratetra" gives "FlexGrid". "class" maps to "CssClass".
        /// </summary>
        private string GetPropertyName(string tag)
        {
            if (tag == "class")
            {
                return "CssClass";
            }
            // items-source gives ItemsSource, and c1-flex-grid gives FlexGrid because only a first
            // word exactly equal to "c1" is dropped. Empty segments from doubled or trailing
            // dashes add nothing.
            var wordArry = tag.Split(new char[] { '-' });
            string str = "";
            if (wordArry.Length > 0) {
                if (wordArry[0] != "c1")
                {
                    str = GetCamelString(wordArry[0]);
                }
                for (var i = 1; i < wordArry.Length; i++)
                {
                    str += GetCamelString(wordArry[i]);
                }

            }
            return str;
        }

        private string GetCamelString(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // Upper-cases only the first character, using the current culture, and leaves the
                // rest as written, so "itemsSource" becomes "ItemsSource". Null or empty input is
                // returned unchanged.
                return name[0].ToString().ToUpper() + name.Substring(1);                
            }
            return name;
        }

        /// <summary>
        /// Reads an attribute value after its opening quote up to, but not including, the closing
        /// quote. A value starting with '@' is read as a C# expression and sets isCSharpExp. An
        /// empty value, with the quote next, returns "". Without a closing quote, reading runs to
        /// the end of input.
        /// </summary>
        private string ReadAttributeValue(ref bool isCSharpExp)
        {
            StringBuilder sb=new StringBuilder();
            char cValue = (char)Reader.Peek();
            if (cValue=='@')
            {
                isCSharpExp = true;
                return ReadCSharpExp();
            }
            if (cValue != '\"')
            {
                while (65535 != (ushort)Reader.Peek())
                {
                    cValue = (char)Reader.Peek();
                    if (cValue == '\"')
                    {
                        break;
                    }
                    sb.Append(cValue);
                    Reader.Read();
                }
            }            
            return sb.ToString();
        }

        private string ReadCSharpExp()
        {
            StringBuilder sb = new StringBuilder();
            char cValue = (char)Reader.Peek();            
            this.Reader.Read();
            bool branketDisplay = false;
            sb.Append(cValue);      
            cValue = (char)Reader.Peek();
            // The '(' is only peeked here; the loop below counts it, so depth returns to zero at
            // its matching ')'.
            if (cValue == '(')
            {
                branketDisplay = true;
            }
            int squareBranketSign = 0;
            int roundedBranketSign = 0;
            while (65535 != (ushort)Reader.Peek())
            {
                cValue = (char)Reader.Peek();
                if (cValue == '(')
                {
                    roundedBranketSign++;
                    sb.Append(cValue);
                    Reader.Read();
                    continue;
                }
                if (cValue == ')')
                {
                    this.Reader.Read();
                    sb.Append(cValue);
                    roundedBranketSign--;
                    if (roundedBranketSign == 0 && branketDisplay)
                    {
                        return sb.ToString();
                    }
                    continue;
                }
                if (cValue == '[')
                {
                    squareBranketSign++;
                    Reader.Read();
                    sb.Append(cValue);
                    continue;
                }
                if (cValue == ']')
                {
                    squareBranketSign--;
                    Reader.Read();
                    sb.Append(cValue);
                    continue;
                }
                if (cValue == '\"')
                {
                    if (squareBranketSign==0 && roundedBranketSign == 0)
                    {
                        return sb.ToString();
                    }
                    sb.Append(cValue);
                    Reader.Read();
                    continue;
                }
                sb.Append(cValue);
                Reader.Read();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads a tag or attribute name up to a space, '&gt;', '&lt;' or '=' and leaves that stop
        /// character unread. Reaching '/' returns an empty string and leaves the slash unread,
        /// discarding any characters gathered so far; callers rely on this to tell "&lt;/" and
        /// "/&gt;" apart from names.
        /// </summary>
        private string ReadTag()
        {
            StringBuilder sb=new StringBuilder();
            while (65535 != (ushort)Reader.Peek())
            {
                char cValue = (char)Reader.Peek();
                switch (cValue)
                {
                    case ' ':
                    case '>':
                    case '<':
                    case '=':
                        return sb.ToString();                    
                    case '/':
                        return string.Empty;
                    default:
                        sb.Append(cValue);
                        this.Reader.Read();
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns element text up to the next '&lt;', which stays unread for the main loop.
        /// </summary>
        private string ReadContent()
        {
            StringBuilder sb = new StringBuilder();
            while (65535 != (ushort)Reader.Peek())
            {
                char cValue = (char)Reader.Peek();
                if (cValue == '<')
                {
                    return sb.ToString();
                }
                sb.Append(cValue);
                Reader.Read();
            }
            return sb.ToString();
        }
    }
}
