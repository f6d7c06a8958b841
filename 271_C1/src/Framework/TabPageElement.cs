/*
 * Defines a radio-button tab whose Content element is shown by the enclosing TabElement while the
 * tab is checked. Setting Content, or a change to the checked state, asks that TabElement to
 * rebuild its content area. Cloning a page copies its content as well.
 */
namespace C1.Framework
{
    internal class TabPageElement : RadioButtonElement
    {
        Element _content;

        public TabPageElement(Style style, string text) : base(style, text)
        {
        }

        public TabPageElement(string text)
            : this(null, text)
        { }

        public TabPageElement()
            : this(null, null)
        { }

        public Element Content
        {
            get { return _content; }
            set
            {
                _content = value;
                UpdateTabContent();
            }
        }

        /// <summary>
        /// Only a checked tab triggers the refresh, and only when a TabElement ancestor is found.
        /// The refresh re-adds any missing content and hides every page except the selected one.
        /// </summary>
        private void UpdateTabContent()
        {
            if (Checked)
            {
                TabElement tctl = GetParentOfType(typeof(TabElement)) as TabElement;
                if (tctl != null)
                    tctl.UpdateContentArea();
            }
        }

        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();

            UpdateTabContent();
        }

        public override Element Clone()
        {
            TabPageElement te = (TabPageElement)base.Clone();
            // The content is cloned too, so the copy never shares an element with the source.
            // A page without content gets none.
            te.Content = this.Content != null ? this.Content.Clone() : null;
            return te;
        }
    }
}
