/*
 * Gives Silverlight code clipboard access by evaluating JavaScript functions in the hosting page
 * and calling them through the HTML bridge. The static constructor builds three script functions
 * once, and only when the bridge is enabled. The copy, paste and availability members then invoke
 * those functions and fall back to doing nothing, null or false when a function is missing or
 * throws. Copy and paste need a browser that offers body text ranges and window.clipboardData. The
 * Copy method instead goes through the runtime's own clipboard.
 */
using System.Windows.Browser;
using System.Windows;
using System.Windows.Controls;
using System;

namespace C1.Silverlight
{
    public static class Clipboard
    {
        /// <summary>
        /// Script function that puts an HTML fragment on the clipboard; stays null when the bridge
        /// is disabled or evaluation failed.
        /// </summary>
        static ScriptObject _jsCopy;
        /// <summary>
        /// Script function that pastes and returns an object with html and text properties; null
        /// under the same conditions.
        /// </summary>
        static ScriptObject _jsPaste;
        /// <summary>
        /// Script function that reports whether the page-based clipboard can be used.
        /// </summary>
        static ScriptObject _jsIsEnabled;

        static Clipboard() 
        {
            // HtmlPage.Window is usable only with the HTML bridge enabled; otherwise all three
            // fields stay null and every script-based member returns its default.
            if(HtmlPage.IsEnabled)
            {
                // Errors are swallowed, so functions evaluated before a failure keep their values
                // while the later fields stay null.
                try
                {
                    // Each function is wrapped in an array literal so the evaluated source is an
                    // expression whose value is the function, and GetProperty("0") takes that
                    // element. The copy script puts the HTML in a temporary div at the top of the
                    // body between two non-breaking spaces. It selects the div's text with a range
                    // trimmed by one character at each end, trimming the end once more on the
                    // browser versions it checks, runs the Copy command and removes the div.
                    _jsCopy = ((ScriptObject)HtmlPage.Window.Eval("[\r\n                        function(html) {\r\n                            if (document.body.createTextRange && window.clipboardData) {\r\n                                // call getData to prompt user for clipboard access\r\n                                window.clipboardData.getData('Text')\r\n                                \r\n                                var el = document.createElement('div');\r\n                                \r\n                                // insert element at the start of the document to prevent some weird IE bug\r\n                                // when Silverlight's div doesn't have 100% height                                \r\n                                document.body.insertBefore(el, document.body.firstChild);\r\n                                \r\n                                el.innerHTML = '&nbsp;' + html + '&nbsp;';\r\n                                var range = document.body.createTextRange();\r\n                                if(range)\r\n                                {\r\n                                    range.moveToElementText(el);\r\n                                    range.moveStart('character', 1);\r\n                                    range.moveEnd('character', -1);\r\n                                    // It needs to move the end position of the range once more in IE10/IE11.\r\n                                    var isIE11 = navigator.userAgent.toLowerCase().indexOf('trident') > -1 && navigator.userAgent.toLowerCase().indexOf('rv') > -1;\r\n                                    if(isIE11 || (parseFloat(navigator.userAgent.substring(navigator.userAgent.indexOf('MSIE')+5)) == 10))\r\n                                        range.moveEnd('character', -1);\r\n                                    range.execCommand('Copy');\r\n                                }\r\n                                document.body.removeChild(el);\r\n                            }\r\n                        }]") as ScriptObject).GetProperty("0") as ScriptObject;
                    // The paste target is an inner div seeded with a random number, so if its HTML
                    // is unchanged, nothing was pasted and html and text stay empty strings.
                    // Otherwise the children of the outer div are joined, with <br/> between HTML
                    // parts and newlines between text parts, so extra divs created for blank lines
                    // merge into one result. Pasted block-level HTML containing a MsoNormal
                    // paragraph is cleaned first: br tags around block elements are dropped, each
                    // br pair becomes one br and lone brs are removed. Both temporary divs are
                    // removed before returning.
                    _jsPaste = ((ScriptObject)HtmlPage.Window.Eval("[\r\n                        function() {\r\n                            if (document.body.createTextRange && window.clipboardData) {\r\n                                // call getData to prompt user for clipboard access\r\n                                window.clipboardData.getData('Text')\r\n                                \r\n                                // We need to set the height to auto in order to paste fine in IE8.\r\n                                var div = document.createElement('div');\r\n                                div.style.height = 'auto';\r\n                                document.body.insertBefore(div, document.body.firstChild);\r\n\r\n                                var el = document.createElement('div');\r\n                                // We need to set the height to auto in order to paste fine in IE8.\r\n                                el.style.height = 'auto';\r\n                                document.body.insertBefore(el, document.body.firstChild);\r\n                                var innerEl = document.createElement('div')\r\n                                innerEl.style.height = 'auto';\r\n                                el.appendChild(innerEl)\r\n\r\n                                var dummyContent = Math.random()\r\n                                innerEl.innerHTML = dummyContent;\r\n                                var range = document.body.createTextRange();\r\n                                var html = '';\r\n                                var text = '';\r\n                                if (range) {\r\n                                    range.moveToElementText(innerEl);\r\n                                    el.style.position = 'absolute';\r\n                                    range.execCommand('Paste');\r\n                                    \r\n                                    var innerHTML = innerEl.innerHTML;\r\n                                    var isIE11 = navigator.userAgent.toLowerCase().indexOf('trident') > -1 && navigator.userAgent.toLowerCase().indexOf('rv') > -1;\r\n\r\n                                    if ((isIE11 || (parseFloat(navigator.userAgent.substring(navigator.userAgent.indexOf('MSIE')+5)) >= 9 && document.documentMode >= 9)) && /<(h[1-6r]|p|div|address|pre|form|table|tbody|thead|tfoot|th|tr|td|li|ol|ul|caption|blockquote|center|dl|dt|dd|dir|fieldset)/.test(innerHTML)) {\r\n                                        if(innerHTML.indexOf('<p class=\"MsoNormal\">') >= 0)\r\n                                        {\r\n                                            // If the contennt is pasted from word or outlook\r\n                                            // IE9 adds BRs before/after block elements when contents is pasted from word or for example another browser\r\n                                            innerHTML = innerHTML.replace(/(?:<br>&nbsp;[\\s\\r\\n]+|<br>)*(<\\/?(h[1-6r]|p|div|address|pre|form|table|tbody|thead|tfoot|th|tr|td|li|ol|ul|caption|blockquote|center|dl|dt|dd|dir|fieldset)[^>]*>)(?:<br>&nbsp;[\\s\\r\\n]+|<br>)*/g, '$1');\r\n                                        \r\n                                            // IE9 also adds an extra BR element for each soft-linefeed and it also adds a BR for each word wrap break\r\n                                            innerHTML = innerHTML.replace(/<br><br>/g, '<BR><BR>'); // Replace multiple BR elements with uppercase BR to keep them intact\r\n                                            innerHTML = innerHTML.replace(/<br>/g, ''); // For fixing the issue #65254.\r\n                                            innerHTML = innerHTML.replace(/<BR><BR>/g, '<br>'); // Replace back the double brs but into a single BR\r\n                                            innerEl.innerHTML = innerHTML;\r\n                                        }\r\n                                    }\r\n                                    if (innerEl.innerHTML != dummyContent) {\r\n                                        // join all siblings or innerEl to handle extra divs created\r\n                                        // when pasting text with empty lines\r\n                                        for (var i = 0; i < el.childNodes.length; ++i) {\r\n                                            var child = el.childNodes[i];\r\n                                            var sep = child == el.firstChild ? '' : '<br/>';\r\n                                            html += sep + child.innerHTML;\r\n                                            sep = child == el.firstChild ? '' : '\\n';\r\n                                            text += sep + (child.innerText || child.textContent);\r\n                                        }\r\n                                    }\r\n                                }\r\n                                // Remove the element.\r\n                                document.body.removeChild(div);\r\n                                document.body.removeChild(el);\r\n                                return { html: html, text: text };\r\n                            }\r\n                        }]") as ScriptObject).GetProperty("0") as ScriptObject;
                    // Returns true only when text ranges and window.clipboardData exist and either
                    // the version parsed after MSIE in the user agent is above 7 or the trident/rv
                    // check matches. The ternary turns the truthy && chain into a real boolean,
                    // which IsEnabled casts.
                    _jsIsEnabled = ((ScriptObject)HtmlPage.Window.Eval("[\r\n                        function() {\r\n                            var isIE11 = navigator.userAgent.toLowerCase().indexOf('trident') > -1 && navigator.userAgent.toLowerCase().indexOf('rv') > -1;\r\n                            // disable clipboard for IE7, it crashes                            \r\n                            return document.body.createTextRange \r\n                                && window.clipboardData \r\n                                && ((parseFloat(navigator.userAgent.substring(navigator.userAgent.indexOf('MSIE')+5)) > 7) || isIE11) ? \r\n                                    true : false;\r\n                        }]") as ScriptObject).GetProperty("0") as ScriptObject;
                }
                catch {}
            }
        }

