/*
 * Base for routed touch event data: target and original source controls, set inside the assembly
 * and hidden from property grids, plus a settable Handled flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class TouchRoutedEventArgs: EventArgs
    {
        [Browsable(false)]
        public Control TargetControl
        {
            get; internal set;
        }

        public bool Handled
        {
            get; set;
        }

        [Browsable(false)]
        public Control OriginalSource
        {
            get; internal set;
        }
    }
}
