/*
 * Text box element for the check list's search text. Its own TextChanged event re-raises the base
 * text change to listeners, and getting focus scrolls it into view and focuses the real control.
 * ApplyStyle creates missing state styles with word wrap off, layers the theme's Editor settings
 * and then each state's settings onto them, and marks the layout dirty.
 */
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;
using System;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
{
    // Сustom editor used in CheckListFilterElement
    // It must edit search text in ChecklistFilter
    internal class SearchEditor : TextBoxElement
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public SearchEditor()
        {
            this.Focusable = true;
            this.HitTestable = true;
        }

        /// <summary>
        /// Raised when text property changed
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Text changed handler
        /// </summary>
        /// <param name="e"></param>
        public override void OnTextChanged(EventArgs e)
        {
            // The base handler runs first, then listeners get the same event args.
            base.OnTextChanged(e);

            // raise event
            TextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Returns extended <see cref="InnerTextBox"/> class
        /// </summary>
        /// <returns></returns>
        protected override TextBox CreateTextBoxControl()
        {
            return new InnerTextBox();
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            HostControl.ScrollIntoView(this);
            Control.Focus();
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            if (Style == null)
            {
                // Missing styles are created with word wrap off; for each state the base Editor
                // settings go first and the state settings override them.
                Style = new C1.Framework.Style() { WordWrap = false };
            }
            theme.Editor.ApplyToStyle(Style);

            if (Style.Hot == null)
            {
                Style.Hot = new C1.Framework.Style() { WordWrap = false };
            }
            theme.Editor.ApplyToStyle(Style.Hot);
            theme.Editor.Hot.ApplyToStyle(Style.Hot);


            if (Style.Pressed == null)
            {
                Style.Pressed = new C1.Framework.Style() { WordWrap = false };
            }
            theme.Editor.ApplyToStyle(Style.Pressed);
            theme.Editor.Selected.ApplyToStyle(Style.Pressed);


            if (Style.HotPressed == null)
            {
                Style.HotPressed = new C1.Framework.Style() { WordWrap = false };
            }
            theme.Editor.ApplyToStyle(Style.HotPressed);
            theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);

            // Marks the element dirty so the new style takes effect on the next layout.
            SetDirty(true);
        }
    }
}
