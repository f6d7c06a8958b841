// Stand-in for Silverlight's HTML bridge (System.Windows.Browser): the members the Silverlight parts call.
// No browser hosts these programs here, so the bridge is never enabled and holds no script engine: evaluating
// or invoking a script fails as it does where the bridge is disabled.
using System;

namespace System.Windows.Browser
{
    /// <summary>The page that hosts the plug-in.</summary>
    public static class HtmlPage
    {
        /// <summary>Whether the HTML bridge is enabled: never here, no browser hosts the program.</summary>
        public static bool IsEnabled
        {
            get { return false; }
        }

        /// <summary>The browser window; its scripts cannot run while the bridge is disabled.</summary>
        public static HtmlWindow Window
        {
            get { return new HtmlWindow(); }
        }

        /// <summary>The hosting page's document; it cannot be reached while the bridge is disabled.</summary>
        public static HtmlDocument Document
        {
            get { throw Disabled(); }
        }

        internal static Exception Disabled()
        {
            return new InvalidOperationException("The HTML bridge is not enabled.");
        }
    }

    /// <summary>A script object of the hosting page.</summary>
    public class ScriptObject
    {
        /// <summary>Reads a property of the script object.</summary>
        public object GetProperty(string name)
        {
            throw HtmlPage.Disabled();
        }

        /// <summary>Calls the script object as a function.</summary>
        public object InvokeSelf(params object[] args)
        {
            throw HtmlPage.Disabled();
        }
    }

    /// <summary>The hosting browser window.</summary>
    public class HtmlWindow : ScriptObject
    {
        /// <summary>Evaluates a script in the window.</summary>
        public object Eval(string code)
        {
            throw HtmlPage.Disabled();
        }
    }

    /// <summary>The hosting page's document.</summary>
    public class HtmlDocument
    {
        /// <summary>The address of the page.</summary>
        public Uri DocumentUri
        {
            get { throw HtmlPage.Disabled(); }
        }
    }
}
