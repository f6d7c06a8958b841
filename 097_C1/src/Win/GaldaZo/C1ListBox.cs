/*
 * Defines a list box control whose content is a tree of framework elements: a ColumnPanel, set as
 * the control's root element, holds the elements of the list. Items exposes a
 * ListBoxItemCollection built over this control, GetElements hands out the panel's children, and
 * CreateListElement builds the element shown for a value.
 */
#region Using directives
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Framework;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
#endregion

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents the Windows ListBox control.
    /// </summary>
    [ToolboxBitmap(typeof(C1ListBox), "C1ListBox.png")]
    [LicenseProvider]
    [DefaultProperty("Items")]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [Designer("C1.Win.GaldaZo.Design.C1ListBoxDesigner, C1.Win.GaldaZo.4.Design")]
    public class C1ListBox : XView
    {
        #region ** fields

        // Framework elements
        private Element _listBoxPanel;
        /// <summary>
        /// Assigned only in Initialize, so Items returns the same collection for the life of the
        /// control.
        /// </summary>
        private IList _items;
        #endregion

        #region ** ctor

        public C1ListBox()
        {
            Initialize();
        }
        #endregion

        #region ** object model

        /// <summary>
        /// Gets the items of the ListBox.
        /// </summary>
        public IList Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets default control size.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return new Size(200, 100);
            }
        }

        /// <summary>
        /// Returns null only while the panel is unset; after construction it is the panel's own
        /// child list, not a copy.
        /// </summary>
        internal ElementList GetElements()
        {
            if (_listBoxPanel != null)
                return _listBoxPanel.Children;
            return null;
        }

        /// <summary>
        /// An Image becomes an ImageElement and any other value is converted to text;
        /// Convert.ToString turns null into an empty string, which gives an empty TextElement.
        /// </summary>
        internal Element CreateListElement(object value)
        {
            Element e;
            if(value is Image)
            {
                e = new C1.Framework.Html.HtmlElement(string.Format("<div></div>"), false);
                e = new ImageElement((Image)value);
            }
            else
            {
                string text = Convert.ToString(value);
                e = new TextElement(text);
            }
            return e;
        }

        #endregion

        #region ** implementation

        /// <summary>
        /// Sets a single border, turns element auto-sizing off and shows a vertical scroll bar. The
        /// column panel is then installed as the control's element and in _listBoxPanel before the
        /// item collection is built over this control.
        /// </summary>
        private void Initialize()
        {
            this.BorderStyle = BorderStyle.FixedSingle;
            this.AutoSizeElement = AutoSizeElement.None;
            this.ScrollBars = ScrollBars.Vertical;
            this.Element = _listBoxPanel = new ColumnPanel();
            _items = new ListBoxItemCollection(this);
        }
        #endregion

    }
}
