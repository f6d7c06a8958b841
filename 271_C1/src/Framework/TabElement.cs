using System;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Represents the basic element type for a <see cref="TabControl"/>.
    /// </summary>
    internal class TabElement : DockPanel
    {
        public TabElement(Style style)
            : base(style)
        {
            // The first child, docked to the top, is TabArea. The second, ContentArea, fills the
            // rest; the index accessors rely on this order.
            RowPanel panel = new RowPanel();
            AddChild(panel, DockStyle.Top);

            panel = new RowPanel();
            Children.Add(panel);
        }

        public TabElement() : this(null)
        { }

        /// <summary>
        /// Gets the <see cref="RowPanel"/> where the <see cref="TabPageElement">tabs</see> are laid out.
        /// </summary>
        public RowPanel TabArea
        {
            get { return Children[0] as RowPanel; }
        }

        /// <summary>
        /// Gets the <see cref="RowPanel"/> object which manages the display of the visible child element.
        /// </summary>
        public RowPanel ContentArea
        {
            get { return Children[1] as RowPanel; }
        }

        /// <summary>
        /// Gets or sets the <see cref="TabPageElement"/> member of the <see cref="TabArea"/> that
        /// is currently selected
        /// </summary>
        public TabPageElement SelectedTab
        {
            // The first checked tab page wins; null when none is checked.
            get
            {
                foreach (object t in TabArea.Children)
                {
                    TabPageElement tp = t as TabPageElement;
                    if (tp != null && tp.Checked)
                        return tp;
                }
                return null;
            }
            set
            {
                // Null is ignored, so this setter cannot clear the selection. Checking the page
                // lets the radio behaviour uncheck the others.
                if (value != null)
                {
                    if (!TabArea.Children.Contains(value))
                        throw new ArgumentException("Element is not a member of the TabArea.Children collection");
                    value.Checked = true;
                }
            }
        }

        public ElementList TabPages
        {
            get { return TabArea.Children; }
        }

        public void Clear()
        {
            // TabPages is the same list as TabArea.Children, so the second call has nothing left
            // to clear.
            TabArea.Children.Clear();
            TabPages.Clear();
        }

        public TabPageElement GetParentTab(Element childElement)
        {
            foreach (object t in TabArea.Children)
            {
                TabPageElement tp = t as TabPageElement;
                if (tp != null && childElement.IsChildOf(tp.Content))
                    return tp;
            }
            return null;
        }

        internal void UpdateContentArea()
        {
            // Content is only ever added, never removed, so content from removed tabs stays in the
            // list, hidden.
            ElementList list = ContentArea.Children;
            //Add additional content.
            foreach (object t in TabArea.Children)
            {
                TabPageElement tp = t as TabPageElement;
                if (tp != null && tp.Content != null && !list.Contains(tp.Content))
                    list.Add(tp.Content);
            }
            TabPageElement selTab = SelectedTab;
            //Set visibility state
            foreach (Element child in list)
            {
                // Exactly the selected tab's content is visible; all content is hidden when no tab
                // is selected.
                child.Visible = selTab != null && child == selTab.Content;
            }
        }

        protected virtual void OnSelectedTabChanged()
        {
        }
    }
}
