using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Win.Util;

namespace C1.Framework
{
    /// <summary>
    /// Represents an element that shows a row of tabs and the content of the selected tab page.
    /// </summary>
    [Editor("C1.Framework.Design.UIElementEditor, " + Licensing.ASSEMBLY_FW_DESIGN,
        typeof(System.Drawing.Design.UITypeEditor)), Description("Specifies child elements.")]
    public class TabElement : DockPanel
    {
        #region Fields section

        DockPanel _tabArea;
        TabPageElement _selektedPage;
        private HotkeyPrefix _hotkey = HotkeyPrefix.Hide;

        #endregion Fields section

        #region Ctor.

        /// <summary>
        /// Class constructor.
        /// </summary>
        public TabElement(Style style)
            : base(style)
        {
            _tabArea = new DockPanel();
            _tabArea.AutoWidth = true;
            _tabArea.AutoHeight = true;
            // The tab strip is always child 0. ShowSelectedPage relies on the page content being
            // the only other child, at index 1.
            AddChild(_tabArea, DockStyle.Top);
        }
        /// <summary>
        /// Class constructor.
        /// </summary>
        public TabElement()
            : this((Style)null)
        {
        }
        #endregion Ctor.

        #region Properties section

        /// <summary>
        /// Gets the DockPanel used to display the tabs.
        /// </summary>
        [Browsable(false)]
        public DockPanel TabArea
        {
            get
            {
                return _tabArea;
            }
        }

        /// <summary>
        /// Gets or sets the selected tub.
        /// </summary>
        [Browsable(false)]
        public TabPageElement SelectedTab
        {
            get
            {
                return _selektedPage;
            }
            set
            {
                if (_selektedPage == value)
                    return;

                // The field is assigned before Checked is set. Checking the page re-enters this
                // setter through UpdateSelection, hits the equality return, and then shows the
                // page's content. Setting null only raises the event, and the displayed content
                // stays.
                _selektedPage = value;
                if (_selektedPage != null)
                {
                    // The page must already be in TabArea.Children, or ArgumentException is
                    // thrown.
                    if (!TabArea.Children.Contains(_selektedPage))
                        throw new ArgumentException("Element is not a member of the TabArea.Children collection");
                    if (!_selektedPage.Checked)
                        _selektedPage.Checked = true;
                }
                OnSelectedTabChanged();
            }
        }

        #endregion Properties section

        /// <summary>
        /// Adds the specified pageElement to the TabArea.
        /// </summary>
        /// <param name="pageElement"></param>
        public void AddTab(TabPageElement pageElement)
        {
            pageElement.Focusable = true;
            // Docking each page to the left lines the headers up in a row in the tab strip.
            _tabArea.AddChild(pageElement, DockStyle.Left);
        }
        #region Events section

        /// <summary>
        /// Occurs when the SelectedTab gets changed.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Occurs when the SelectedTab gets changed.")]
        public event EventHandler SelectedTabChanged;

        #endregion

        #region Public convenience methods
        /// <summary>
        /// Gets the TabPage collection associated with this TabElement
        /// </summary>
        public ElementList TabPages
        {
            get
            {
                return TabArea.Children;
            }
        }
        /// <summary>
        /// Removes all tab pages.
        /// </summary>
        public void Clear()
        {
            TabPages.Clear();
        }
        public TabPageElement GetParentTab(Element childElement)
        {
            // Returns the first tab whose content contains the element, or null if none does.
            foreach(var el in TabArea.Children)
            {
                var tab = el as TabPageElement;
                if (tab != null && childElement.IsChildOf(tab.Content))
                    return tab;
            }
            return null;
        }
        /// <summary>
        /// Gets or sets the prefix assigned to tab page headers.
        /// </summary>
        [DefaultValue(HotkeyPrefix.Hide)]
        public HotkeyPrefix HotkeyPrefix
        {
            get
            {
                return _hotkey;
            }
            set
            {
                if (_hotkey == value)
                    return;
                _hotkey = value;
                // The cast requires every child of the tab strip to be a TabPageElement.
                foreach (TabPageElement tab in TabArea.Children)
                {
                    tab.HotkeyPrefix = value;
                }
            }
        }
        #endregion

