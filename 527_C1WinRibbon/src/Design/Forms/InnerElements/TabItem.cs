/*
 * Base for the picker's tabs: owns a radio-button header with a 12-point default-family font and a
 * filled pressed style, creates its TabContent lazily on first read of Content, and forwards
 * filter and visible-item calls to it. A header click raises Selected only when the header ends up
 * checked; RaiseSelectedIcon lets other code report a chosen icon as SelectedIcon with
 * IconEventArgs.
 */
using C1.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal abstract class TabItem : IDisposable
    {
        private TabContent _content;

        protected abstract TabContent InitilizeContent();

        protected TabItem()
        {
            TabElement = new C1.Framework.RadioButtonElement
            {
                Style = new C1.Framework.Style
                {
                    Font = new Font(C1.Framework.Style.DefaultStyle.Font.FontFamily, 12),
                    Padding = new Thickness(20, 5),                    
                    Pressed = new C1.Framework.Style
                    {
                        Font = new Font(C1.Framework.Style.DefaultStyle.Font.FontFamily, 12),
                        Padding = new Thickness(20, 5),
                        BackColor = Color.FromArgb(0, 122, 204),
                        ForeColor = Color.White,
                    }
                }
            };

            TabElement.Click += Tab_Click;
        }

        public void Dispose()
        {
            TabElement.Click -= Tab_Click;
            TabElement.Style?.Dispose();
            TabElement.Children.Clear();
            // Uses the field, not Content, so disposing a tab whose content was never read does
            // not create it.
            _content?.Dispose();
        }

        public event EventHandler Selected;
        private void OnSelected()
        {
            Selected?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<IconEventArgs> SelectedIcon;
        private void OnSelectedIcon(C1Icon c1Icon)
        {
            SelectedIcon?.Invoke(this, new IconEventArgs(c1Icon));
        }

        /// <summary>
        /// Internal entry point, because OnSelectedIcon is private.
        /// </summary>
        internal void RaiseSelectedIcon(C1Icon c1Icon)
        {
            OnSelectedIcon(c1Icon);
        }

        /// <summary>
        /// A click that leaves the header unchecked raises nothing.
        /// </summary>
        private void Tab_Click(object sender, EventArgs e)
        {
            if (TabElement.Checked)
            {
                OnSelected();
            }
        }
        public string Name
        {
            get { return TabElement.Text; }
            set { TabElement.Text = value; }
        }
        public virtual string TypeName { get; }

        public C1.Framework.RadioButtonElement TabElement { get; }
        /// <summary>
        /// Built on the first read only; GetVisibleItems and both ApplyFilter overloads also
        /// trigger it.
        /// </summary>
        public TabContent Content
        {
            get
            {
                if (_content == null)
                {
                    _content = InitilizeContent();
                }
                return _content;
            }
        }

        internal IEnumerable<string> GetVisibleItems()
        {
            return Content.GetVisibleItems();
        }
        internal void ApplyFilter(IEnumerable<string> selectedNames)
        {
            Content.ApplyFilter(selectedNames);
        }
        internal void ApplyFilter(int selectedSize)
        {
            Content.ApplyFilter(selectedSize);
        }
    }
}
