/*
 * Carries a copy of the selected elements to selection-change handlers. Later changes to the
 * caller's list do not show here.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class CustomSelectionChangeEventArgs : EventArgs
    {
        private List<IHTMLElement> list;

        public CustomSelectionChangeEventArgs(List<IHTMLElement> selectedElements)
        {
            this.list = new List<IHTMLElement>(selectedElements);
        }

        public List<IHTMLElement> SelectedElements
        {
            get
            {
                return list;
            }
        }
    }
}
