/*
 * Holds the per-filter accordion elements in display order, carries out the index-based insert,
 * move and remove requests coming from DataFilterView, and passes theme and clear-button
 * visibility on to every element.
 */
using C1.Framework;
using C1.Win.C1Themes;

namespace C1.Win.DataFilter.View
{
    // Panel contains accordion elements
    internal class AccordionPanel : ColumnPanel
    {
        public AccordionPanel()
        {
            Style = new Style() { HorizontalAlignment = Alignment.Stretch };
        }

        public int Count { get { return base.Children.Count; } }


        public void ApplyStyle(BaseThemeProvider provider, bool themeApplied)
        {
            foreach (AccordionElement el in Children)
            {
                el.ApplyStyle(provider, themeApplied);
            }
        }

        public void Insert(AccordionElement element, int position)
        {
            base.Children.Insert(position, element);
        }

        /// <summary>
        /// An index at or past the count, or equal to the current index, is ignored. The element is
        /// removed before it is reinserted, so the index counts positions after removal: moving the
        /// first of A, B, C to index 2 gives B, C, A.
        /// </summary>
        public void MoveTo(AccordionElement element, int index)
        {
            if (index < base.Children.Count && index != base.Children.IndexOf(element))
            {
                base.Children.Remove(element);
                base.Children.Insert(index, element);
            }
        }

        public void SetClearFilterButtonsVisible(bool visible)
        {
            foreach (AccordionElement el in Children)
            {
                el.Header.ShowClearFilterButton = visible;
            }
        }

        public void Remove(int index)
        {
            base.Children.RemoveAt(index);
        }

        public void Clear()
        {
            base.Children.Clear();
        }

        /// <summary>
        /// Casts the child, so every child is expected to be an AccordionElement.
        /// </summary>
        public AccordionElementHeader GetHeader(int elementIndex)
        {
            return ((AccordionElement)Children[elementIndex]).Header;
        }
    }
}
