/*
 * Serves as the text-field header for C1AutoComplete. It keeps a clear background and replaces the
 * base delegate with AutoCompleteHeaderViewDelegate, so that every keystroke feeds the
 * autocomplete filter.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Input
{
    internal class AutoCompleteHeaderView : ComboBoxHeaderView, IDependencyObject
    {
        private C1AutoComplete _autoComplete;
        internal AutoCompleteHeaderView(C1ComboBox comboBox) : base(comboBox)
        {
            _autoComplete = (C1AutoComplete)comboBox;
            BackgroundColor = UIColor.Clear;
            Delegate = new AutoCompleteHeaderViewDelegate(_autoComplete, this);
        }
    }
}