        /// <summary>
        /// The availability script runs on every read. The result is false when the script is
        /// missing, throws or returns something that cannot be cast to bool.
        /// </summary>
        public static bool IsEnabled
        {
            get
            {
                if(_jsIsEnabled != null) 
                {
                    try
                    {
                        return (bool)_jsIsEnabled.InvokeSelf();
                    }
                    catch {}
                }
                return false;
            }
        }

        internal static void SetData(string data, string text, bool copyHtml)
        {
            // Forwards only data, which the copy script treats as HTML.
            SetData(data);
        }
        /// <summary>
        /// Because the copy script assigns data to innerHTML and copies the rendered range, markup
        /// in data is copied as formatted content rather than literal tags. Does nothing when the
        /// script is unavailable, and hides any script error.
        /// </summary>
        public static void SetData(string data)
        {
            if(_jsCopy != null)
            {
                try
                {
                    _jsCopy.InvokeSelf(data);
                }
                catch {}
            }
        }


        /// <summary>
        /// Each call runs a new paste, so reading HTML and then text pastes twice.
        /// </summary>
        public static string GetHtmlData()
        {
            return GetData("html");
        }

        /// <summary>
        /// Returns the pasted children's inner text joined with newlines.
        /// </summary>
        public static string GetTextData()
        {
            return GetData("text");
        }

        /// <summary>
        /// type must name a property of the paste result, "html" or "text". Returns null when the
        /// script is unavailable, when it returns no object (as it does without the needed browser
        /// APIs), or when anything throws. An empty string means nothing was pasted.
        /// </summary>
        static string GetData(string type)
        {
            if (_jsPaste != null)
            {
                try
                {
                    var scriptObj = (ScriptObject)_jsPaste.InvokeSelf();
                    if (scriptObj != null)
                    {
                        return scriptObj.GetProperty(type).ToString();
                    }
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Uses the runtime clipboard instead of the page script. A SecurityException from SetText,
        /// raised when clipboard access is refused, is caught, so the copy fails silently and the
        /// caller is not told.
        /// </summary>
        public static void Copy(System.Windows.Input.KeyEventArgs e, string s)
        {
            try
            {
                System.Windows.Clipboard.SetText(s);
            }
            catch (System.Security.SecurityException)
            {
            }
        }
    }
}
