/*
 * Carries the elements highlighted when a selection change was raised, copied into a new list so
 * that later changes to the caller's list do not show here.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class SelectionChangedEventArgs : EventArgs
    {
		private List<IHTMLElement> elements;

		public SelectionChangedEventArgs(List<IHTMLElement> elements) : base()
		{
			this.elements = new List<IHTMLElement>(elements);
		}

		public List<IHTMLElement> Elements
		{
			get
			{
				return this.elements;
			}
		}
	}
}
