/*
 * Detects the requesting browser once, at construction, and exposes it as read-only flags and a
 * major version. Without an HTTP context it uses a fixed IE 6 profile instead of the request.
 */
using System.Web;
using System.Web.UI;

namespace C1.Web.UI
{
    /// <summary>
    /// provide some interface to check the type of browser.
    /// </summary>
    public sealed class BrowserInfo
    {
        #region Fields
        bool _isIE;
        bool _isFF;
        bool _isSafari;
        int _majorVersion;
        string _browserName;
        
        /// <summary>
        /// Field initializers run before the constructor body, so this is set before the branch
        /// below reads it.
        /// </summary>
        internal bool IsDesignMode = (HttpContext.Current == null);
        internal BrowserInfo(Control owner)
        {
            if (!IsDesignMode)
            {
                _browserName = owner.Page.Request.Browser.Browser;
                _majorVersion = owner.Page.Request.Browser.MajorVersion;
            }
            else
            {
                // With no request to query, the flags resolve as IE with major version 6.
                _browserName = "IE";
                _majorVersion = 6;
            }
            // Names are compared exactly. At most one flag becomes true, and any other name leaves
            // all three false.
            if (_browserName == "IE")
            {
                _isIE = true;
            }
            else
                if (_browserName == "Firefox")
                {
                    _isFF = true;
                }
                else
                    if (_browserName == "AppleMAC-Safari")
                    {
                        _isSafari = true;
                    }
        }
        #endregion //Fiels

        #region Public Properties
        public bool IsIE
        {
            get { return _isIE; }
        }
        public bool IsFF
        {
            get { return _isFF; }
        }
        public bool IsSafari
        {
            get{ return _isSafari;}
        }
        public int MajorVersion
        {
            get { return _majorVersion;}
        }
        #endregion
    }
}
