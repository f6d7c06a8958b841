/*
 * Displays one Filter as a collapsible accordion section. A header sits at Children[0] and the
 * filter's own element at Children[1]. Filter.PropertyChanged pushes Expanded, HeaderText and
 * ShowHeader onto the header. Header events flow back the other way: expanding or collapsing
 * writes Filter.Expanded and shows or hides the filter element, and the clear button resets the
 * filter. FilterElement must be assigned before ApplyStyle or UpdateExpandedState is called,
 * because both dereference it.
 */
using C1.Framework;
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View
{
    class AccordionElement : ColumnPanel
    {
        public AccordionElement(C1.DataFilter.Filter filter)
        {
            // The filter's PropertyChanged handler is subscribed here and is not removed anywhere
            // in this class.
            Filter = filter;
            Filter.PropertyChanged += Filter_PropertyChanged;
            Header = new AccordionElementHeader
            {
                Expanded = Filter.Expanded,
                HeaderText = Filter.HeaderText,
                Visible = Filter.ShowHeader
            };
            Header.ExpandedChanged += Header_ExpandedChanged;
            Header.ClearClick += Header_ClearClick;
            // The header is added first, so it always occupies Children[0] and the FilterElement
            // property can rely on index 1.
            Children.Add(Header);
            Style = new Style
            {
                HorizontalAlignment = Alignment.Stretch
            };
        }

        /// <summary>
        ///   Clear expression for each filter
        /// </summary>
        private void Header_ClearClick(object sender, EventArgs e)
        {
            Filter.Reset(true);
        }

        private void Header_ExpandedChanged(object sender, EventArgs e)
        {
            // Copies the header's new state into the filter model and then into the visibility of
            // the filter element.
            FilterElement.Visible = Filter.Expanded = Header.Expanded;
        }

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Filter.Expanded):
                    Header.Expanded = Filter.Expanded;
                    break;
                case nameof(Filter.HeaderText):
                    Header.HeaderText = Filter.HeaderText;
                    break;
                case nameof(Filter.ShowHeader):
                    Header.Visible = Filter.ShowHeader;
                    break;
            }
        }

        public AccordionElementHeader Header { get; private set; }
        public C1.DataFilter.Filter Filter { get; private set; }

        public Element FilterElement
        {
            // Index 0 is always the header, so the filter element exists only once a second child
            // has been added.
            get => Children.Count > 1 ? Children[1] : null;
            set
            {
                //remove old
                if (Children.Count > 1)
                {
                    // Setting the property again replaces the child at index 1 instead of adding
                    // another one.
                    Children[1] = value;
                }
                else
                {
                    Children.Add(value);
                }
            }
        }

        public override void Layout(Graphics g)
        {
            base.Layout(g);
        }

        public virtual void ApplyStyle(BaseThemeProvider provider, bool themeApplied)
        {
            // The cast throws if the provider's current theme is not a DataFilterTheme.
            var dataFilterTheme = (DataFilterTheme)provider.CurrentTheme;
            Header.ApplyStyle(dataFilterTheme);
            dataFilterTheme.Filter.ApplyToStyle(FilterElement.Style);
            Style.BackColor = dataFilterTheme.Filter.BackColor;
            Style.Margins = new Thickness(2);
            if (FilterElement is IElementWithStyle elemStyle)
            {
                elemStyle.ApplyStyle(dataFilterTheme);
            }
            // The full provider theme is passed to the child only when themeApplied is true. Style
            // values from dataFilterTheme are applied on every call.
            if (FilterElement is IElementWithTheme elem && themeApplied)
            {
                elem.ApplyTheme(provider);
            }
        }

        public void UpdateExpandedState()
        {
            // Makes the model's Expanded value authoritative again, overwriting both the header
            // state and the filter element's visibility.
            FilterElement.Visible = Header.Expanded = Filter.Expanded;
        }
    }
}
