using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace C1.Win.C1TrueDBGrid.Util
{
    /// <summary>
    /// Provides properties to modify the divider between fixed and scrollable columns, the selected column,
    /// and the selected row.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SplitDivider
    {
        /// <summary>
        /// Defaults must match the DefaultValue attributes so the designer can tell whether a value
        /// differs from its default.
        /// </summary>
        private int width = 5;
        private Border3DStyle border3DStyle = Border3DStyle.Sunken;

        internal enum SplitChangeType
        {
            Width2,
            Border3DStyle2
        }

        internal class SplitDividerEventArgs : EventArgs
        {
            internal SplitChangeType changeType;
            public SplitChangeType ChangeType
            {
                get { return changeType; }
            }

            internal SplitDividerEventArgs(SplitChangeType changeType)
            {
                this.changeType = changeType;
            }
        }

        internal delegate void SplitDividerChangedHandler(object sender, SplitDividerEventArgs e);
        /// <summary>
        /// Explicit add and remove accessors share this single backing delegate.
        /// </summary>
        private SplitDividerChangedHandler changedHandler;

        internal event SplitDividerChangedHandler Changed
        {
            add 
            {
                changedHandler += value;
            }
            remove 
            {
                changedHandler -= value;
            }
        }


        /// <summary>
        /// One arguments object is reused for every notification, so handlers must read ChangeType
        /// during the call and not keep the instance.
        /// </summary>
        private SplitDividerEventArgs eventArgs = new SplitDividerEventArgs(SplitChangeType.Width2);
        internal void RaiseChanged(SplitChangeType changeType)
        {
            if (changedHandler != null)
            {
                // Overwritten before each raise so listeners see which setting changed.
                eventArgs.changeType = changeType;
                changedHandler(this, eventArgs);
            }
        }

        public SplitDivider()
        {
        }

        /// <summary> 
        /// Gets or sets the width of the divider separating scrollable and fixed columns. 
        /// </summary>
        /// <value>The number of pixels between the fixed and scrollable columns. 
        /// The default value for the <see cref="SplitDivider.Width"/> property is 5.</value>
        [DefaultValue(5)]
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                // Notifies only on a real change, so setting the same value raises nothing.
                if (width != value)
                {
                    width = value;
                    // No range check is made here; any integer, including zero or negative, is
                    // stored and reported.
                    RaiseChanged(SplitChangeType.Width2);
                }
            }
        }

        /// <summary> 
        /// Specifies the 3-D effects displayed around 
        /// the divider of the <see cref="C1TrueDBGrid"/>. 
        /// </summary> 
        /// <value>One of the <see cref="Border3DStyle"/> values, indicating
        /// the type of 3-D border that appears with the divider. 
        /// The default is <see cref="Border3DStyle.Sunken"/>.</value> 
        [DefaultValue(Border3DStyle.Sunken)]
        public Border3DStyle Border3DStyle
        {
            get
            {
                return border3DStyle;
            }
            set
            {
                // Same change-only rule as Width.
                if (border3DStyle != value)
                {
                    border3DStyle = value;
                    RaiseChanged(SplitChangeType.Border3DStyle2);
                }
            }
        }

    }
}
