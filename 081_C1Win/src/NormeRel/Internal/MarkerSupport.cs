/*
 * Turns marker display on and off for the browser's document and owns the list of MarkerInfo
 * entries. Turning Active on attaches a MarkerBehavior that shares the same list to the body and
 * saves the browser's CSS. It then appends each marker's CSS rule after converting it through the
 * validator's custom tag support. Turning it off removes the behavior by its cookie and puts the
 * saved CSS back; marker widths are re-measured each time markers are switched on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Win.NormeRel.Internal.HTML;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
    internal class MarkerSupport : IDisposable
    {
        private C1WebBrowserBase _browser;
        private List<MarkerInfo> _markers = null;
        /// <summary>
        /// Value returned by addBehavior; removeBehavior needs it to detach the behavior.
        /// </summary>
        private int _pointerOnMarkerBehavior = 0;
        private bool _isActive = false;
        /// <summary>
        /// CSS from before activation, restored when markers are turned off.
        /// </summary>
        private string _originalCSSString = null;
        private C1.Win.Xhtml.XmlValidator _xmlValidator = null;

        // Build the marker css and measure each marker's width
        private string BuildMarkerCSSString()
        {
            StringBuilder cssString = new StringBuilder();
            using (Graphics g = Graphics.FromHwnd(_browser.Handle))
            {

                for (int i = 0; i < _markers.Count; i++)
                {
                    MarkerInfo info = _markers[i];
                    SizeF size = g.MeasureString(info.OutputText(true), info.TextFont);
                    // The width is the measured opening text plus four Margins. MarkerBehavior
                    // subtracts two Margins when drawing, which leaves room around the text.
                    info.Width = (int)size.Width + 4 * MarkerBehavior.Margin;
                    cssString.Append(info.CSSRule);
                }
            }
            return cssString.ToString();
        }

        internal MarkerSupport(C1WebBrowserBase browser, C1.Win.Xhtml.XmlValidator xmlValidator)
        {
            _markers = new List<MarkerInfo>();
            _browser = browser;
            _xmlValidator = xmlValidator;
        }

        public void AddMarker(MarkerInfo info)
        {
            _markers.Add(info);
        }
        public void ClearMarkers()
        {
            // Each marker is disposed before the list is emptied. An attached MarkerBehavior holds
            // this same list object.
            for (int i = 0; i < _markers.Count; i++)
            {
                _markers[i].Dispose();
            }
            _markers.Clear();
        }
        public int CountMarkers
        {
            get
            {
                return _markers.Count;
            }
        }

        public bool Active
        {
            get
            {
                return _isActive;
            }

            set
            {
                // Setting the current value again does nothing, so the CSS is never appended
                // twice.
                if (_isActive != value)
                {
                    IHTMLElement2 body2 = _browser.Document.body as IHTMLElement2;

                    if (value)
                    {
                        Object o = new MarkerBehavior(_browser.Document.body, _markers);
                        _pointerOnMarkerBehavior = body2.addBehavior("Markers", ref o);
                        _originalCSSString = _browser.CSS;
                        string cssString = BuildMarkerCSSString();
                        cssString = _xmlValidator.CustomTags.ConvertStyleSheet(cssString, C1.Win.Xhtml.CustomTagSupport.ConvertMode.ToHTML);
                        _browser.CSS += cssString;
                    }
                    else
                    {
                        body2.removeBehavior(_pointerOnMarkerBehavior);
                        _pointerOnMarkerBehavior = 0;
                        _browser.CSS = _originalCSSString;
                    }
                    _isActive = value;
                }
            }
        }

        /// <summary>
        /// Rebuilds the markers after a marker list or document change: they are turned off,
        /// which removes the behavior and restores the CSS, and on again.
        /// </summary>
        internal void Refresh()
        {
            if (Active)
            {
                Active = false;
                Active = true;
            }
        }

        public void Dispose()
        {
            _browser = null;
        }
    }
}