        #region Helpers

        internal void ShowSelectedPage()
        {
            TabPageElement selTab = SelectedTab;
            if (selTab == null)
                return;

            // Removes the previously shown content so that only the tab strip and one page remain.
            if (Children.Count > 1)
                Children.RemoveAt(1);

            AddChild(selTab.Content, DockStyle.Fill);
        }

        /// <summary>
        /// Raises the <see cref="SelectedTabChanged"/> event.
        /// </summary>
        protected virtual void OnSelectedTabChanged()
        {
            if (SelectedTabChanged != null)
                SelectedTabChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the GotFocus event
        /// </summary>
        /// <param name="e"></param>
        public override void OnGotFocus(EventArgs e)
        {
            // Focus is passed on to the selected tab header, or to the first tab when none is
            // selected.
            Element sel = SelectedTab;
            if (sel != null)
                sel.Focus();
            else if (_tabArea.Children.Count > 0 && _tabArea.Children[0] != null)
                _tabArea.Children[0].Focus();
        }

        /// <summary>
        /// Performs layout of the child items.
        /// </summary>
        /// <param name="g">The Graphics object to draw the style with.</param>
        public override void Layout(Graphics g)
        {
            // RightToLeft is pushed down on every layout, even when not dirty, so the tab strip
            // and the content follow this element's setting.
            if (SelectedTab != null)
                SelectedTab.Content.RightToLeft = RightToLeft;

            if (_tabArea != null)
                _tabArea.RightToLeft = RightToLeft;

            if (IsDirty)
            {
                base.Layout(g);
            }
        }


        #endregion
    }

    /// <summary>
    /// Represents a tab page of the TabElement.
    /// </summary>
    [Editor("C1.Framework.Design.UIElementEditor, " + Licensing.ASSEMBLY_FW_DESIGN,
        typeof(System.Drawing.Design.UITypeEditor)), Description("Specifies child elements.")]
    public class TabPageElement : MnemonicRadioButtonElement
    {
        #region Fields section
        Element _content;

        #endregion Fields section

        #region Ctor.

        /// <summary>
        /// Class constructor.
        /// </summary>
        public TabPageElement(Style style, string text)
            : base(style, text)
        {
        }
        /// <summary>
        /// Class constructor.
        /// </summary>
        public TabPageElement(string text)
            : this((Style)null, text)
        {
        }
        /// <summary>
        /// Class constructor.
        /// </summary>
        public TabPageElement()
            : this((Style)null, (string)null)
        {
        }
        #endregion Ctor.

        #region Properties section

        /// <summary>
        ///  Content of tab.
        /// </summary>
        [Browsable(false)]
        public Element Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
                UpdateSelection();
            }
        }

        #endregion Properties section

        #region Helpers

        private void UpdateSelection()
        {
            // Only a checked page drives the display. A page not yet inside a TabElement is
            // ignored until it is checked again.
            if (!Checked)
                return;

            TabElement te = GetParentOfType(typeof(TabElement)) as TabElement;
            if (te == null)
                return;

            te.SelectedTab = this;
            te.ShowSelectedPage();
        }

        #endregion

        /// <summary>
        /// Raises CheckedChanged event.
        /// </summary>
        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            UpdateSelection();
        }

        /// <summary>
        /// Retrieves a deep copy of this TabPageElement instance.
        /// </summary>
        /// <returns>A copy of this TabPageElement.</returns>
        public override Element Clone()
        {
            TabPageElement c = (TabPageElement)base.Clone();
            // The content is cloned as well, so the copy never shares its content element with
            // this page.
            c.Content = Content != null ? Content.Clone() : null;
            return c;
        }
    }
}
